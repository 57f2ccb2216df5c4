using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Agilent.Vee.Ide {
/// <summary>
/// A node of the watch window: a name, a value and a type, shown in one line of its tree. The
/// engine holds it as a GC handle.
/// </summary>
internal class WatchNode {

    // The text of the placeholder child a node has until it is expanded.
    internal const string FakeChildText = "...";

    internal readonly TreeNode TreeNode;
    internal readonly IntPtr Handle;
    internal string Name;
    internal string Value;
    internal string Type;
    internal bool ReadOnly;
    internal int IconType;
    internal int DataType;
    internal bool NeedUpdateChildren;
    // The names the value may take, when it is an enum's.
    internal string[] EnumNames;

    internal WatchNode(string name, string value, string type, bool readOnly) {
        Name = name;
        Value = value;
        Type = type;
        ReadOnly = readOnly;
        TreeNode = new TreeNode();
        TreeNode.Tag = this;
        Handle = GCHandle.ToIntPtr(GCHandle.Alloc(this));
        Show();
    }

    static internal WatchNode FromHandle(IntPtr handle) {
        return (WatchNode)GCHandle.FromIntPtr(handle).Target;
    }

    internal bool HasFakeChild {
        get { return TreeNode.Nodes.Count > 0 && TreeNode.Nodes[0].Tag == null; }
    }

    internal void Show() {
        TreeNode.Text = Name + " = " + Value + "  (" + Type + ")";
        TreeNode.ImageIndex = IconType;
        TreeNode.SelectedImageIndex = IconType;
    }

    /// <summary>Frees the handles of this node and the nodes under it.</summary>
    internal void Free() {
        foreach (TreeNode child in TreeNode.Nodes) {
            if (child.Tag != null) {
                ((WatchNode)child.Tag).Free();
            }
        }
        GCHandle.FromIntPtr(Handle).Free();
    }
}
}
