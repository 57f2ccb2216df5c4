/*
 * Exercises the tool-window entry points of Module1: output, find results, call stack, profiler,
 * recent-item menus and modal behaviour, each in its own test inside Gui.Run after Gui.Start.
 * Names and texts cross into the entry points as byte strings from Gui.Ansi, and device or window
 * values are passed as bare pointers. Each test then reads the matching service through
 * Gui.Service and checks its controls. Where a menu entry is clicked, it checks instead what
 * VeerunNativeMethods recorded.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Xunit;

public unsafe class ToolWindowTests
{
	/// <summary>
	/// Returns the texts of the menu's entries in menu order, for comparison with expected arrays.
	/// </summary>
	static string[] MenuTexts(MruMenu list)
	{
		return list.Menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
	}

	[Fact]
	public void OutputGoesToTheNamedPane()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			IOutputWindow output = Gui.Service<IOutputWindow>(typeof(SOutputWindow));
			// The first write makes the output window and activates the General pane.
			Gui.Ansi("General", name => Gui.Ansi("a", text => Module1.SOutputWindow_Write((sbyte*)name, (sbyte*)text)));
			Assert.True(Module1.SWindowManager_ToolWindowExists_OutputWindow());
			Assert.Equal("General", output.GetActivePane().Name);
			// Write adds no line break and WriteLine adds one, so General ends as 'ab' and a
			// newline. The later writes leave Debug as the active pane, including the write to the
			// name 'Nowhere'.
			Gui.Ansi("General", name => Gui.Ansi("b", text => Module1.SOutputWindow_WriteLine((sbyte*)name, (sbyte*)text)));
			Gui.Ansi("Debug", name => Gui.Ansi("c", text => Module1.SOutputWindow_WriteLine((sbyte*)name, (sbyte*)text)));
			Gui.Ansi("Nowhere", name => Gui.Ansi("d", text => Module1.SOutputWindow_WriteLine((sbyte*)name, (sbyte*)text)));
			Assert.True(Module1.SWindowManager_ToolWindowExists_OutputWindow());
			Assert.Equal("Debug", output.GetActivePane().Name);
			Assert.Equal("ab" + Environment.NewLine, ((OutputWindowPane)output.GetPane("General")).Text.Text);

			// Clearing by name empties only that pane, and an unknown name passes without an
			// exception. A null name with true clears every pane.
			Gui.Ansi("Debug", name => Module1.SOutputWindow_ClearPanesFromNameOrAllPanes((sbyte*)name, false));
			Assert.Equal("", ((OutputWindowPane)output.GetPane("Debug")).Text.Text);
			Assert.NotEqual("", ((OutputWindowPane)output.GetPane("General")).Text.Text);
			Gui.Ansi("Nowhere", name => Module1.SOutputWindow_ClearPanesFromNameOrAllPanes((sbyte*)name, false));
			Module1.SOutputWindow_ClearPanesFromNameOrAllPanes(null, true);
			Assert.Equal("", ((OutputWindowPane)output.GetPane("General")).Text.Text);
		});
	}

	[Fact]
	public void FindResultsAreCollectedThenDisplayed()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			FindResultsWindow find = Gui.Service<FindResultsWindow>(typeof(SFindResultsInternal));
			Assert.False(Module1.SWindowManager_ToolWindowExists_FindResults());
			// CreateFindResults makes the tool window. Setting the summary, name, scope and
			// advanced flag then updates the window's properties.
			Module1.CreateFindResults();
			Assert.True(Module1.SWindowManager_ToolWindowExists_FindResults());
			Gui.Ansi("2 found", p => Module1.SFindResultsInternal_SetSummary((sbyte*)p));
			Gui.Ansi("Formula", p => Module1.SFindResultsInternal_SetName((sbyte*)p));
			Gui.Ansi("Main", p => Module1.SFindResultsInternal_SetScope((sbyte*)p));
			Module1.SFindResultsInternal_SetIsAdvance(true);
			Assert.Equal("2 found", find.Summary);
			Assert.Equal("Main", find.Scope);
			Assert.True(find.IsAdvanced);

			// Entries are only collected until DisplayFindData, which lists each one as its text
			// followed by its two numbers. ClearFindData empties the list again.
			Gui.Ansi("Formula 1", p => Module1.SFindResultsInternal_SetFindData((sbyte*)p, 3, 4));
			Gui.Ansi("Formula 2", p => Module1.SFindResultsInternal_SetFindData((sbyte*)p, 5, 6));
			Assert.Empty(find.Results.Items);
			Module1.SFindResultsInternal_DisplayFindData();
			Assert.Equal(new[] { "Formula 2", "5", "6" }, find.Results.Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());
			Module1.SFindResultsInternal_ClearFindData();
			Assert.Empty(find.Results.Items);
			Module1.SFindResultsInternal_FindButtonState(false);
			Assert.False(find.FindButton.Enabled);
		});
	}

	[Fact]
	public void CallStackLinesKeepTheirDevices()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			CallStackWindow callStack = Gui.Service<CallStackWindow>(typeof(SCallStackWindow));
			// The second argument is a device pointer, which is kept on the list item as an
			// IntPtr.
			Gui.Ansi("Main", p => Module1.SCallStackWindow_RequestAddOneItem((sbyte*)p, (void*)11));
			Gui.Ansi("UserFunction1", p => Module1.SCallStackWindow_RequestAddOneItem((sbyte*)p, (void*)22));
			Module1.SCallStackWindow_ShowCallStackWindow();
			Assert.True(Gui.Service<IWindowManager>(typeof(SWindowManager)).GetToolWindow(ToolWindowId.CallStackWindow).Active);
			CallStackWindow.Item second = (CallStackWindow.Item)callStack.Items.Items[1];
			Assert.Equal("UserFunction1", second.Text);
			Assert.Equal((IntPtr)22, second.Device);
		});
	}

	[Fact]
	public void ProfilerRowsAreSetRemovedAndHighlighted()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			ProfilerWindow profiler = Gui.Service<ProfilerWindow>(typeof(SProfilerInternal));
			// The arguments are the text, row, column, image index and device. Row 0 gets 'UF1'
			// and '12' for device 7, row 1 gets 'UF2' and row 3 gets 'UF3', so the unset row 2
			// shows up below as an empty row.
			Gui.Ansi("UF1", p => Module1.SProfilerInternal_SetProfilerData((sbyte*)p, 0, 0, 2, (void*)7));
			Gui.Ansi("12", p => Module1.SProfilerInternal_SetProfilerData((sbyte*)p, 0, 1, 2, (void*)7));
			Gui.Ansi("UF3", p => Module1.SProfilerInternal_SetProfilerData((sbyte*)p, 3, 0, 3, (void*)9));
			Gui.Ansi("UF2", p => Module1.SProfilerInternal_SetProfilerData((sbyte*)p, 1, 0, 3, (void*)8));
			Module1.SProfilerInternal_UpdateProfilerState();
			Assert.True(Gui.Service<IWindowManager>(typeof(SWindowManager)).GetToolWindow(ToolWindowId.ProfilerWindow).Active);
			Assert.Equal("12", profiler.Table.Items[0].SubItems[1].Text);
			Assert.Equal(3, profiler.Table.Items[1].ImageIndex);

			// Selecting and then clearing row 1 leaves it as the last selected item, which
			// HighlightLastSelectedItem selects again.
			profiler.Table.Items[1].Selected = true;
			profiler.Table.Items[1].Selected = false;
			Module1.SProfilerInternal_HighlightLastSelectedItem();
			Assert.True(profiler.Table.Items[1].Selected);
			// Removing device 7 drops row 0, leaving 'UF2', the empty row and 'UF3'.
			Module1.SProfilerInternal_RemoveProfilerData(7);
			Assert.Equal(new[] { "UF2", "", "UF3" }, profiler.Table.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
			Module1.SProfilerInternal_EnableProfiler(false);
			Assert.False(profiler.Table.Enabled);
			// ProfilerClosed removes the profiler tool window.
			Module1.SProfilerInternal_ProfilerClosed();
			Assert.False(Gui.Service<IWindowManager>(typeof(SWindowManager)).ToolWindowExists(ToolWindowId.ProfilerWindow));
		});
	}

	[Fact]
	public void RecentItemsComeFirstOnceAndAreHandedOn()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			MruFiles files = Gui.Service<MruFiles>(typeof(SMruFiles));
			// Adding a.vee again moves it to the top without a second entry. b.vee was added with
			// a flag of 1 and shows ' (merged)'.
			Gui.Ansi("a.vee", p => Module1.SMruFiles_Add((sbyte*)p, 0));
			Gui.Ansi("b.vee", p => Module1.SMruFiles_Add((sbyte*)p, 1));
			Gui.Ansi("a.vee", p => Module1.SMruFiles_Add((sbyte*)p, 0));
			Assert.Equal(new[] { "a.vee", "b.vee (merged)" }, MenuTexts(files));

			MruControls builtIn = Gui.Service<MruControls>(typeof(SMruBuiltInDotNetControls));
			MruControls dotNet = Gui.Service<MruControls>(typeof(SMruDotNetControls));
			MruControls activeX = Gui.Service<MruControls>(typeof(SMruActiveXControls));
			Gui.Ansi("Chart", n => Gui.Ansi("sel", s => Module1.SMruBuiltInDotNetControls_Add((sbyte*)n, (sbyte*)s, (sbyte*)s, (sbyte*)s)));
			Gui.Ansi("Grid", n => Gui.Ansi("sel", s => Module1.SMruDotNetControls_Add((sbyte*)n, (sbyte*)s, (sbyte*)s, (sbyte*)s)));
			Gui.Ansi("Gauge", n => Gui.Ansi("sel", s => Module1.SMruActiveXControls_Add((sbyte*)n, (sbyte*)s, (sbyte*)s)));
			Assert.Equal(new[] { "Chart" }, MenuTexts(builtIn));
			// Clicking an ActiveX entry hands its name and its two selector strings to
			// VeerunNativeMethods.SelectedMruControl.
			activeX.Menu.DropDownItems[0].PerformClick();
			Assert.Equal(new[] { "Gauge", "sel", "sel" }, VeerunNativeMethods.SelectedMruControl);
			Module1.SMruDotNetControls_RemoveAll();
			Module1.SMruActiveXControls_RemoveAll();
			Assert.Empty(MenuTexts(dotNet));
			Assert.Empty(MenuTexts(activeX));

			MruWindows windows = Gui.Service<MruWindows>(typeof(SMruWindowsInternal));
			// Window entries are added with an index and a window pointer. Clicking the second
			// menu entry passes window 100 to VeerunNativeMethods.ActiveWindow, and a later add of
			// 300 gives three numbered entries.
			Module1.SMruWindowsInternal_Add(0, (void*)100);
			Module1.SMruWindowsInternal_Add(1, (void*)200);
			Module1.SMruWindowsInternal_Add(1, (void*)100);
			Assert.Equal(new[] { "Window 2" }, MenuTexts(windows).Skip(1).ToArray());
			windows.Menu.DropDownItems[1].PerformClick();
			Assert.Equal((IntPtr)100, VeerunNativeMethods.ActiveWindow);
			Module1.SMruWindowsInternal_Add(0, (void*)300);
			Assert.Equal(new[] { "Window 1", "Window 2", "Window 3" }, MenuTexts(windows));
			Module1.SMruWindowsInternal_RemoveAll();
			Assert.Empty(MenuTexts(windows));
		});
	}

	[Fact]
	public void ModalBehaviourIsHeard()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			bool? heard = null;
			Gui.Service<IModalBehavior>(typeof(SModalBehavior)).ModalBehaviorChanged += (s, e) => heard = e.IsModal;
			// Raising the event with true reaches the handler as IsModal true.
			Module1.IModalBehaviorInternal_RaiseModalBehavoirChangedEvent(true);
			Assert.True(heard);
		});
	}
}
