/*
 * Builds a tree from a flat node list and a list of the distinct colours the nodes use. Choosing a
 * colour for the selected tree node writes it into that node's object, which the caller passed in,
 * so edits change those objects directly.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Agilent.Vee.Ide {
/// <summary>
/// The colour-coding dialog: the tree of nodes, and for the selected node the colours the tree
/// uses to choose from.
/// </summary>
internal class ColorCodingDialog : FieldsDialog {

    internal readonly TreeView Tree;
    internal readonly ComboBox Colors;

    internal ColorCodingDialog(List<ColorCodingSettings.Node> nodes) : base("Color Coding") {
        Tree = Add("Devices", new TreeView { HideSelection = false, Height = 340 });
        // Stays disabled until a tree node is selected, because the colour handler reads
        // Tree.SelectedNode.
        Colors = Add("Color", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false });

        Dictionary<string, TreeNode> byName = new Dictionary<string, TreeNode>();
        foreach (ColorCodingSettings.Node node in nodes) {
            TreeNode treeNode = new TreeNode(node.Name);
            treeNode.Tag = node;
            treeNode.ForeColor = node.Color;
            // A node goes under an earlier node named by its ParentName; a parent listed later, or
            // none, leaves it at the root.
            TreeNode parent;
            (byName.TryGetValue(node.ParentName, out parent) ? parent.Nodes : Tree.Nodes).Add(treeNode);
            byName[node.Name] = treeNode;
            if (!Colors.Items.Contains(node.ToString())) {
                Colors.Items.Add(node.ToString());
            }
        }
        // The colours to choose from, each as the first node that has it.
        List<ColorCodingSettings.Node> palette = new List<ColorCodingSettings.Node>();
        foreach (string color in Colors.Items) {
            // Palette order matches Colors.Items, so SelectedIndex indexes it; copies keep later
            // edits from changing the choices.
            palette.Add(nodes.Find(n => n.ToString() == color).Copy());
        }
        Tree.ExpandAll();

        Tree.AfterSelect += delegate {
            Colors.Enabled = true;
            // This raises SelectedIndexChanged, which copies the palette entry into the node.
            Colors.SelectedItem = Tree.SelectedNode.Tag.ToString();
        };
        Colors.SelectedIndexChanged += delegate {
            ColorCodingSettings.Node node = (ColorCodingSettings.Node)Tree.SelectedNode.Tag;
            node.SetColor(palette[Colors.SelectedIndex]);
            Tree.SelectedNode.ForeColor = node.Color;
        };
    }
}
}
