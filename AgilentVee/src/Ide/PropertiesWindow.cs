/*
 * Bridges engine notifications to the property grid: each Raise method fires its event, and the
 * handlers the constructor attaches act on Grid. A raise then refreshes the grid, points it at a
 * carrier, or moves the focus to its first property. The constructor also registers the grid as
 * the content of the Properties tool window.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.ObjectProperties;

namespace Agilent.Vee.Ide {
/// <summary>The properties tool window: a property grid on the engine object last shown.</summary>
internal class PropertiesWindow : IPropertiesWindow, IPropertiesWindowInternal {

    /// <summary>
    /// Built with two zero handles; in the code here, the grid gets an object only from the carrier
    /// handler.
    /// </summary>
    internal readonly VeePropertyGrid Grid = new VeePropertyGrid(IntPtr.Zero, IntPtr.Zero);

    internal PropertiesWindow(WindowManager windowManager) {
        windowManager.RegisterToolWindow(ToolWindowId.PropertyGridWindow, "Properties", () => Grid);
        UpdatePropertyDescriptors += delegate { Grid.Refresh(); };
        // Wraps the carrier handle in a proxy so the grid shows that engine object; each raise
        // makes a new proxy.
        UpdateCarrierRClickContextProperty += (sender, e) => Grid.SelectedObject = new VeePropertyProxy(e.Carrier);
        SetFocusToDefaultProperty += delegate {
            // Starts from the current selection. With nothing selected, FirstProperty gives null
            // and the focus is left where it was.
            GridItem first = FirstProperty(Grid.SelectedGridItem);
            if (first != null) {
                Grid.Focus();
                Grid.SelectedGridItem = first;
            }
        };
    }

    public event EventHandler UpdatePropertyDescriptors;
    public event EventHandler<CarrierEventArgs> UpdateCarrierRClickContextProperty;
    public event EventHandler SetFocusToDefaultProperty;

    public void RaiseUpdatePropertyDescriptorsEvent() {
        Events.Raise(UpdatePropertyDescriptors, this);
    }

    public void RaiseUpdateCarrierRClickContextProperty(IntPtr carrier) {
        Events.Raise(UpdateCarrierRClickContextProperty, this, new CarrierEventArgs(carrier));
    }

    public void RaiseSetFocusToDefaultPropertyEvent() {
        Events.Raise(SetFocusToDefaultProperty, this);
    }

    /// <summary>The first property of the grid the item belongs to.</summary>
    static private GridItem FirstProperty(GridItem item) {
        if (item == null) {
            return null;
        }
        // Climbs to the root first, so the result doesn't depend on which item was selected.
        while (item.Parent != null) {
            item = item.Parent;
        }
        // Follows first children down until it reaches a property. For example, root, then a
        // category, then its first property gives that property; a category with no children ends
        // the walk, and null comes back.
        while (item.GridItemType != GridItemType.Property && item.GridItems.Count > 0) {
            item = item.GridItems[0];
        }
        return item.GridItemType == GridItemType.Property ? item : null;
    }
}
}
