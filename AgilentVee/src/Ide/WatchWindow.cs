using System;
using System.Collections;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide {
/// <summary>
/// The watch window: two trees of named values, the variables (view 0) and the terminals
/// (view 1), one shown at a time. A value that is not read-only is edited in place and handed to
/// the engine.
/// </summary>
internal class WatchWindow : IWatchWindowInternal {

    internal const int Variables = 0;
    internal const int Terminals = 1;

    private readonly Panel m_view = new Panel();
    private readonly bool[] m_disableWhenRunning = new bool[2];
    private readonly IDebugger m_debugger;

    internal readonly TreeView[] Views = { new TreeView(), new TreeView() };

    internal WatchWindow(WindowManager windowManager, CommandBarManager commandBars, IDebugger debugger) {
        m_debugger = debugger;
        foreach (TreeView view in Views) {
            view.Dock = DockStyle.Fill;
            view.HideSelection = false;
            view.LabelEdit = true;
            view.BeforeLabelEdit += OnBeforeLabelEdit;
            view.AfterLabelEdit += OnAfterLabelEdit;
            view.BeforeExpand += (sender, e) => {
                WatchNode node = (WatchNode)e.Node.Tag;
                if (node != null && node.HasFakeChild) {
                    VeerunNativeMethods.veerunExpandWatchNode(node.Handle);
                }
            };
            m_view.Controls.Add(view);
        }
        debugger.RunStateChanged += delegate { EnableViews(); };
        windowManager.RegisterToolWindow(ToolWindowId.WatchWindow, "Watch", () => m_view);
        commandBars.GetCommand("View.WatchWindow.Variable").Executed += delegate { Open(windowManager, Variables); };
        commandBars.GetCommand("View.WatchWindow.Terminal").Executed += delegate { Open(windowManager, Terminals); };
    }

    /// <summary>The view shown.</summary>
    internal int Shown { get; private set; }

    /// <summary>Only a value that is not read-only is edited, and only the value.</summary>
    internal void OnBeforeLabelEdit(object sender, NodeLabelEditEventArgs e) {
        WatchNode node = (WatchNode)e.Node.Tag;
        e.CancelEdit = node == null || node.ReadOnly;
        if (!e.CancelEdit) {
            // The tree filled its edit box from the node's whole line before this event.
            foreach (Control box in ((TreeView)sender).Controls) {
                if (box is TextBox) {
                    box.Text = node.Value;
                }
            }
        }
    }

    /// <summary>Hands the value the user typed to the engine, one of its enum names where it has them, and shows the node again.</summary>
    internal void OnAfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
        e.CancelEdit = true;
        WatchNode node = (WatchNode)e.Node.Tag;
        if (e.Label != null && (node.EnumNames == null || Array.IndexOf(node.EnumNames, e.Label) >= 0)) {
            node.Value = e.Label;
            VeerunNativeMethods.veerunSetWatchValue(node.Handle, e.Label);
        }
        node.Show();
    }

    public IntPtr AddRootNode(int treeGridView, string name, string value, string type, bool readOnly) {
        WatchNode node = new WatchNode(name, value, type, readOnly);
        Views[treeGridView].Nodes.Add(node.TreeNode);
        return node.Handle;
    }

    public void DeleteAllValuesFromTreeView(int treeGridView) {
        foreach (TreeNode root in Views[treeGridView].Nodes) {
            ((WatchNode)root.Tag).Free();
        }
        Views[treeGridView].Nodes.Clear();
    }

    public void ExpandNode(int treeGridView, IntPtr node) {
        WatchNode.FromHandle(node).TreeNode.Expand();
    }

    public void DeleteRootNodeNamed(int treeGridView, string name) {
        TreeNode root = FindNamed(Views[treeGridView].Nodes, name);
        if (root != null) {
            Delete(root);
        }
    }

    /// <summary>The node's children, not counting a placeholder.</summary>
    public int GetNumberChildNodes(IntPtr node) {
        WatchNode watchNode = WatchNode.FromHandle(node);
        return watchNode.TreeNode.Nodes.Count - (watchNode.HasFakeChild ? 1 : 0);
    }

    public void ModifyTreeNode(IntPtr node, string newValue, string newType, bool newReadOnly) {
        WatchNode watchNode = WatchNode.FromHandle(node);
        watchNode.Value = newValue;
        watchNode.Type = newType;
        watchNode.ReadOnly = newReadOnly;
        watchNode.Show();
    }

    public void ModifyChildNodeValueByIndex(IntPtr node, string newValue, int index) {
        WatchNode child = (WatchNode)WatchNode.FromHandle(node).TreeNode.Nodes[index].Tag;
        child.Value = newValue;
        child.Show();
    }

    public void ModifyTreeNodeName(IntPtr node, string newName) {
        WatchNode watchNode = WatchNode.FromHandle(node);
        watchNode.Name = newName;
        watchNode.Show();
    }

    public void TreeGridViewRefresh(int treeGridView) {
        Views[treeGridView].Refresh();
    }

    /// <summary>Deletes the child of that name under the root of that name, or the root when no child is named.</summary>
    public void DeleteNodesByNames(int treeGridView, string rootNodeName, string childNodeName) {
        TreeNode found = Find(treeGridView, rootNodeName, childNodeName);
        if (found != null) {
            Delete(found);
        }
    }

    /// <summary>Shows the .NET object's properties as the node's children: name, value text and type each.</summary>
    public void ModifyDotNetObject(int treeGridView, IntPtr node, ArrayList properties) {
        DeleteChildNodes(node);
        TreeNodeCollection children = WatchNode.FromHandle(node).TreeNode.Nodes;
        foreach (string[] property in properties) {
            children.Add(new WatchNode(property[0], property[1], property[2], false).TreeNode);
        }
    }

    /// <summary>The value of the view's selected node may only be one of the names; false when none is selected.</summary>
    public bool SetValueLimitsOfEnum(string[] enumNames, int treeGridView) {
        TreeNode selected = Views[treeGridView].SelectedNode;
        if (selected == null || selected.Tag == null) {
            return false;
        }
        ((WatchNode)selected.Tag).EnumNames = enumNames;
        return true;
    }

    /// <summary>Adds one child per element, named by its index in each dimension, such as "[1,2]".</summary>
    public void AddChildOfArray(IntPtr parent, string type, int arraySize, int[] dimSizes, int dimension, bool readOnly, int dataType) {
        TreeNodeCollection children = WatchNode.FromHandle(parent).TreeNode.Nodes;
        for (int element = 0; element < arraySize; element++) {
            string[] indexes = new string[dimension];
            int rest = element;
            for (int d = dimension - 1; d >= 0; d--) {
                indexes[d] = (rest % dimSizes[d]).ToString();
                rest /= dimSizes[d];
            }
            WatchNode child = new WatchNode("[" + String.Join(",", indexes) + "]", String.Empty, type, readOnly);
            child.DataType = dataType;
            children.Add(child.TreeNode);
        }
    }

    public bool NeedUpdateChildNode(IntPtr node) {
        return WatchNode.FromHandle(node).NeedUpdateChildren;
    }

    public void SetNeedUpdateChildNodeFlag(IntPtr node, bool flag) {
        WatchNode.FromHandle(node).NeedUpdateChildren = flag;
    }

    public void HighLightItem(int treeGridView, string rootNodeName, string childNodeName) {
        TreeNode found = Find(treeGridView, rootNodeName, childNodeName);
        if (found != null) {
            Views[treeGridView].SelectedNode = found;
        }
    }

    public void SetNodeIconType(IntPtr node, int iconType) {
        WatchNode watchNode = WatchNode.FromHandle(node);
        watchNode.IconType = iconType;
        watchNode.Show();
    }

    public void DeleteChildNodes(IntPtr node) {
        TreeNode treeNode = WatchNode.FromHandle(node).TreeNode;
        while (treeNode.Nodes.Count > 0) {
            Delete(treeNode.Nodes[0]);
        }
    }

    public void SetNodeDataType(IntPtr node, int dataType) {
        WatchNode.FromHandle(node).DataType = dataType;
    }

    /// <summary>Gives the node a placeholder child, which shows it can be expanded to that many children.</summary>
    public void AddFakeChild(int treeGridView, IntPtr parent, int numChildNodes) {
        WatchNode watchNode = WatchNode.FromHandle(parent);
        if (!watchNode.HasFakeChild) {
            watchNode.TreeNode.Nodes.Insert(0, WatchNode.FakeChildText + " " + numChildNodes);
        }
    }

    public bool HasFakeChild(IntPtr parent) {
        return WatchNode.FromHandle(parent).HasFakeChild;
    }

    public void ClearFakeChildFlag(IntPtr parent) {
        WatchNode watchNode = WatchNode.FromHandle(parent);
        if (watchNode.HasFakeChild) {
            watchNode.TreeNode.Nodes.RemoveAt(0);
        }
    }

    /// <summary>The view takes no input while the engine runs.</summary>
    public void DisableWhenRunning(int treeGridView) {
        m_disableWhenRunning[treeGridView] = true;
        EnableViews();
    }

    private void EnableViews() {
        for (int i = 0; i < Views.Length; i++) {
            Views[i].Enabled = !(m_disableWhenRunning[i] && m_debugger.RunState == RunState.Running);
        }
    }

    private void Open(WindowManager windowManager, int treeGridView) {
        Shown = treeGridView;
        Views[treeGridView].BringToFront();
        windowManager.GetToolWindow(ToolWindowId.WatchWindow).Activate();
    }

    private TreeNode Find(int treeGridView, string rootNodeName, string childNodeName) {
        TreeNode root = FindNamed(Views[treeGridView].Nodes, rootNodeName);
        if (root == null || String.IsNullOrEmpty(childNodeName)) {
            return root;
        }
        return FindNamed(root.Nodes, childNodeName);
    }

    static private TreeNode FindNamed(TreeNodeCollection nodes, string name) {
        foreach (TreeNode node in nodes) {
            if (node.Tag != null && ((WatchNode)node.Tag).Name == name) {
                return node;
            }
        }
        return null;
    }

    static private void Delete(TreeNode node) {
        if (node.Tag != null) {
            ((WatchNode)node.Tag).Free();
        }
        node.Remove();
    }
}
}
