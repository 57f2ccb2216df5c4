/*
 * Builds the fixed set of commands, the menus and the toolbars when created, and serves as its own
 * menu bar and toolbar collection. Commands are stored by full name; adding a name twice throws,
 * and looking up an unknown one throws, so every name a toolbar lists must already have been added
 * by a menu or by Add. Menus are found by their text without ampersands, toolbars by their strip
 * name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>The commands, and the main window's menu bar and toolbars that show them.</summary>
internal class CommandBarManager : ICommandBarManager, ICommandBarMenuBar, ICommandBarToolBarCollection {

    private readonly Dictionary<string, Command> m_commands = new Dictionary<string, Command>();
    private readonly List<ICommandBarToolBar> m_toolbars = new List<ICommandBarToolBar>();
    private readonly MainForm m_mainForm;
    private readonly ICommandLinkCollection m_menuLinks;
    private bool m_customizeEnabled = true;

    internal CommandBarManager(MainForm mainForm) {
        m_mainForm = mainForm;
        m_menuLinks = new CommandLinks(mainForm.MainMenu);

        // Add runs inside the argument list, so each command is registered before AddMenu creates
        // its menu item.
        AddMenu("&File", Add("File.DefaultPreferences", "Default &Preferences..."));
        AddMenu("&Edit", Add("Edit.FindResults", "&Find Results"));
        AddMenu("&View", Add("View.CallStack", "&Call Stack"), Add("View.WatchWindow.Variable", "Watch &Variables"),
            Add("View.WatchWindow.Terminal", "Watch &Terminals"), Add("View.DockableMiniMap", "&Mini-Map"));
        AddMenu("&Device", Add("Device.FunctionObjectBrowser", "&Function && Object Browser"));
        AddMenu("&I/O", Add("IO.InstrumentManager", "&Instrument Manager..."));
        AddMenu("&Window");
        // Opened by the engine only: the browser showing just user functions, or just events.
        Add("Internal.UserFunctionBrowser", "User Functions");
        Add("Internal.EventBrowser", "Events");

        // Toolbars reuse commands the menus already hold; each CreateItem call adds another item
        // to the same command, so View.CallStack shows in both the View menu and the Debug toolbar
        // and disabling it disables both.
        AddToolBar("Find", "Edit.FindResults");
        AddToolBar("Tools", "File.DefaultPreferences", "IO.InstrumentManager", "Device.FunctionObjectBrowser", "View.DockableMiniMap");
        AddToolBar("Debug", "View.CallStack");
        AddToolBar("Watch Window", "View.WatchWindow.Variable", "View.WatchWindow.Terminal");
    }

    /// <summary>
    /// Both properties return this, since the class implements the menu-bar and toolbar-collection
    /// interfaces itself.
    /// </summary>
    public ICommandBarToolBarCollection Toolbars {
        get { return this; }
    }

    public ICommandBarMenuBar MainMenuBar {
        get { return this; }
    }

    ICommandLinkCollection ICommandBarMenuBar.CommandLinks {
        get { return m_menuLinks; }
    }

    /// <summary>Whether the user may rearrange the menu bar and the toolbars.</summary>
    public bool CustomizeEnabled {
        get { return m_customizeEnabled; }
        set {
            m_customizeEnabled = value;
            m_mainForm.MainMenu.AllowItemReorder = value;
            foreach (CommandBarToolBar toolbar in m_toolbars) {
                toolbar.Strip.AllowItemReorder = value;
            }
        }
    }

    /// <summary>
    /// Throws ArgumentException for a name never added, rather than returning null.
    /// </summary>
    internal Command GetCommand(string fullName) {
        Command command;
        if (!m_commands.TryGetValue(fullName, out command)) {
            throw new ArgumentException("No command named " + fullName, "fullName");
        }
        return command;
    }

    public void RaiseCommand(string fullName) {
        GetCommand(fullName).Execute();
    }

    /// <summary>
    /// An unknown name does nothing; otherwise the first toolbar with that name leaves the list,
    /// its panel and is disposed.
    /// </summary>
    public void RemoveToolBar(string name) {
        CommandBarToolBar toolbar = (CommandBarToolBar)m_toolbars.Find(t => t.Name == name);
        if (toolbar != null) {
            m_toolbars.Remove(toolbar);
            toolbar.Strip.Parent.Controls.Remove(toolbar.Strip);
            toolbar.Strip.Dispose();
        }
    }

    /// <summary>
    /// Enumerates the live list, so removing a toolbar during the loop makes the enumerator throw.
    /// </summary>
    public IEnumerator<ICommandBarToolBar> GetEnumerator() {
        return m_toolbars.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException when the full name is already taken.
    /// </summary>
    private Command Add(string fullName, string text) {
        Command command = new Command(fullName, text);
        m_commands.Add(fullName, command);
        return command;
    }

    /// <summary>The menu of the main menu bar with that name, such as "File".</summary>
    internal ToolStripMenuItem GetMenu(string name) {
        // Looks up by Name, set in AddMenu without ampersands: "&I/O" is found as "I/O"; a name no
        // menu has gives null.
        return (ToolStripMenuItem)m_mainForm.MainMenu.Items[name];
    }

    private void AddMenu(string text, params Command[] commands) {
        ToolStripMenuItem menu = new ToolStripMenuItem(text);
        menu.Name = text.Replace("&", "");
        foreach (Command command in commands) {
            menu.DropDownItems.Add(command.CreateItem<ToolStripMenuItem>());
        }
        m_mainForm.MainMenu.Items.Add(menu);
    }

    private void AddToolBar(string name, params string[] commandNames) {
        // The CommandBarToolBar constructor adds its strip to the toolbar panel itself.
        CommandBarToolBar toolbar = new CommandBarToolBar(name, m_mainForm.ToolBarPanel);
        foreach (string commandName in commandNames) {
            ToolStripButton button = GetCommand(commandName).CreateItem<ToolStripButton>();
            button.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolbar.Strip.Items.Add(button);
        }
        m_toolbars.Add(toolbar);
    }
}
}
