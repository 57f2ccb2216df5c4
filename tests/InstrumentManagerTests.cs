/*
 * Tests the instrument manager's tree, dialogs, questions and saved settings. The native side
 * reaches the manager only through the SInstrumentManagerInternal and
 * SDockableInstrumentManagerInternal entry points on Module1. The tests call those entry points
 * the way the runtime would, then read the results back through matching getters or directly from
 * the manager's controls. Modal dialogs are handled with Gui.InDialog, queued before the call that
 * shows them, which edits the fields and then presses OK or Cancel. Each test runs after Gui.Start
 * on the GUI thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Xunit;

public unsafe class InstrumentManagerTests
{
	/// <summary>
	/// The service is cast to the concrete InstrumentManager so its buttons, tree and dialogs can
	/// be reached.
	/// </summary>
	static InstrumentManager Manager()
	{
		return (InstrumentManager)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
	}

	/// <summary>
	/// The parameter travels as a pointer-sized value and comes back in the item record. A null
	/// parent makes a top-level item.
	/// </summary>
	static void* Insert(string name, long param, void* parent, int image)
	{
		void* item = null;
		Gui.Ansi(name, n => item = Module1.SInstrumentManagerInternal_RaiseInsertItemEvent((sbyte*)n, (void*)param, parent, image));
		return item;
	}

	[Fact]
	public void TheTreeIsBuiltWalkedReadAndPrinted()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			InstrumentManager manager = Manager();
			void* gpib = Insert("GPIB0", 100, null, 1);
			void* scope = Insert("scope", 200, gpib, 2);
			void* dmm = Insert("dmm", 300, gpib, 3);
			// Asking for the child of null gives the first top-level item.
			Assert.True(Module1.SInstrumentManagerInternal_RaiseGetChildItemEvent(null) == gpib);
			Assert.True(Module1.SInstrumentManagerInternal_RaiseGetChildItemEvent(gpib) == scope);
			Assert.True(Module1.SInstrumentManagerInternal_RaiseGetNextSiblingItemEvent(scope) == dmm);
			Assert.True(Module1.SInstrumentManagerInternal_RaiseGetNextSiblingItemEvent(dmm) == null);
			Assert.True(Module1.SInstrumentManagerInternal_RaiseGetPrevSiblingItemEvent(dmm) == scope);
			Assert.True(Module1.SInstrumentManagerInternal_RaiseGetParentItemEvent(scope) == gpib);
			Assert.True(Module1.SInstrumentManagerInternal_RaiseGetParentItemEvent(gpib) == null);

			// The record has five 64-bit slots: slot 1 holds the item, slot 2 a pointer to its
			// name, the low 16 bits of slot 3 the image and slot 4 the parameter.
			long* record = stackalloc long[5];
			Assert.Equal(1, Module1.SInstrumentManagerInternal_RaiseGetItemEvent(dmm, record));
			Assert.Equal("dmm", new string((sbyte*)record[2]));
			Assert.Equal(3, *(short*)(record + 3));
			Assert.Equal(300, record[4]);
			// Setting an item replaces its name, parameter and image in place, as the selected
			// record shows.
			Gui.Ansi("meter", n => Module1.SInstrumentManagerInternal_RaiseSetItemEvent((sbyte*)n, (void*)301, dmm, 4));
			Module1.SInstrumentManagerInternal_RaiseSelectItemEvent(dmm);
			long* selected = (long*)Module1.SInstrumentManagerInternal_RaiseGetSelectedItemEvent();
			Assert.Equal((long)dmm, selected[1]);
			Assert.Equal("meter", new string((sbyte*)selected[2]));
			Assert.Equal(301, selected[4]);

			// Children are indented four spaces under their parent. Carriage returns are dropped
			// so the check does not depend on line-ending style.
			Assert.Equal("GPIB0\n    scope\n    meter\n", new string(Module1.SInstrumentManagerInternal_RaiseIOPrintRequestedEvent()).Replace("\r", ""));
			Module1.SInstrumentManagerInternal_RaiseEnableButtonEvent(3, false);
			Assert.False(manager.Buttons[3].Enabled);
			// Clicking button 1 hands command 1 to the runtime.
			manager.Buttons[1].PerformClick();
			Assert.Equal(1, VeerunNativeMethods.InstrumentManagerCommand);
			Gui.Service<ICommandBarManager>(typeof(SCommandBarManager)).RaiseCommand("IO.InstrumentManager");
			Button close = manager.Buttons.Last();
			// After the window is opened by command, the last button, the close button, must lie
			// fully inside its parent's client area.
			Assert.True(close.Bottom <= close.Parent.ClientSize.Height && close.Right <= close.Parent.ClientSize.Width);

			Module1.SInstrumentManagerInternal_RaiseIOContextMenuEvent();
			// The clicked flag stays 0 until a menu item is clicked. Item 2 then sets it to 1 and
			// sends command 2.
			Assert.Equal(0, Module1.SInstrumentManagerInternal_RaiseIOContextMenuIsClicked());
			manager.Tree.ContextMenuStrip.Items[2].PerformClick();
			Assert.Equal(1, Module1.SInstrumentManagerInternal_RaiseIOContextMenuIsClicked());
			Assert.Equal(2, VeerunNativeMethods.InstrumentManagerCommand);

			Module1.SInstrumentManagerInternal_RaiseDeleteItemEvent(dmm);
			Assert.True(Module1.SInstrumentManagerInternal_RaiseGetNextSiblingItemEvent(scope) == null);
			Module1.SInstrumentManagerInternal_RaiseClearAllEvent();
			Assert.True(Module1.SInstrumentManagerInternal_RaiseGetChildItemEvent(null) == null);
			// Clearing the tree also drops the selection.
			Assert.True(Module1.SInstrumentManagerInternal_RaiseGetSelectedItemEvent() == null);
		});
	}

	[Fact]
	public void TheInterfaceDialogIsFilledShownAndRead()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			InstrumentManager manager = Manager();
			Gui.Ansi("GPIB", t => Module1.SInstrumentManagerInternal_RaiseIOIntAddBusTypeEvent((sbyte*)t, 1));
			Gui.Ansi("LAN", t => Module1.SInstrumentManagerInternal_RaiseIOInterfaceEditEvent((sbyte*)t, 2));
			Module1.SInstrumentManagerInternal_RaiseIOIntfInitialBusTypeEvent(2);
			Module1.SInstrumentManagerInternal_RaiseIOInterfaceEditSetBoardNumberEvent(7);
			Gui.Ansi("gw1", g => Module1.SInstrumentManagerInternal_RaiseIOInterfaceEditSetGatewayEvent((sbyte*)g));

			bool disabled = false;
			Module1.SInstrumentManagerInternal_RaiseIOIntfDisableEvent();
			// Queued before the call that shows the dialog: it records whether the disable event
			// greyed out the board number, then types 8.
			Gui.InDialog(d => { disabled = !manager.InterfaceDialog.BoardNumber.Enabled; manager.InterfaceDialog.BoardNumber.Value = 8; }, true);
			Assert.Equal((int)DialogResult.OK, Module1.SInstrumentManagerInternal_RaiseIOIntfEditDlgEvent());
			Assert.True(disabled);
			// OK marks the interface as edited. The bus type set initially and the board number
			// typed in the dialog are read back.
			Assert.True(Module1.SInstrumentManagerInternal_RaiseIOInterfaceEditIsEditedEvent());
			Assert.Equal(2, Module1.SInstrumentManagerInternal_RaiseIOInterfaceEditGetBusTypeEvent());
			Assert.Equal(8, Module1.SInstrumentManagerInternal_RaiseIOInterfaceEditGetBoardNumberEvent());
			Assert.Equal("gw1", new string(Module1.SInstrumentManagerInternal_RaiseIOInterfaceEditGetGatewayEvent()));

			// Cancelling leaves the interface unedited. The board number is enabled again, so the
			// disable event held for one showing only.
			Gui.InDialog(d => manager.InterfaceDialog.BoardNumber.Value = 9, false);
			Module1.SInstrumentManagerInternal_RaiseIOInterfaceEditShowDialogEvent();
			Assert.False(Module1.SInstrumentManagerInternal_RaiseIOInterfaceEditIsEditedEvent());
			Assert.True(manager.InterfaceDialog.BoardNumber.Enabled);
		});
	}

	[Fact]
	public void TheInstrumentDialogIsFilledShownAndRead()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			InstrumentDialog dialog = Manager().InstrumentDialog;
			Gui.Ansi("GPIB", t => Module1.SInstrumentManagerInternal_RaiseIOInstrAddBusTypeEvent((sbyte*)t, 1));
			Gui.Ansi("VXI", t => Module1.SInstrumentManagerInternal_RaiseIOInstrAddBusTypeEvent((sbyte*)t, 4));
			Module1.SInstrumentManagerInternal_RaiseIOInstrInitialBusTypeEvent(4);
			Module1.SInstrumentManagerInternal_RaiseIOInstrSetSiclAddressEvent(722);
			Gui.Ansi("hpib7,22", v => Module1.SInstrumentManagerInternal_RaiseIOInstrSetSiclAddrSampleEvent((sbyte*)v));
			Gui.Ansi("gw1", v => Module1.SInstrumentManagerInternal_RaiseIOInstrAddGatewayEvent((sbyte*)v));
			Gui.Ansi("gw2", v => Module1.SInstrumentManagerInternal_RaiseIOInstrAddGatewayEvent((sbyte*)v));
			Gui.Ansi("gw2", v => Module1.SInstrumentManagerInternal_RaiseIOInstrSetGatewaySelectionEvent((sbyte*)v));
			Gui.Ansi("GPIB0::22::INSTR", v => Module1.SInstrumentManagerInternal_RaiseIOInstrSetVisaAddressEvent((sbyte*)v));
			Gui.Ansi("GPIB0::n::INSTR", v => Module1.SInstrumentManagerInternal_RaiseIOInstrSetVisaAddrSampleEvent((sbyte*)v));
			Gui.Ansi("myScope", v => Module1.SInstrumentManagerInternal_RaiseIOInstrSetVisaAliasEvent((sbyte*)v));
			Gui.Ansi("AI", t => Module1.SInstrumentManagerInternal_RaiseIOInstrAddNidaqDriverTypeEvent((sbyte*)t, 5));
			Module1.SInstrumentManagerInternal_RaiseIOInstrSetNidaqDriverTypeEvent(5);
			Gui.Ansi("Dev1", v => Module1.SInstrumentManagerInternal_RaiseIOInstrSetNidaqAddressEvent((sbyte*)v));
			Gui.Ansi("card", v => Module1.SInstrumentManagerInternal_RaiseIOInstrSetNidaqDescEvent((sbyte*)v));
			Module1.SInstrumentManagerInternal_RaiseIOInstrSetNidaqLiveModeEvent(true);
			Module1.SInstrumentManagerInternal_RaiseIOInstrSetBoardNumberEvent(3);
			Gui.Ansi("old", v => Module1.SInstrumentManagerInternal_RaiseIOInstrAddInstrNameEvent((sbyte*)v));
			// Clearing removes "old", so only "scope" is listed when the dialog opens.
			Module1.SInstrumentManagerInternal_RaiseIOInstrClearDeviceListViewEvent();
			Gui.Ansi("scope", v => Module1.SInstrumentManagerInternal_RaiseIOInstrAddInstrNameEvent((sbyte*)v));
			Gui.Ansi("", v => Module1.SInstrumentManagerInternal_RaiseIOInstrSetInstrNameEvent((sbyte*)v));
			Module1.SInstrumentManagerInternal_RaiseIOInstrSetDeviceViewEvent(true);
			// Field 2 is the SICL address box, as the check that follows shows.
			Module1.SInstrumentManagerInternal_RaiseIOInstrEnableFieldControlEvent(2, false);
			Assert.False(dialog.SiclAddress.Enabled);

			// The instrument name was set empty; picking the first device in the dialog makes
			// "scope" the name read back below.
			Gui.InDialog(d => dialog.Devices.SelectedIndex = 0, true);
			Assert.True(Module1.SInstrumentManagerInternal_RaiseIOInstrPropEditDlgEvent());
			Assert.Equal("scope", new string(Module1.SInstrumentManagerInternal_RaiseIOInstrGetInstrNameEvent()));
			Assert.Equal(new[] { "scope" }, dialog.Devices.Items.Cast<string>().ToArray());
			Assert.Equal(4, Module1.SInstrumentManagerInternal_RaiseIOInstrGetBusTypeValueEvent());
			Assert.Equal(722, Module1.SInstrumentManagerInternal_RaiseIOInstrGetSiclAddressEvent());
			Assert.Equal("gw2", new string(Module1.SInstrumentManagerInternal_RaiseIOInstrGetGatewaySelectionEvent()));
			// Setting the gateway changes the value read back by GetGateway, separately from the
			// gateway selection read before it.
			Gui.Ansi("gw3", v => Module1.SInstrumentManagerInternal_RaiseIOInstrSetGatewayEvent((sbyte*)v));
			Assert.Equal("gw3", new string(Module1.SInstrumentManagerInternal_RaiseIOInstrGetGatewayEvent()));
			Assert.Equal("GPIB0::22::INSTR", new string(Module1.SInstrumentManagerInternal_RaiseIOInstrGetVisaAddressEvent()));
			Assert.Equal("myScope", new string(Module1.SInstrumentManagerInternal_RaiseIOInstrGetVisaAliasEvent()));
			Assert.Equal(5, Module1.SInstrumentManagerInternal_RaiseIOInstrGetNidaqDriverTypeEvent());
			Assert.Equal("AI", new string(Module1.SInstrumentManagerInternal_RaiseIOInstrGetNidaqDriverTypeStringEvent()));
			Assert.Equal("Dev1", new string(Module1.SInstrumentManagerInternal_RaiseIOInstrGetNidaqAddressEvent()));
			Assert.Equal("card", new string(Module1.SInstrumentManagerInternal_RaiseIOInstrGetNidaqDescEvent()));
			Assert.True(Module1.SInstrumentManagerInternal_RaiseIOInstrGetNidaqLiveModeEvent());
			Assert.Equal(3, Module1.SInstrumentManagerInternal_RaiseIOInstrGetBoardNumberEvent());

			Module1.SInstrumentManagerInternal_RaiseIOInstrPropDisableEvent();
			Gui.InDialog(d => { }, false);
			// After the disable event, cancelling the dialog returns false.
			Assert.False(Module1.SInstrumentManagerInternal_RaiseIOInstrPropEditDlgEvent());
		});
	}

	[Fact]
	public void QuestionsAreAskedAndTheSettingsSaved()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			InstrumentManager manager = Manager();
			// Checking the second field before OK makes both auto-config results read back true.
			Gui.InDialog(d => ((CheckBox)((FieldsDialog)d).Fields[1]).Checked = true, true);
			Assert.True(Module1.SInstrumentManagerInternal_RaiseShowAutoConfig(true, false));
			Assert.True(Module1.SInstrumentManagerInternal_RaiseGetAutoConfigCheckIDNResultEvent());
			Assert.True(Module1.SInstrumentManagerInternal_RaiseGetAutoConfigMultiDetectResultEvent());

			Gui.Ansi("gw1", v => Module1.SInstrumentManagerInternal_RaiseIOInstrAddGatewayEvent((sbyte*)v));
			// The gateway selection dialog lists the gateways added. Choosing one and pressing OK
			// copies it into the instrument dialog's gateway.
			Gui.InDialog(d => ((ListBox)((FieldsDialog)d).Fields[0]).SelectedIndex = 0, true);
			Assert.True(Module1.SInstrumentManagerInternal_RaiseShowGatewaySelectionDialogEvent());
			Assert.Equal("gw1", manager.InstrumentDialog.Gateway.SelectedItem);
			Gui.InDialog(d => { }, false);
			Assert.False(Module1.SInstrumentManagerInternal_RaiseShowGatewaySelectionDialogEvent());

			// The accept button of the YesNo box answers Yes.
			Gui.InDialog(d => { }, true);
			Gui.Ansi("Replace?", m => Gui.Ansi("I/O", t => Assert.Equal((int)DialogResult.Yes,
				Module1.SInstrumentManagerInternal_RaiseShowMessageBoxEvent((sbyte*)m, (sbyte*)t, (int)MessageBoxButtons.YesNo, (int)MessageBoxIcon.Question, 0))));

			void* gpib = Insert("GPIB0", 1, null, 0);
			Module1.SInstrumentManagerInternal_RaiseSelectItemEvent(gpib);
			// Editing the selected GPIB0 interface sets its gateway, which the saved settings file
			// must then contain with the interface name.
			Gui.InDialog(d => manager.InterfaceDialog.Gateway.Text = "gw9", true);
			Module1.SInstrumentManagerInternal_RaiseIOIntfEditDlgEvent();
			Module1.SDockableInstrumentManagerInternal_RaiseSaveIOSettingsEvent();
			string saved = File.ReadAllText(manager.IOSettingsFile);
			Assert.Contains("name=\"GPIB0\"", saved);
			Assert.Contains(">gw9</field>", saved);

			((ICommandBarManager)ServiceManager.Instance.GetService(typeof(SCommandBarManager))).RaiseCommand("IO.InstrumentManager");
			IWindowManager windows = (IWindowManager)ServiceManager.Instance.GetService(typeof(SWindowManager));
			Assert.True(windows.ToolWindowExists(ToolWindowId.InstrumentManagerWindow));
			// Opening the manager by command creates its tool window, and the destroy event
			// removes it.
			Module1.SDockableInstrumentManagerInternal_RaiseDestroyInstrumentManagerEvent(false);
			Assert.False(windows.ToolWindowExists(ToolWindowId.InstrumentManagerWindow));
		});
	}
}
