using System;
using System.Windows.Forms;

namespace Agilent.Vee.Ide {
/// <summary>
/// A list of recent items shown as a submenu of the main menu: most recent first, each key
/// once. Choosing an item hands its value to Chosen.
/// </summary>
internal class MruMenu {

    private readonly Action<object> m_chosen;

    internal readonly ToolStripMenuItem Menu;

    internal MruMenu(ToolStripMenuItem parent, string text, Action<object> chosen) {
        m_chosen = chosen;
        Menu = new ToolStripMenuItem(text);
        Menu.Enabled = false;
        parent.DropDownItems.Add(Menu);
    }

    /// <summary>Puts the item at the given place, taking out an item with the same key.</summary>
    protected void Add(int index, string key, string text, object value) {
        ToolStripItem old = Menu.DropDownItems[key];
        if (old != null) {
            Menu.DropDownItems.Remove(old);
        }
        ToolStripMenuItem item = new ToolStripMenuItem(text);
        item.Name = key;
        item.Click += delegate { m_chosen(value); };
        Menu.DropDownItems.Insert(Math.Min(index, Menu.DropDownItems.Count), item);
        Menu.Enabled = true;
    }

    public void RemoveAll() {
        Menu.DropDownItems.Clear();
        Menu.Enabled = false;
    }
}
}
