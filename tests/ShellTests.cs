/*
 * Drives the shell through AppController and through the Module1 entry points for the status bar,
 * the window manager and the callable-server window. The run tests queue work with Gui.Later that
 * reads state and then exits or closes the main window, because controller.Run returns only once
 * its message loop ends; their results are asserted after it returns. One test starts the assembly
 * as a separate mono process without DISPLAY and checks its exit code, standard error and crash
 * dump. The other tests start the application with Gui.Start and compare each entry point's effect
 * with the services got through Gui.Service.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.Vee.Ide;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Xunit;

public unsafe class ShellTests
{
	[Fact]
	public void RunOpensTheProgramAndEndsWhenTheWindowCloses()
	{
		// The file only needs to exist; the test never reads its content.
		string program = Path.Combine(Path.GetTempPath(), "shell-test.vee");
		File.WriteAllText(program, "program");
		Gui.Run(() =>
		{
			AppController controller = AppController.CreateController(Flavor.VeeRunOnly);
			string title = null, status = null;
			bool solutionOpen = false;
			// Runs inside the message loop that controller.Run starts, so the solution, title and
			// status are caught while the program is open. dotnetApplicationExit then ends the
			// loop and lets Run return.
			Gui.Later(() =>
			{
				Module1.dotnetApplicationDoEvents();
				solutionOpen = Gui.Service<IApplication>(typeof(SApplication)).Solution != null;
				title = controller.MainForm.Text;
				status = Gui.Service<IStatusBar>(typeof(SStatusBar)).CurrentStatusMessage;
				Module1.dotnetApplicationExit();
			});
			// With -batch the program opens in batch mode. After Run returns the solution is
			// closed again, while the file stays first in the recent-files menu.
			Assert.Equal(0, controller.Run(Flavor.VeeRunOnly, new[] { "-batch", program }));
			Assert.Equal("shell-test.vee", title);
			Assert.True(solutionOpen);
			Assert.Null(Gui.Service<IApplication>(typeof(SApplication)).Solution);
			Assert.Contains(program, status);
			Assert.True(Gui.Service<IApplication>(typeof(SApplication)).BatchMode);
			Assert.Equal(program, Gui.Service<MruFiles>(typeof(SMruFiles)).Menu.DropDownItems[0].Text);
		});
	}

	[Fact]
	public void AMissingProgramIsReportedAndTheRuntimeStillStarts()
	{
		// Without -batch the path is taken as a program to open. The missing file is reported on
		// standard error with 'Error 2' and the path, and Run still returns 0 once the window is
		// closed.
		string stderr = Gui.Stderr(() => Gui.Run(() =>
		{
			AppController controller = AppController.CreateController(Flavor.VeeRunOnly);
			Gui.Later(() => controller.MainForm.Close());
			Assert.Equal(0, controller.Run(Flavor.VeeRunOnly, new[] { "/no/such/program.vee" }));
			Assert.False(Gui.Service<IApplication>(typeof(SApplication)).BatchMode);
		}));
		Assert.Contains("Error 2", stderr);
		Assert.Contains("/no/such/program.vee", stderr);
	}

	[Fact]
	public void WithoutADisplayMainReportsTheFailureAndExitsWithMinusTwo()
	{
		string exe = typeof(AppController).Assembly.Location;
		ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" program.vee");
		start.UseShellExecute = false;
		start.RedirectStandardError = true;
		start.RedirectStandardOutput = true;
		// With DISPLAY removed, the child is expected to report a fatal error on standard error.
		start.EnvironmentVariables.Remove("DISPLAY");
		using (Process process = Process.Start(start))
		{
			// Standard error is read to its end before WaitForExit, so the child cannot stall on a
			// full error pipe.
			string stderr = process.StandardError.ReadToEnd();
			process.WaitForExit();
			// An exit code of -2 is seen here as 254, because a process exit status keeps only its
			// low eight bits.
			Assert.Equal(254, process.ExitCode);
			Assert.Contains("FATAL ERROR", stderr);
			Assert.Contains("Event log: ", stderr);
			// The dump is named after the child's process id in the temp folder and is deleted
			// once checked.
			string dump = Path.Combine(Path.GetTempPath(), "AgilentVee-" + process.Id + ".dmp");
			Assert.Contains("Process: ", File.ReadAllText(dump));
			File.Delete(dump);
		}
	}

	[Fact]
	public void StatusBarEntryPointsReachTheStatusBar()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			// The nonzero 7 reads back as 1.
			Module1.SStatusBar_set_ProgressBarVisible(7);
			Module1.SStatusBar_set_LocationPanelVisible(1);
			Module1.SStatusBar_set_SizePanelVisible(0);
			Assert.Equal(1, Module1.SStatusBar_get_ProgressBarVisible());
			Assert.Equal(1, Module1.SStatusBar_get_LocationPanelVisible());
			Assert.Equal(0, Module1.SStatusBar_get_SizePanelVisible());
			Module1.SStatusBar_UpdateProgress(40);
			Module1.SStatusBar_UpdateLocationPanel(3, 4);
			Module1.SStatusBar_UpdateSizePanel(30, 40);

			// The length returned is in bytes: 'Grüße' and 'Running' both give 7. A 5-byte buffer
			// holds 'Runn' and its terminator while the call still returns 7.
			Gui.Ansi("Grüße", p => Module1.SStatusBar_WriteStatus2((sbyte*)p, (int)StatusBarMessageImportance.High));
			Assert.Equal(7, Module1.SStatusBar_get_CurrentStatusMessage(null, 0));
			Gui.Ansi("Running", p => Module1.SStatusBar_WriteStatus2((sbyte*)p, (int)StatusBarMessageImportance.High));
			Assert.Equal(7, Module1.SStatusBar_get_CurrentStatusMessage(null, 0));
			sbyte* buffer = stackalloc sbyte[5];
			Assert.Equal(7, Module1.SStatusBar_get_CurrentStatusMessage(buffer, 5));
			Assert.Equal("Runn", new string(buffer));

			// With updates disabled, WriteStatus is expected to leave the last message in place.
			Module1.SStatusBar_set_StatusMessageUpdatesEnabled(0);
			Assert.Equal(0, Module1.SStatusBar_get_StatusMessageUpdatesEnabled());
			Gui.Ansi("Ignored", p => Module1.SStatusBar_WriteStatus((sbyte*)p));
			Assert.Equal(7, Module1.SStatusBar_get_CurrentStatusMessage(null, 0));
			Module1.SStatusBar_set_StatusMessageUpdatesEnabled(1);

			// 'Brief' is shown at once and gives 5. 'Later' is held back by 400 ms, so after 250
			// ms of pumping the status is empty, and after 400 ms more the five-byte 'Later' is
			// shown.
			Gui.Ansi("Brief", p => Module1.SStatusBar_WriteStatus3((sbyte*)p, 1, 100));
			Assert.Equal(5, Module1.SStatusBar_get_CurrentStatusMessage(null, 0));
			Gui.Ansi("Later", p => Module1.SStatusBar_WriteStatusAfterDelay((sbyte*)p, 1, 400));
			Gui.Pump(250);
			Assert.Equal(0, Module1.SStatusBar_get_CurrentStatusMessage(null, 0));
			Gui.Pump(400);
			Assert.Equal(5, Module1.SStatusBar_get_CurrentStatusMessage(null, 0));
		});
	}

	[Fact]
	public void WindowManagerEntryPointsOpenAndCloseToolWindows()
	{
		Gui.Run(() =>
		{
			AppController controller = Gui.Start();
			IWindowManager windowManager = Gui.Service<IWindowManager>(typeof(SWindowManager));
			int viewChanges = 0;
			windowManager.ClientViewChanged += delegate { viewChanges++; };
			// Raising the event once calls the handler added above exactly once.
			Module1.SWindowManager_RaiseClientViewChangedEvent();
			Assert.Equal(1, viewChanges);
			Gui.Ansi("Program 1", p => Module1.SWindowManager_UpdateWindowsTitleFromPP((sbyte*)p));
			Assert.Equal("Program 1", controller.MainForm.Text);
			Assert.Equal(controller.MainForm.Handle, new IntPtr(Module1.SWindowManager_ApplicationWindowHandle()));

			// Tool windows exist only after being activated, and the one activated last, Find
			// Results, is the active one. The output window is never made in this test.
			Assert.False(Module1.SWindowManager_ToolWindowExists_PropertyGrid());
			Module1.SWindowManager_ActivateToolWindow_PropertyGrid();
			Module1.SWindowManager_ActivateToolWindow_FindResults();
			Assert.True(Module1.SWindowManager_ToolWindowExists_PropertyGrid());
			Assert.True(Module1.SWindowManager_ToolWindowExists_FindResults());
			Assert.False(Module1.SWindowManager_ToolWindowExists_OutputWindow());
			Assert.True(windowManager.GetToolWindow(ToolWindowId.FindResultsWindow).Active);
			Assert.False(windowManager.GetToolWindow(ToolWindowId.PropertyGridWindow).Active);

			Module1.CloseAllToolWindows();
			Assert.False(Module1.SWindowManager_ToolWindowExists_PropertyGrid());
			Assert.False(Module1.SWindowManager_ToolWindowExists_FindResults());
			Assert.Empty(windowManager.ToolWindows);
		});
	}

	[Fact]
	public void TheCallableServerWindowKeepsOnlyItsToolbars()
	{
		Gui.Run(() =>
		{
			AppController controller = Gui.Start();
			ICommandBarManager commandBars = Gui.Service<ICommandBarManager>(typeof(SCommandBarManager));
			Module1.SWindowManager_ActivateToolWindow_FindResults();
			// Closes the Find Results window opened above and turns customizing off. Only the
			// Tools, Debug and Watch Window toolbars remain, all hidden, with Tools emptied and
			// every command disabled.
			Module1.SetupCallableServerWindow();

			Assert.False(Module1.SWindowManager_ToolWindowExists_FindResults());
			Assert.False(commandBars.CustomizeEnabled);
			Assert.Equal(new[] { "Tools", "Debug", "Watch Window" }, commandBars.Toolbars.Select(t => t.Name).ToArray());
			Assert.All(commandBars.Toolbars, t => Assert.False(t.Visible));
			Assert.Empty(commandBars.Toolbars.First().CommandLinks);
			Assert.All(commandBars.MainMenuBar.CommandLinks, l => Assert.False(l.Command.Enabled));
			Assert.All(commandBars.Toolbars.SelectMany(t => t.CommandLinks), l => Assert.False(l.Command.Enabled));

			// Debug mode enables the toolbar commands. Hiding the window hides the form and each
			// command link; showing it makes the toolbars, their strips and their links visible,
			// with a toolbar panel of nonzero height.
			Module1.RelayoutCallableServerWindowWithDebugMode(true);
			Assert.All(commandBars.Toolbars.SelectMany(t => t.CommandLinks), l => Assert.True(l.Command.Enabled));
			Module1.ShowCallableServerWindow(false);
			Assert.False(controller.MainForm.Visible);
			Assert.All(commandBars.Toolbars.SelectMany(t => t.CommandLinks), l => Assert.False(l.Visible));
			Module1.ShowCallableServerWindow(true);
			Assert.True(controller.MainForm.Visible);
			Assert.All(commandBars.Toolbars, t => Assert.True(t.Visible && ((CommandBarToolBar)t).Strip.Visible));
			Assert.True(controller.MainForm.ToolBarPanel.Height > 0);
			Assert.All(commandBars.Toolbars.SelectMany(t => t.CommandLinks), l => Assert.True(l.Visible));
			// Turns the toolbar commands off again after debug mode had enabled them.
			Module1.SetAllCommandsInToolbarsEnabledProperty(false);
			Assert.All(commandBars.Toolbars.SelectMany(t => t.CommandLinks), l => Assert.False(l.Command.Enabled));
			Gui.Ansi("Server", p => Module1.SetCallableServerMainFormTitle((sbyte*)p));
			Assert.Equal("Server", controller.MainForm.Text);
			controller.MainForm.Close();
		});
	}
}
