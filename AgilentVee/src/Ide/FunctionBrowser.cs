/*
 * Keeps the browser's category tree, a list of functions per category keyed by the tree node's
 * key, and four debugging check boxes. The visible list is rebuilt from the stored lists whenever
 * the tree selection changes or a list is changed. Callers change lists in Begin/End pairs: the
 * Begin call empties the pending functions, AddToFunctionList collects into them, and the End call
 * either replaces the selected category's list or adds, removes or renames entries by key in a
 * named category. A context-menu request is held in two flags that the menu's Opening handler and
 * RaiseContextMenuIsClicked share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>
/// The Function and Object Browser: a tree of categories, the functions of the selected
/// category with their descriptions, and the debugging buttons the engine sets.
/// </summary>
internal class FunctionBrowser : IFOBInternal {

    /// <summary>A function of a category's list.</summary>
    internal class Function {
        /// <summary>
        /// Matched against the pending functions by the remove and rename End calls; Name is what
        /// the list shows.
        /// </summary>
        internal string Key;
        internal string Name;
        internal string ImageKey;
        /// <summary>
        /// Set only by EndUpdateDescription, for every function of that name; null until then. It
        /// is shown in the description box when the function is selected.
        /// </summary>
        internal string Description;
    }

    /// <summary>The lists the browser is opened on.</summary>
    internal enum Lists {
        All,
        UserFunctions,
        Events
    }

    // The entries of a node added with grandsons.
    static private readonly string[] s_grandsons = { "Open Description", "Edit Code", "Run Code", "Break", "Enable/Disable" };

    private readonly WindowManager m_windowManager;
    private readonly SplitContainer m_view = new SplitContainer();
    /// <summary>
    /// Functions collected since the last Begin call; each End call reads them as the ones to add,
    /// remove or rename, or, after BeginAddAllToFunctionList, as the whole new list.
    /// </summary>
    private readonly List<Function> m_pending = new List<Function>();
    /// <summary>
    /// Each category's functions by the tree node's key (its Name). A category gets an entry when
    /// its list is first stored or modified.
    /// </summary>
    private readonly Dictionary<string, List<Function>> m_lists = new Dictionary<string, List<Function>>();
    /// <summary>
    /// Set by RaiseContextMenuEvent. The next Opening of the tree's menu cancels the menu, clears
    /// this flag and sets m_contextMenuClicked instead.
    /// </summary>
    private bool m_contextMenuRequested;
    private bool m_contextMenuClicked;
    /// <summary>
    /// Set by the first Open and read by IsFirstTime.
    /// </summary>
    private bool m_shown;

    internal readonly TreeView Tree = new TreeView();
    internal readonly ListView FunctionList = new ListView();
    internal readonly TextBox Description = new TextBox();
    internal readonly Label Title = new Label();
    internal readonly CheckBox[] Buttons = {
        new CheckBox { Text = "Break on Entry" }, new CheckBox { Text = "Break on Error" },
        new CheckBox { Text = "Ignore Errors" }, new CheckBox { Text = "Enable All" } };

    internal FunctionBrowser(WindowManager windowManager, CommandBarManager commandBars) {
        m_windowManager = windowManager;
        ImageList images = new ImageList();
        // One image list serves both the tree and the function list, so an image that EnsureImage
        // adds for either is available to both.
        Tree.ImageList = images;
        FunctionList.SmallImageList = images;
        Tree.Dock = DockStyle.Fill;
        Tree.HideSelection = false;
        Tree.ContextMenuStrip = new ContextMenuStrip();
        Tree.ContextMenuStrip.Opening += (sender, e) => {
            // Only a requested opening is cancelled; a right-click with no pending request opens
            // the menu as usual.
            if (m_contextMenuRequested) {
                m_contextMenuRequested = false;
                m_contextMenuClicked = true;
                e.Cancel = true;
            }
        };
        // Every selection change rebuilds the visible list from the new node's stored list.
        Tree.AfterSelect += delegate { ShowFunctions(); };
        FunctionList.View = View.List;
        FunctionList.Dock = DockStyle.Fill;
        FunctionList.SelectedIndexChanged += delegate {
            // Tag holds the Function set by ShowFunctions; with nothing selected the box is
            // emptied.
            Description.Text = FunctionList.SelectedItems.Count > 0 ? ((Function)FunctionList.SelectedItems[0].Tag).Description : String.Empty;
        };
        Description.Dock = DockStyle.Bottom;
        Description.Multiline = true;
        Description.ReadOnly = true;
        Description.Height = 60;
        FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
        foreach (CheckBox button in Buttons) {
            button.AutoSize = true;
        }
        buttons.Controls.AddRange(Buttons);
        Title.Dock = DockStyle.Top;
        Title.UseMnemonic = false;
        m_view.Panel1.Controls.Add(Tree);
        // Docked from last to first: the title takes the top, the buttons sit below it, the
        // description takes the bottom and the function list fills the rest.
        m_view.Panel2.Controls.AddRange(new Control[] { FunctionList, Description, buttons, Title });
        m_view.Dock = DockStyle.Fill;

        windowManager.RegisterToolWindow(ToolWindowId.FOBWindow, "Function and Object Browser", () => m_view);
        // Each command records which lists it opens and brings the window forward; none of them
        // refills the tree.
        commandBars.GetCommand("Device.FunctionObjectBrowser").Executed += delegate { Open(Lists.All); };
        commandBars.GetCommand("Internal.UserFunctionBrowser").Executed += delegate { Open(Lists.UserFunctions); };
        commandBars.GetCommand("Internal.EventBrowser").Executed += delegate { Open(Lists.Events); };
    }

    /// <summary>The lists the browser was last opened on.</summary>
    internal Lists Shown { get; private set; }

    public void AddRootToCategory(string name, string key, string imageKey, bool shouldHaveGrandson) {
        Add(Tree.Nodes, name, key, imageKey, shouldHaveGrandson);
    }

    public ICategoryNode GetRootInCategoryByName(string name) {
        foreach (TreeNode root in Tree.Nodes) {
            // Compares the displayed text exactly and returns the first root that matches, wrapped
            // in a new CategoryNode on each call. It returns null when no root has that text.
            if (root.Text == name) {
                return new CategoryNode(root);
            }
        }
        return null;
    }

    public ICategoryNode GetRootInCategoryByKey(string key) {
        // The collection's key indexer looks only at the roots and gives null when no node has
        // that key.
        return CategoryNode.For(Tree.Nodes[key]);
    }

    public ICategoryNode GetChildInCategoryByKey(ICategoryNode parent, string key) {
        // Looks only among the parent's direct children, not deeper.
        return CategoryNode.For(((CategoryNode)parent).TreeNode.Nodes[key]);
    }

    public void AddChildToCategory(ICategoryNode parent, string name, string key, string imageKey, bool shouldHaveGrandson) {
        Add(((CategoryNode)parent).TreeNode.Nodes, name, key, imageKey, shouldHaveGrandson);
    }

    /// <summary>
    /// Removes the child with that key, together with its own children; a key that no child has
    /// changes nothing.
    /// </summary>
    public void DeleteChildNode(ICategoryNode parent, string key) {
        ((CategoryNode)parent).TreeNode.Nodes.RemoveByKey(key);
    }

    /// <summary>Collects a function for the End call that follows.</summary>
    public void AddToFunctionList(string key, string name, string imageKey) {
        // Registered now so the image exists before a list item refers to it.
        EnsureImage(imageKey);
        m_pending.Add(new Function { Key = key, Name = name, ImageKey = imageKey });
    }

    /// <summary>Starts filling the selected category's list; it is not redrawn until the End call.</summary>
    public void BeginAddAllToFunctionList() {
        m_pending.Clear();
        // Paired with the EndUpdate in EndAddAllToFunctionList; the list is not redrawn until that
        // call.
        FunctionList.BeginUpdate();
    }

    public void EndAddAllToFunctionList() {
        if (Tree.SelectedNode != null) {
            // Copies the pending functions so that the next Begin call's Clear does not empty the
            // stored list. With no node selected the collected functions are dropped, but the list
            // is still refreshed.
            m_lists[Tree.SelectedNode.Name] = new List<Function>(m_pending);
        }
        ShowFunctions();
        FunctionList.EndUpdate();
    }

    public void EndUpdateDescription(string functionName, string description) {
        // Updates every function of that name in every category, since one name may appear in
        // several.
        foreach (List<Function> list in m_lists.Values) {
            foreach (Function function in list) {
                if (function.Name == functionName) {
                    function.Description = description;
                }
            }
        }
        // The selected item's text is the function's name, so a matching selection shows the new
        // description at once.
        if (FunctionList.SelectedItems.Count > 0 && FunctionList.SelectedItems[0].Text == functionName) {
            Description.Text = description;
        }
    }

    /// <summary>Sets the buttons from the control word, one bit each in the buttons' order.</summary>
    public void SetStatusOfButtons(ushort controlWord) {
        // Bit i sets box i: control word 5 (binary 101) checks Break on Entry and Ignore Errors
        // and clears the other two. Bits above the fourth have no box.
        for (int i = 0; i < Buttons.Length; i++) {
            Buttons[i].Checked = (controlWord & (1 << i)) != 0;
        }
    }

    /// <summary>Starts an add, remove or rename: the functions collected next are its subject.</summary>
    public void BeginModifyFunctionList() {
        m_pending.Clear();
    }

    public void EndAddToFunctionList(string categoryKey) {
        // List creates the category's entry if it is missing, so adding to a category not seen
        // before works. Keys already present are not checked for.
        List(categoryKey).AddRange(m_pending);
        ShowFunctions();
    }

    public void EndRemoveInFunctionList(string categoryKey) {
        // Removes every function whose key matches any pending one; names play no part here.
        List(categoryKey).RemoveAll(function => m_pending.Exists(removed => removed.Key == function.Key));
        ShowFunctions();
    }

    public void EndRenameInFunctionList(string categoryKey) {
        foreach (Function function in List(categoryKey)) {
            // Only the name changes; the key, image and description stay.
            Function renamed = m_pending.Find(f => f.Key == function.Key);
            if (renamed != null) {
                function.Name = renamed.Name;
            }
        }
        ShowFunctions();
    }

    public bool IsActivated() {
        // Existence is checked first, so GetToolWindow is only asked for a window that exists.
        return m_windowManager.ToolWindowExists(ToolWindowId.FOBWindow) && m_windowManager.GetToolWindow(ToolWindowId.FOBWindow).Active;
    }

    /// <summary>Starts a change of the tree; it is not redrawn until the End call.</summary>
    public void BeginModifyCategoryTree(int modifyType) {
        // Freezes drawing of the tree; EndModifyCategoryTree must follow to draw it again.
        Tree.BeginUpdate();
    }

    /// <summary>Ends a change of the tree and shows the node it was about, if any.</summary>
    public void EndModifyCategoryTree(ICategoryNode node) {
        Tree.EndUpdate();
        // EnsureVisible expands the node's parents and scrolls to it.
        if (node != null) {
            ((CategoryNode)node).TreeNode.EnsureVisible();
        }
    }

    public void RefreshFob() {
        Tree.Refresh();
        FunctionList.Refresh();
    }

    public void SetTitle(string title) {
        Title.Text = title;
    }

    /// <summary>The next time the context menu would open, it is not shown but counted as clicked.</summary>
    public void RaiseContextMenuEvent() {
        // Clearing the clicked flag here keeps a click from an earlier request from being
        // reported.
        m_contextMenuRequested = true;
        m_contextMenuClicked = false;
    }

    public bool RaiseContextMenuIsClicked() {
        return m_contextMenuClicked;
    }

    public bool ShowEventHandlerMessageEvent() {
        return MessageBox.Show("An instrument object's event handler cannot be edited here.", Title.Text,
            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK;
    }

    public void ShowAlreadyExistsMessageEvent(string name) {
        MessageBox.Show("An item named \"" + name + "\" already exists.", Title.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>True until the browser has been shown once.</summary>
    public bool IsFirstTime() {
        return !m_shown;
    }

    private void Open(Lists lists) {
        Shown = lists;
        m_shown = true;
        m_windowManager.GetToolWindow(ToolWindowId.FOBWindow).Activate();
    }

    private void Add(TreeNodeCollection nodes, string name, string key, string imageKey, bool shouldHaveGrandson) {
        EnsureImage(imageKey);
        // The key becomes the node's Name, which the key lookups and m_lists use. The same image
        // is shown whether or not the node is selected.
        TreeNode node = nodes.Add(key, name, imageKey, imageKey);
        if (shouldHaveGrandson) {
            // Grandson entries get no key, so the key lookups never find them.
            foreach (string grandson in s_grandsons) {
                node.Nodes.Add(grandson);
            }
        }
    }

    private List<Function> List(string categoryKey) {
        List<Function> list;
        if (!m_lists.TryGetValue(categoryKey, out list)) {
            list = new List<Function>();
            m_lists.Add(categoryKey, list);
        }
        return list;
    }

    private void ShowFunctions() {
        // Always rebuilds from scratch; a selected node with no stored list shows an empty list.
        FunctionList.Items.Clear();
        List<Function> list;
        if (Tree.SelectedNode != null && m_lists.TryGetValue(Tree.SelectedNode.Name, out list)) {
            foreach (Function function in list) {
                FunctionList.Items.Add(new ListViewItem(function.Name, function.ImageKey) { Tag = function });
            }
        }
    }

    /// <summary>A blank image stands in for a key that has no art.</summary>
    private void EnsureImage(string imageKey) {
        if (!Tree.ImageList.Images.ContainsKey(imageKey)) {
            // A blank 16 by 16 bitmap; a key that already has an image keeps it.
            Tree.ImageList.Images.Add(imageKey, new Bitmap(16, 16));
        }
    }
}
}
