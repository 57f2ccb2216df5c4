/*
 * Raises the engine's notifications through their native entry points and checks which managed
 * object-model events reach subscribers, in what order and with what arguments. Each test runs on
 * the GUI thread after Gui.Start and gets its service from Gui.Service by service type. The
 * solution, code model, debugger, web server and selection tracker are covered in turn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Xunit;

public unsafe class ObjectModelTests
{
	[Fact]
	public void SolutionEventsAreHeardWhileTheSolutionIsOpen()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			IApplication app = Gui.Service<IApplication>(typeof(SApplication));
			List<string> heard = new List<string>();
			app.SolutionOpening += delegate { heard.Add("opening " + (app.Solution != null)); };
			app.SolutionOpened += delegate { heard.Add("opened"); };
			app.SolutionNameChanged += delegate { heard.Add("name"); };
			app.SolutionClosing += delegate { heard.Add("closing"); };
			app.SolutionClosed += delegate { heard.Add("closed"); };

			// Raised before any solution is open, this does not throw, and nothing is heard.
			Module1.SSolution_RaiseExecutionModeChangedEvent(1);
			// With no handler on SolutionPrintRequested, the raise returns null.
			Assert.True(Module1.SApplication_RaiseSolutionPrintRequestedEvent() == null);
			// The opening handler already sees a non-null Solution, so the solution exists before
			// SolutionOpening fires.
			Module1.SApplication_RaiseSolutionOpeningEvent();
			Module1.SApplication_RaiseSolutionOpenedEvent();
			Module1.SSolution_RaiseSolutionNameChangedEvent();
			ICodeProject project = (ICodeProject)app.Solution.ActiveProject;
			project.ExecutionModeChanged += (s, e) => heard.Add("mode " + e.ExecutionMode);
			// Mode 1 reaches the project's handler as Compatible.
			Module1.SSolution_RaiseExecutionModeChangedEvent(1);
			app.SolutionPrintRequested += (s, e) => e.Text = "listing";
			// The Text set by a handler comes back to the native caller as the return value.
			Assert.Equal("listing", new string(Module1.SApplication_RaiseSolutionPrintRequestedEvent()));
			// A mode with no matching value is rejected with ArgumentOutOfRangeException.
			Assert.Throws<ArgumentOutOfRangeException>(() => Module1.SSolution_RaiseExecutionModeChangedEvent(9));
			Module1.SApplication_RaiseSolutionClosingEvent();
			Module1.SApplication_RaiseSolutionClosedEvent();
			// After SolutionClosed the application holds no solution.
			Assert.Null(app.Solution);
			Assert.Equal(new[] { "opening True", "opened", "name", "mode Compatible", "closing", "closed" }, heard);
		});
	}

	[Fact]
	public void CodeModelEventsReachTheLibraryAndTheDevices()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			IApplication app = Gui.Service<IApplication>(typeof(SApplication));
			// A device notice sent before any solution is open is accepted without error.
			Module1.SCodeModel_NPortDeviceDescriptionChanged((void*)0x10);
			Module1.SApplication_RaiseSolutionOpeningEvent();
			List<string> heard = new List<string>();
			IUserFunctionLibrary library = ((ICodeProject)app.Solution.ActiveProject).CodeModel.LocalUserFunctionLibrary;
			library.LocalUserFunctionAdded += (s, e) => heard.Add("added " + e.UserFunction);
			library.LocalUserFunctionDeleted += (s, e) => heard.Add("deleted " + e.UserFunction);
			// A call with a null second pointer reaches the local library's events; with it set,
			// as for 6, nothing is heard on either add or delete.
			Module1.SCodeModel_LocalUserFunctionAddedToLibrary((void*)5, null);
			Module1.SCodeModel_LocalUserFunctionAddedToLibrary((void*)6, (void*)1);
			Module1.SCodeModel_LocalUserFunctionDeletedFromLibrary((void*)5, null);
			Module1.SCodeModel_LocalUserFunctionDeletedFromLibrary((void*)6, (void*)1);

			ICodeModelGetVeeObjectInternal objects = (ICodeModelGetVeeObjectInternal)app.Solution;
			// A zero pointer maps to no object.
			Assert.Null(objects.GetVeeObjectForIntPtr(IntPtr.Zero));
			// A null pointer, and a device that has no wrapper yet, are both passed over without
			// error.
			Module1.SCodeModel_NPortDeviceDescriptionChanged(null);
			Module1.SCodeModel_NPortDeviceHighlightRequest((void*)0x30);
			IVeeObject device = objects.GetVeeObjectForIntPtr((IntPtr)0x20);
			// The same native pointer returns the same wrapper each time, so handlers attached to
			// it stay attached for later notices.
			Assert.Same(device, objects.GetVeeObjectForIntPtr((IntPtr)0x20));
			device.DescriptionChanged += delegate { heard.Add("description"); };
			device.TitleChanged += delegate { heard.Add("title"); };
			device.HighlightRequested += delegate { heard.Add("highlight"); };
			Module1.SCodeModel_NPortDeviceDescriptionChanged((void*)0x20);
			Module1.SCodeModel_ContextTitleChanged((void*)0x20);
			Module1.SCodeModel_NPortDeviceHighlightRequest((void*)0x20);
			Assert.Equal(new[] { "added 5", "deleted 5", "description", "title", "highlight" }, heard);
		});
	}

	[Fact]
	public void TheDebuggerTellsTheRunStateAndChecksRoomForADump()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			IDebugger debugger = Gui.Service<IDebugger>(typeof(SDebugger));
			RunState? heard = null;
			debugger.RunStateChanged += (s, e) => heard = e.RunState;
			// Run state 1 is reported as Running, both in the event and afterwards through
			// RunState.
			Module1.SDebugger_RaiseRunStateChangedEvent(1);
			Assert.Equal(RunState.Running, heard);
			Assert.Equal(RunState.Running, debugger.RunState);

			// The disk-space check writes nothing to standard error here.
			Assert.Equal("", Gui.Stderr(Module1.SDebugger_CheckDiskSpaceForMinidump));
		});
	}

	[Fact]
	public void WebServerAndSelectionEventsAreHeard()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			IHttpServer server = Gui.Service<IHttpServer>(typeof(SHttpServer));
			List<string> heard = new List<string>();
			server.Started += delegate { heard.Add("started"); };
			server.Stopped += delegate { heard.Add("stopped"); };
			server.ErrorOccurred += delegate { heard.Add("error"); };
			server.ProcessingWebRequest += (s, e) => heard.Add(e.Timestamp + " " + e.ClientName + " " + e.ClientIp + " " + e.Url);
			server.ProcessingViewRequest += (s, e) => heard.Add("view " + e.Name);
			server.ProcessedViewRequest += delegate { heard.Add("viewed"); };
			Gui.Service<ITrackSelection>(typeof(STrackSelection)).SelectionChanged += (s, e) => heard.Add("selected " + e.SelectionType);

			Module1.SHttpServer_RaiseStartedEvent();
			// Each Gui.Ansi hands an ANSI copy of its text to its callback; the calls are nested
			// so that all four copies are alive during the single raise. They arrive as timestamp,
			// client name, client IP and URL, in that order.
			Gui.Ansi("12:00", t => Gui.Ansi("host", n => Gui.Ansi("127.0.0.1", i => Gui.Ansi("/Main", u =>
				Module1.SHttpServer_RaiseProcessingWebRequestEvent((sbyte*)t, (sbyte*)n, (sbyte*)i, (sbyte*)u)))));
			Gui.Ansi("Main", n => Module1.SHttpServer_RaiseProcessingViewRequestEvent((sbyte*)n));
			Module1.SHttpServer_RaiseProcessedViewRequestEvent();
			Module1.SHttpServer_RaiseErrorOccurredEvent();
			Module1.SHttpServer_RaiseStoppedEvent();
			// The selection change is reported with the type Device.
			Module1.STrackSelection_RaiseSelectionChangedEvent();
			Assert.Equal(new[] { "started", "12:00 host 127.0.0.1 /Main", "view Main", "viewed", "error", "stopped", "selected Device" }, heard);
		});
	}
}
