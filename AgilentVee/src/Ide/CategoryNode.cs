using System.Windows.Forms;
using Agilent.Vee.Ide.Services;

namespace Agilent.Vee.Ide {
/// <summary>A node of the browser's category tree.</summary>
internal class CategoryNode : ICategoryNode {

    internal readonly TreeNode TreeNode;

    internal CategoryNode(TreeNode treeNode) {
        TreeNode = treeNode;
    }

    /// <summary>The node of that tree node, or null for none.</summary>
    static internal CategoryNode For(TreeNode treeNode) {
        return treeNode == null ? null : new CategoryNode(treeNode);
    }
}
}
