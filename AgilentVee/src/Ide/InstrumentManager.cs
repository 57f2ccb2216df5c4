/*
 * Mirrors the engine's instrument tree in a TreeView and answers the engine's calls on it. The
 * engine inserts, walks, selects and deletes items by handles that this class makes from a counter
 * and maps to tree nodes. The buttons and the context menu send command numbers back to the
 * engine. The interface and instrument dialogs are filled by the engine's Set and Add calls, shown
 * by an edit call, then read back by Get calls. Fields confirmed in a dialog are recorded on the
 * selected item and are written out with the tree as XML under the user folder when the engine
 * asks to save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide {
/// <summary>
/// The instrument manager: the engine's tree of interfaces and instruments, the buttons and
/// context menu that hand the user's commands to the engine, and the dialogs the engine fills,
/// shows and reads back.
/// </summary>
internal class InstrumentManager : IInstrumentManagerInternal {

    /// <summary>A tree item; the engine knows it by its handle.</summary>
    internal class Item {
        /// <summary>
        /// Made from a counter and never reused in a session, not even after RaiseClearAllEvent.
        /// IntPtr.Zero means no item and is never given to one.
        /// </summary>
        internal IntPtr Handle;
        internal string Name;
        internal int ImageIndex;
        /// <summary>
        /// The engine's value, stored and handed back in RaiseGetItemEvent.
        /// </summary>
        internal IntPtr Parameter;
        // The dialog fields last confirmed while the item was selected.
        internal readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
    }

    // The commands of the buttons and of the context menu, in the engine's numbering.
    static private readonly string[] s_commands = { "Add Interface", "Add Instrument", "Edit", "Delete", "Find Instruments", "Save", "Close" };

    /// <summary>
    /// The node of every live item, by handle. Forget removes a node and everything below it before
    /// the node leaves the tree, and RaiseClearAllEvent empties the map.
    /// </summary>
    private readonly Dictionary<IntPtr, TreeNode> m_items = new Dictionary<IntPtr, TreeNode>();
    private readonly WindowManager m_windowManager;
    private readonly UserSettings m_userSettings;
    private readonly Panel m_view = new Panel();
    /// <summary>
    /// The last handle given; the next item gets one more.
    /// </summary>
    private int m_lastHandle;
    private bool m_contextMenuClicked;
    /// <summary>
    /// The choices from the last Find Instruments dialog, returned by the two AutoConfig result
    /// calls.
    /// </summary>
    private bool m_checkIdn;
    private bool m_multiDetect;

    internal readonly TreeView Tree = new TreeView();
    /// <summary>
    /// Button i matches s_commands[i] and sends the engine command number i.
    /// </summary>
    internal readonly Button[] Buttons = new Button[s_commands.Length];
    internal readonly InterfaceDialog InterfaceDialog = new InterfaceDialog();
    internal readonly InstrumentDialog InstrumentDialog = new InstrumentDialog();

    internal InstrumentManager(WindowManager windowManager, CommandBarManager commandBars, UserSettings userSettings) {
        m_windowManager = windowManager;
        m_userSettings = userSettings;
        Tree.Dock = DockStyle.Fill;
        Tree.HideSelection = false;
        Tree.ImageList = new ImageList();
        Tree.ContextMenuStrip = new ContextMenuStrip();
        FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Right, FlowDirection = FlowDirection.TopDown, Width = 130 };
        for (int i = 0; i < s_commands.Length; i++) {
            // Copied on each pass so each handler sends its own number; a for-loop variable is one
            // variable shared by every handler that captures it.
            int command = i;
            // Close margins, so all seven fit the height of the tool-window area.
            Buttons[i] = new Button { Text = s_commands[i], Width = 120, Margin = new Padding(3, 1, 3, 1) };
            Buttons[i].Click += delegate { VeerunNativeMethods.veerunInstrumentManagerCommand(command); };
            buttons.Controls.Add(Buttons[i]);
            // The clicked flag is set before the command is sent, so a query made while the
            // command runs already sees it.
            Tree.ContextMenuStrip.Items.Add(s_commands[i]).Click += delegate {
                m_contextMenuClicked = true;
                VeerunNativeMethods.veerunInstrumentManagerCommand(command);
            };
        }
        m_view.Controls.Add(Tree);
        // Added after the tree, the button panel is docked first and takes the right edge, and the
        // tree fills what is left.
        m_view.Controls.Add(buttons);
        windowManager.RegisterToolWindow(ToolWindowId.InstrumentManagerWindow, "Instrument Manager", () => m_view);
        commandBars.GetCommand("IO.InstrumentManager").Executed += delegate {
            windowManager.GetToolWindow(ToolWindowId.InstrumentManagerWindow).Activate();
        };
    }

    /// <summary>The file the I/O settings are saved to.</summary>
    internal string IOSettingsFile {
        // Combined with the user folder setting on every read.
        get { return Path.Combine(m_userSettings.VeeUserFolderPath(), "IOSettings.xml"); }
    }

    /// <summary>The configuration as text: each item on a line, indented under its parent.</summary>
    public string RaiseIOPrintRequestedEvent() {
        StringBuilder text = new StringBuilder();
        // Depth d is indented by 4·d spaces: a root item prints at column 0, its child four spaces
        // in, a grandchild eight.
        Print(Tree.Nodes, 0, text);
        return text.ToString();
    }

    public IntPtr RaiseInsertItemEvent(string name, IntPtr param, IntPtr parent, int imageIndex) {
        // Pre-increment, so the first item gets handle 1.
        Item item = new Item { Handle = new IntPtr(++m_lastHandle) };
        TreeNode node = new TreeNode { Tag = item };
        m_items.Add(item.Handle, node);
        (parent == IntPtr.Zero ? Tree.Nodes : m_items[parent].Nodes).Add(node);
        // Set runs after the node has joined the tree; it also grows the image list until
        // imageIndex is valid.
        Set(node, name, param, imageIndex);
        return item.Handle;
    }

    public void RaiseClearAllEvent() {
        // The handle counter is not reset, so later items keep counting up.
        Tree.Nodes.Clear();
        m_items.Clear();
    }

    /// <summary>The first child of the item, or the first item at the root for none.</summary>
    public IntPtr RaiseGetChildItemEvent(IntPtr parent) {
        TreeNodeCollection children = parent == IntPtr.Zero ? Tree.Nodes : m_items[parent].Nodes;
        return children.Count > 0 ? HandleOf(children[0]) : IntPtr.Zero;
    }

    public IntPtr RaiseGetNextSiblingItemEvent(IntPtr item) {
        // NextNode is null after the last sibling, and HandleOf turns null into IntPtr.Zero; the
        // same holds for the previous sibling and for a root's parent.
        return HandleOf(m_items[item].NextNode);
    }

    public IntPtr RaiseGetPrevSiblingItemEvent(IntPtr item) {
        return HandleOf(m_items[item].PrevNode);
    }

    public IntPtr RaiseGetParentItemEvent(IntPtr item) {
        return HandleOf(m_items[item].Parent);
    }

    public void RaiseDeleteItemEvent(IntPtr item) {
        TreeNode node = m_items[item];
        // Forgets the whole subtree first, so no handle outlives its node.
        Forget(node);
        node.Remove();
    }

    public void RaiseSelectItemEvent(IntPtr item) {
        Tree.SelectedNode = m_items[item];
    }

    public void RaiseGetItemEvent(IntPtr item, InstrumentManagerDataInfo info) {
        // Fills the caller's info object in place.
        Item found = (Item)m_items[item].Tag;
        info.Name = found.Name;
        info.ImageIndex = found.ImageIndex;
        info.Parameter = found.Parameter;
        info.Handle = found.Handle;
    }

    public InstrumentManagerDataInfo RaiseGetSelectedItemEvent() {
        // Null, not an empty info, when nothing is selected.
        if (Tree.SelectedNode == null) {
            return null;
        }
        InstrumentManagerDataInfo info = new InstrumentManagerDataInfo();
        RaiseGetItemEvent(HandleOf(Tree.SelectedNode), info);
        return info;
    }

    public void RaiseSetItemEvent(string name, IntPtr param, IntPtr item, int imageIndex) {
        Set(m_items[item], name, param, imageIndex);
    }

    public void RaiseEnableButtonEvent(int button, bool enable) {
        // The number indexes Buttons in s_commands order; outside 0 to 6 it throws.
        Buttons[button].Enabled = enable;
    }

    /// <summary>Asks how to find instruments: whether to check their IDN and to detect several.</summary>
    public bool RaiseShowAutoConfig(bool checkIDN, bool multiDetect) {
        // A new dialog for each call, disposed on leaving. The choices are kept even when the user
        // cancels, and only the return value separates confirm from cancel.
        using (FieldsDialog dialog = new FieldsDialog("Find Instruments")) {
            CheckBox checkIdn = dialog.Add("", new CheckBox { Text = "Check the instruments' IDN", Checked = checkIDN });
            CheckBox multi = dialog.Add("", new CheckBox { Text = "Detect several instruments", Checked = multiDetect });
            bool confirmed = dialog.Confirm();
            m_checkIdn = checkIdn.Checked;
            m_multiDetect = multi.Checked;
            return confirmed;
        }
    }

    public bool RaiseGetAutoConfigCheckIDNResultEvent() {
        return m_checkIdn;
    }

    public bool RaiseGetAutoConfigMultiDetectResultEvent() {
        return m_multiDetect;
    }

    public void RaiseIOIntfDisableEvent() {
        // EditInterface enables the fields again after the dialog closes, so disabling them lasts
        // for one showing.
        InterfaceDialog.EnableFields(false);
    }

    public int RaiseIOIntfEditDlgEvent() {
        // The DialogResult as its number, e.g. OK is 1 and Cancel is 2.
        return (int)EditInterface();
    }

    public void RaiseIOIntfInitialBusTypeEvent(int value) {
        FieldsDialog.Select(InterfaceDialog.BusType, value);
    }

    public void RaiseIOIntAddBusTypeEvent(string type, int value) {
        InterfaceDialog.BusType.Items.Add(new ValueItem(type, value));
    }

    public void RaiseIOInstrPropDisableEvent() {
        InstrumentDialog.EnableFields(false);
    }

    public bool RaiseIOInstrPropEditDlgEvent() {
        // Confirmed fields go to the selected item, and the fields are enabled again either way,
        // as in EditInterface.
        bool confirmed = InstrumentDialog.Confirm();
        if (confirmed) {
            Record(InstrumentDialog);
        }
        InstrumentDialog.EnableFields(true);
        return confirmed;
    }

    public void RaiseIOInstrAddBusTypeEvent(string type, int value) {
        InstrumentDialog.BusType.Items.Add(new ValueItem(type, value));
    }

    public int RaiseIOInstrGetBusTypeValueEvent() {
        return FieldsDialog.Selected(InstrumentDialog.BusType);
    }

    public void RaiseIOInstrInitialBusTypeEvent(int value) {
        FieldsDialog.Select(InstrumentDialog.BusType, value);
    }

    public void RaiseIOInstrSetSiclAddressEvent(int value) {
        // A value outside 0 to 100000 throws ArgumentOutOfRangeException.
        InstrumentDialog.SiclAddress.Value = value;
    }

    public int RaiseIOInstrGetSiclAddressEvent() {
        return (int)InstrumentDialog.SiclAddress.Value;
    }

    public void RaiseIOInstrSetGatewayEvent(string value) {
        InstrumentDialog.Gateway.Text = value;
    }

    public void RaiseIOInstrSetSiclAddrSampleEvent(string value) {
        InstrumentDialog.SiclSample.Text = value;
    }

    public void RaiseIOInstrAddGatewayEvent(string value) {
        InstrumentDialog.Gateway.Items.Add(value);
    }

    public void RaiseIOInstrSetGatewaySelectionEvent(string value) {
        InstrumentDialog.Gateway.SelectedItem = value;
    }

    public string RaiseIOInstrGetGatewayEvent() {
        // The text that is shown, typed or chosen; the selection call below returns null when no
        // entry is selected.
        return InstrumentDialog.Gateway.Text;
    }

    public string RaiseIOInstrGetGatewaySelectionEvent() {
        return (string)InstrumentDialog.Gateway.SelectedItem;
    }

    public void RaiseIOInstrSetVisaAddressEvent(string value) {
        InstrumentDialog.VisaAddress.Text = value;
    }

    public string RaiseIOInstrGetVisaAddressEvent() {
        return InstrumentDialog.VisaAddress.Text;
    }

    public void RaiseIOInstrSetVisaAddrSampleEvent(string value) {
        InstrumentDialog.VisaSample.Text = value;
    }

    public void RaiseIOInstrAddNidaqDriverTypeEvent(string type, int value) {
        InstrumentDialog.NidaqDriverType.Items.Add(new ValueItem(type, value));
    }

    public void RaiseIOInstrSetNidaqDriverTypeEvent(int value) {
        FieldsDialog.Select(InstrumentDialog.NidaqDriverType, value);
    }

    public int RaiseIOInstrGetNidaqDriverTypeEvent() {
        return FieldsDialog.Selected(InstrumentDialog.NidaqDriverType);
    }

    public string RaiseIOInstrGetNidaqDriverTypeStringEvent() {
        return InstrumentDialog.NidaqDriverType.Text;
    }

    public void RaiseIOInstrSetInstrNameEvent(string value) {
        InstrumentDialog.InstrumentName.Text = value;
    }

    /// <summary>Offers a name, in the name list and in the list of devices.</summary>
    public void RaiseIOInstrAddInstrNameEvent(string value) {
        InstrumentDialog.InstrumentName.Items.Add(value);
        InstrumentDialog.Devices.Items.Add(value);
    }

    public void RaiseIOInstrClearDeviceListViewEvent() {
        // Empties both lists together, matching RaiseIOInstrAddInstrNameEvent, which fills both.
        InstrumentDialog.InstrumentName.Items.Clear();
        InstrumentDialog.Devices.Items.Clear();
    }

    public string RaiseIOInstrGetInstrNameEvent() {
        return InstrumentDialog.InstrumentName.Text;
    }

    public void RaiseIOInstrSetVisaAliasEvent(string value) {
        InstrumentDialog.VisaAlias.Text = value;
    }

    public string RaiseIOInstrGetVisaAliasEvent() {
        return InstrumentDialog.VisaAlias.Text;
    }

    public void RaiseIOInstrSetBoardNumberEvent(int value) {
        // A value outside 0 to 1000 throws ArgumentOutOfRangeException.
        InstrumentDialog.BoardNumber.Value = value;
    }

    public int RaiseIOInstrGetBoardNumberEvent() {
        return (int)InstrumentDialog.BoardNumber.Value;
    }

    public void RaiseIOInstrSetNidaqAddressEvent(string value) {
        InstrumentDialog.NidaqAddress.Text = value;
    }

    public string RaiseIOInstrGetNidaqAddressEvent() {
        return InstrumentDialog.NidaqAddress.Text;
    }

    public void RaiseIOInstrSetNidaqDescEvent(string value) {
        InstrumentDialog.NidaqDescription.Text = value;
    }

    public string RaiseIOInstrGetNidaqDescEvent() {
        return InstrumentDialog.NidaqDescription.Text;
    }

    public void RaiseIOInstrSetNidaqLiveModeEvent(bool value) {
        InstrumentDialog.NidaqLiveMode.Checked = value;
    }

    /// <summary>Shows the list of devices or hides it.</summary>
    public void RaiseIOInstrSetDeviceViewEvent(bool value) {
        InstrumentDialog.Devices.Visible = value;
    }

    public bool RaiseIOInstrGetNidaqLiveModeEvent() {
        return InstrumentDialog.NidaqLiveMode.Checked;
    }

    /// <summary>A message box; the numbers are those of the Win32 message box and its result.</summary>
    public int RaiseShowMessageBoxEvent(string message, string title, int buttons, int icon, int defaultButton) {
        // The ints are cast straight to the Forms enums, whose values are the Win32 ones, e.g. 4
        // for Yes and No buttons, and a return of 6 for Yes.
        return (int)MessageBox.Show(message, title, (MessageBoxButtons)buttons, (MessageBoxIcon)icon, (MessageBoxDefaultButton)defaultButton);
    }

    /// <summary>Enables a field of the instrument dialog, numbered in the dialog's order.</summary>
    public void RaiseIOInstrEnableFieldControlEvent(int control, bool enable) {
        // An index into the dialog's Fields; which field a number reaches depends on the order in
        // which InstrumentDialog adds them.
        InstrumentDialog.Fields[control].Enabled = enable;
    }

    /// <summary>Lets the user choose one of the gateways offered; it becomes the selected one.</summary>
    public bool RaiseShowGatewaySelectionDialogEvent() {
        using (FieldsDialog dialog = new FieldsDialog("Gateway")) {
            ListBox gateways = dialog.Add("Gateway", new ListBox());
            // Offers a copy of the gateway list, starting at the current selection; nothing
            // changes unless the user confirms with an item selected.
            foreach (object gateway in InstrumentDialog.Gateway.Items) {
                gateways.Items.Add(gateway);
            }
            gateways.SelectedItem = InstrumentDialog.Gateway.SelectedItem;
            if (!dialog.Confirm() || gateways.SelectedItem == null) {
                return false;
            }
            InstrumentDialog.Gateway.SelectedItem = gateways.SelectedItem;
            return true;
        }
    }

    public void RaiseIOInterfaceEditEvent(string type, int value) {
        RaiseIOIntAddBusTypeEvent(type, value);
    }

    public void RaiseIOInterfaceEditShowDialogEvent() {
        EditInterface();
    }

    public bool RaiseIOInterfaceEditIsEditedEvent() {
        return InterfaceDialog.IsEdited;
    }

    public int RaiseIOInterfaceEditGetBusTypeEvent() {
        return FieldsDialog.Selected(InterfaceDialog.BusType);
    }

    public int RaiseIOInterfaceEditGetBoardNumberEvent() {
        return (int)InterfaceDialog.BoardNumber.Value;
    }

    public void RaiseIOInterfaceEditSetBoardNumberEvent(int boardNumber) {
        InterfaceDialog.BoardNumber.Value = boardNumber;
    }

    public string RaiseIOInterfaceEditGetGatewayEvent() {
        return InterfaceDialog.Gateway.Text;
    }

    public void RaiseIOInterfaceEditSetGatewayEvent(string value) {
        InterfaceDialog.Gateway.Text = value;
    }

    /// <summary>Closes the instrument manager, and the program when asked.</summary>
    public void RaiseDestroyInstrumentManagerEvent(bool exitVee) {
        if (m_windowManager.ToolWindowExists(ToolWindowId.InstrumentManagerWindow)) {
            // Closes the window only if it exists, so a second call leaves the window alone;
            // Application.Exit then ends the program's message loops when asked.
            m_windowManager.GetToolWindow(ToolWindowId.InstrumentManagerWindow).Close();
        }
        if (exitVee) {
            Application.Exit();
        }
    }

    /// <summary>Writes the tree, with each item's confirmed dialog fields, to the I/O settings file.</summary>
    public void RaiseSaveIOSettingsEvent() {
        XElement settings = new XElement("io");
        Save(Tree.Nodes, settings);
        // The whole file is rewritten on each save. Items whose dialogs were never confirmed are
        // saved with only their name and image.
        new XDocument(settings).Save(IOSettingsFile);
    }

    /// <summary>Shows the context menu at the selected item; IsClicked tells whether the user chose in it.</summary>
    public void RequestIOContextMenuEvent() {
        // Cleared before showing, so the flag becomes true only when a menu item's handler runs
        // after this call.
        m_contextMenuClicked = false;
        TreeNode at = Tree.SelectedNode;
        // With nothing selected the menu opens at the tree's top-left corner; otherwise at the
        // top-left of the selected item's label.
        Tree.ContextMenuStrip.Show(Tree, at == null ? new System.Drawing.Point(0, 0) : at.Bounds.Location);
    }

    public bool RequestIOContextMenuIsClickedEvent() {
        return m_contextMenuClicked;
    }

    private DialogResult EditInterface() {
        DialogResult result = InterfaceDialog.Edit();
        if (result == DialogResult.OK) {
            Record(InterfaceDialog);
        }
        // Runs whatever the result, which undoes an earlier RaiseIOIntfDisableEvent.
        InterfaceDialog.EnableFields(true);
        return result;
    }

    /// <summary>Keeps the dialog's fields with the selected item, for the I/O settings file.</summary>
    private void Record(FieldsDialog dialog) {
        if (Tree.SelectedNode != null) {
            Item item = (Item)Tree.SelectedNode.Tag;
            foreach (Control field in dialog.Fields) {
                CheckBox check = field as CheckBox;
                // Labels are skipped because they only show text. A check box is saved as True or
                // False and any other field as its text, under the dialog's Text and the control's
                // Name joined by a slash; a later confirm overwrites the same keys.
                if (!(field is Label)) {
                    item.Fields[dialog.Text + "/" + field.Name] = check != null ? check.Checked.ToString() : field.Text;
                }
            }
        }
    }

    private void Set(TreeNode node, string name, IntPtr param, int imageIndex) {
        Item item = (Item)node.Tag;
        item.Name = name;
        item.Parameter = param;
        item.ImageIndex = imageIndex;
        // Pads the image list with blank 16 by 16 images until imageIndex is valid: index 3 on an
        // empty list adds four, and a negative index adds none.
        while (Tree.ImageList.Images.Count <= imageIndex) {
            Tree.ImageList.Images.Add(new System.Drawing.Bitmap(16, 16));
        }
        node.Text = name;
        node.ImageIndex = imageIndex;
        node.SelectedImageIndex = imageIndex;
    }

    private void Forget(TreeNode node) {
        // The recursion removes every descendant's handle too, and it never changes the Nodes
        // collection it is walking.
        m_items.Remove(HandleOf(node));
        foreach (TreeNode child in node.Nodes) {
            Forget(child);
        }
    }

    static private IntPtr HandleOf(TreeNode node) {
        // Zero stands for no node, matching what the engine passes when there is no parent.
        return node == null ? IntPtr.Zero : ((Item)node.Tag).Handle;
    }

    static private void Print(TreeNodeCollection nodes, int depth, StringBuilder text) {
        foreach (TreeNode node in nodes) {
            text.Append(' ', depth * 4).AppendLine(node.Text);
            Print(node.Nodes, depth + 1, text);
        }
    }

    static private void Save(TreeNodeCollection nodes, XElement parent) {
        foreach (TreeNode node in nodes) {
            Item item = (Item)node.Tag;
            // Each item becomes an item element holding its name and image index, with its
            // recorded fields as field children and its child items nested inside, so the XML
            // follows the tree.
            XElement element = new XElement("item", new XAttribute("name", item.Name), new XAttribute("image", item.ImageIndex));
            foreach (KeyValuePair<string, string> field in item.Fields) {
                element.Add(new XElement("field", new XAttribute("name", field.Key), field.Value));
            }
            // Children are added to the element before the element joins its parent, and the
            // document still keeps the tree's order.
            Save(node.Nodes, element);
            parent.Add(element);
        }
    }
}
}
