/*
 * Presents a strip's items whose Tag holds a Command as links to that command. CommandLinks walks
 * the strip and, depth first, every drop-down item, so a menu bar yields the commands inside its
 * menus. Each enumeration builds a new list of new CommandLink wrappers, so changes to the strip
 * made afterwards do not show in it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>A menu item or toolbar button of a command.</summary>
internal class CommandLink : ICommandLink {

    internal readonly ToolStripItem Item;

    internal CommandLink(ToolStripItem item) {
        Item = item;
    }

    public ICommand Command {
        get { return (Command)Item.Tag; }
    }

    public bool Visible {
        // Available is the item's own setting and removes it from layout; Visible would read false
        // whenever the owning strip is not shown.
        get { return Item.Available; }
        set { Item.Available = value; }
    }
}

/// <summary>The command links of a menu bar or a toolbar, submenus included.</summary>
internal class CommandLinks : ICommandLinkCollection {

    private readonly ToolStrip m_strip;

    internal CommandLinks(ToolStrip strip) {
        m_strip = strip;
    }

    public void Remove(ICommandLink link) {
        ToolStripItem item = ((CommandLink)link).Item;
        // Owner is the strip holding the item, which for a menu command is its menu's drop-down,
        // not the strip this collection walks.
        item.Owner.Items.Remove(item);
    }

    public IEnumerator<ICommandLink> GetEnumerator() {
        List<ICommandLink> links = new List<ICommandLink>();
        Collect(m_strip.Items, links);
        return links.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }

    static private void Collect(ToolStripItemCollection items, List<ICommandLink> links) {
        foreach (ToolStripItem item in items) {
            if (item.Tag is Command) {
                links.Add(new CommandLink(item));
            }
            // Menus carry no Command tag themselves but are still searched for the commands in
            // their drop-downs.
            ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
            if (dropDown != null) {
                Collect(dropDown.DropDownItems, links);
            }
        }
    }
}
}
