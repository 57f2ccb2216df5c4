/*
 * Keeps the call stack as a ListBox of Item objects, each pairing a line's text with a device
 * handle from the engine. The constructor registers the list box as the "Call Stack" tool window
 * and makes the View.CallStack command activate it. RequestAddOneItem appends at the end.
 */
using System;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>The call-stack window: one line per item, each keeping the engine's device.</summary>
internal class CallStackWindow : ICallStackWindow {

    /// <summary>One line of the call stack.</summary>
    internal class Item {
        internal readonly string Text;
        internal readonly IntPtr Device;

        internal Item(string text, IntPtr device) {
            Text = text;
            Device = device;
        }

        /// <summary>
        /// The list box displays each item through ToString, so this is the text the user sees.
        /// </summary>
        public override string ToString() {
            return Text;
        }
    }

    internal readonly ListBox Items = new ListBox();

    internal CallStackWindow(WindowManager windowManager, CommandBarManager commandBars) {
        windowManager.RegisterToolWindow(ToolWindowId.CallStackWindow, "Call Stack", () => Items);
        commandBars.GetCommand("View.CallStack").Executed += delegate {
            windowManager.GetToolWindow(ToolWindowId.CallStackWindow).Activate();
        };
    }

    public void RequestAddOneItem(string item, IntPtr device) {
        Items.Items.Add(new Item(item, device));
    }
}
}
