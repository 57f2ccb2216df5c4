/*
 * Keeps a command's enabled state in step with the menu items and buttons made for it: setting
 * Enabled updates every item, and each new item starts with the current state. Clicking any item
 * calls Execute, which raises Executed only while the command is enabled and has a handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>A named command, shown by menu items and toolbar buttons; Executed runs it.</summary>
internal class Command : ICommand {

    private readonly List<ToolStripItem> m_items = new List<ToolStripItem>();
    private bool m_enabled = true;

    internal readonly string Text;

    internal Command(string fullName, string text) {
        FullName = fullName;
        Text = text;
    }

    public string FullName { get; private set; }

    public bool Enabled {
        get { return m_enabled; }
        set {
            m_enabled = value;
            foreach (ToolStripItem item in m_items) {
                item.Enabled = value;
            }
        }
    }

    internal event EventHandler Executed;

    /// <summary>A new menu item or button for this command.</summary>
    internal T CreateItem<T>() where T : ToolStripItem, new() {
        T item = new T();
        item.Text = Text;
        // CommandLink and CommandLinks find the command through this Tag, and items whose Tag is
        // not a Command are not treated as links.
        item.Tag = this;
        item.Enabled = m_enabled;
        item.Click += delegate { Execute(); };
        m_items.Add(item);
        return item;
    }

    internal void Execute() {
        EventHandler handler = Executed;
        if (m_enabled && handler != null) {
            handler(this, EventArgs.Empty);
        }
    }
}
}
