internal partial class Module1
{
	/// <summary>
	/// The importance int is cast straight to StatusBarMessageImportance with no range check, so
	/// native callers must use that enum's numbering. Each entry point in this class first asks the
	/// ServiceManager singleton for a service. It does nothing, or returns a fixed default, when
	/// that service is not registered, so native code may call in before or after the IDE's
	/// services exist.
	/// </summary>
	internal static unsafe void SStatusBar_WriteStatus3(sbyte* message, int importance, int millisecondsToDisplay)
	{
		// The lookup key is the S-type, and the result is cast with a direct cast to the
		// I-interface. A registered object that does not implement the interface therefore throws
		// InvalidCastException instead of turning into null.
		Agilent.Vee.ObjectModel.IStatusBar statusBar = (Agilent.Vee.ObjectModel.IStatusBar)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SStatusBar));
		if (object.ReferenceEquals(statusBar, null))
			return;
		// The message pointer is read as a zero-terminated byte string to build the managed text.
		// millisecondsToDisplay goes through unchanged, so its meaning, including zero or negative
		// values, is decided by the status bar service.
		statusBar.WriteStatus(new string(message), (Agilent.Vee.ObjectModel.StatusBarMessageImportance)(importance), millisecondsToDisplay);
	}
	/// <summary>
	/// Same lookup and conversion as SStatusBar_WriteStatus3. Here the third argument is a delay
	/// before the message appears, not a display time, and it goes to WriteStatusAfterDelay
	/// unchanged.
	/// </summary>
	internal static unsafe void SStatusBar_WriteStatusAfterDelay(sbyte* message, int importance, int millisecondsToDelay)
	{
		Agilent.Vee.ObjectModel.IStatusBar statusBar = (Agilent.Vee.ObjectModel.IStatusBar)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SStatusBar));
		if (object.ReferenceEquals(statusBar, null))
			return;
		statusBar.WriteStatusAfterDelay(new string(message), (Agilent.Vee.ObjectModel.StatusBarMessageImportance)(importance), millisecondsToDelay);
	}
	/// <summary>
	/// The pane is found by name. An unknown name returns null and the message is dropped without
	/// error, so native callers cannot tell whether the text was written.
	/// </summary>
	internal static unsafe void SOutputWindow_Write(sbyte* paneName, sbyte* message)
	{
		Agilent.Vee.ObjectModel.IOutputWindow outputWindow = (Agilent.Vee.ObjectModel.IOutputWindow)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SOutputWindow));
		if (object.ReferenceEquals(outputWindow, null))
			return;
		Agilent.Vee.ObjectModel.IOutputWindowPane pane = outputWindow.GetPane(new string(paneName));
		if (object.ReferenceEquals(pane, null))
			return;
		// The named pane is compared with the active pane by Equals. When it is not active, it is
		// shown by its own Name before writing, so the text lands in the pane the user can see.
		if (!(outputWindow.GetActivePane().Equals(pane)))
			outputWindow.ShowPane(pane.Name);
		pane.Write(new string(message));
	}
	/// <summary>
	/// Follows the same service, pane and activation steps as SOutputWindow_Write. The only
	/// difference is the final call, which is pane.WriteLine rather than pane.Write.
	/// </summary>
	internal static unsafe void SOutputWindow_WriteLine(sbyte* paneName, sbyte* message)
	{
		Agilent.Vee.ObjectModel.IOutputWindow outputWindow = (Agilent.Vee.ObjectModel.IOutputWindow)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SOutputWindow));
		if (object.ReferenceEquals(outputWindow, null))
			return;
		Agilent.Vee.ObjectModel.IOutputWindowPane pane = outputWindow.GetPane(new string(paneName));
		if (object.ReferenceEquals(pane, null))
			return;
		if (!(outputWindow.GetActivePane().Equals(pane)))
			outputWindow.ShowPane(pane.Name);
		pane.WriteLine(new string(message));
	}
	/// <summary>
	/// clearAll is marshalled as a single byte. When it is true, paneName is never read, so any
	/// pointer may be passed. When it is false, only the named pane is cleared, and an unknown name
	/// is silently ignored.
	/// </summary>
	internal static unsafe void SOutputWindow_ClearPanesFromNameOrAllPanes(sbyte* paneName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool clearAll)
	{
		Agilent.Vee.ObjectModel.IOutputWindow outputWindow = (Agilent.Vee.ObjectModel.IOutputWindow)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SOutputWindow));
		if (object.ReferenceEquals(outputWindow, null))
			return;
		if (clearAll)
			outputWindow.ClearAllPanes();
		else
		{
			Agilent.Vee.ObjectModel.IOutputWindowPane pane = outputWindow.GetPane(new string(paneName));
			if (!(object.ReferenceEquals(pane, null)))
				pane.Clear();
		}
	}
	/// <summary>
	/// The selection type is always SelectionType.Device. Native code can only signal that the
	/// selection changed, not what kind of selection it is.
	/// </summary>
	internal static void STrackSelection_RaiseSelectionChangedEvent()
	{
		Agilent.Vee.Ide.Services.ITrackSelectionInternal trackSelection = (Agilent.Vee.Ide.Services.ITrackSelectionInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.STrackSelection));
		if (object.ReferenceEquals(trackSelection, null))
			return;
		trackSelection.RaiseSelectionChangedEvent(Agilent.Vee.ObjectModel.SelectionType.Device);
	}
	/// <summary>
	/// Takes no arguments and only forwards the request. Rebuilding the property descriptors
	/// happens in the internal properties window service.
	/// </summary>
	internal static void SPropertiesWindowInternal_RaiseUpdatePropertyDescriptorsEvent()
	{
		Agilent.Vee.Ide.Services.IPropertiesWindowInternal PropWinInternal = (Agilent.Vee.Ide.Services.IPropertiesWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SPropertiesWindowInternal));
		if (object.ReferenceEquals(PropWinInternal, null))
			return;
		PropWinInternal.RaiseUpdatePropertyDescriptorsEvent();
	}
	/// <summary>
	/// The carrier pointer is never dereferenced here. It is wrapped in an IntPtr and handed on, so
	/// the receiving service alone decides what it points to and how long it stays valid.
	/// </summary>
	internal static unsafe void SPropertiesWindowInternal_RaiseUpdateCarrierRClickContextPropertyEvent(void* carrier)
	{
		Agilent.Vee.Ide.Services.IPropertiesWindowInternal PropWinInternal = (Agilent.Vee.Ide.Services.IPropertiesWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SPropertiesWindowInternal));
		if (object.ReferenceEquals(PropWinInternal, null))
			return;
		PropWinInternal.RaiseUpdateCarrierRClickContextProperty(new System.IntPtr(carrier));
	}
	/// <summary>
	/// Forwards the request to move focus to the default property. Nothing happens when the
	/// internal properties window service is absent.
	/// </summary>
	internal static void SPropertiesWindowInternal_SetFocusToDefaultProperty()
	{
		Agilent.Vee.Ide.Services.IPropertiesWindowInternal PropWinInternal = (Agilent.Vee.Ide.Services.IPropertiesWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SPropertiesWindowInternal));
		if (object.ReferenceEquals(PropWinInternal, null))
			return;
		PropWinInternal.RaiseSetFocusToDefaultPropertyEvent();
	}
	/// <summary>
	/// The native run state arrives as a short and is mapped by
	/// VeeConstants.ConvertShortToRunState. The mapping runs only after the debugger service is
	/// found, so an unknown short has no effect when no debugger is registered.
	/// </summary>
	internal static void SDebugger_RaiseRunStateChangedEvent(short newVeeRunState)
	{
		Agilent.Vee.Services.IDebuggerInternal debugger = (Agilent.Vee.Services.IDebuggerInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SDebugger));
		if (object.ReferenceEquals(debugger, null))
			return;
		Agilent.Vee.ObjectModel.RunState newRunState = Agilent.Vee.VeerunInterop.VeeConstants.ConvertShortToRunState(newVeeRunState);
		debugger.RaiseRunStateChangedEvent(newRunState);
	}
	/// <summary>
	/// Only forwards the call. The disk space check and any response to it happen inside the
	/// debugger service.
	/// </summary>
	internal static void SDebugger_CheckDiskSpaceForMinidump()
	{
		Agilent.Vee.Services.IDebuggerInternal debugger = (Agilent.Vee.Services.IDebuggerInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SDebugger));
		if (object.ReferenceEquals(debugger, null))
			return;
		debugger.CheckDiskSpaceForMinidump();
	}
	/// <summary>
	/// The opening, opened, closing and closed notifications each raise one event on the
	/// application service. Nothing here tracks which one came before, so their order is set
	/// entirely by the native caller.
	/// </summary>
	internal static void SApplication_RaiseSolutionOpeningEvent()
	{
		Agilent.Vee.Ide.Services.IIdeApplicationInternal applicationInternal = (Agilent.Vee.Ide.Services.IIdeApplicationInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SApplication));
		if (object.ReferenceEquals(applicationInternal, null))
			return;
		applicationInternal.RaiseSolutionOpeningEvent();
	}
	internal static void SApplication_RaiseSolutionOpenedEvent()
	{
		Agilent.Vee.Ide.Services.IIdeApplicationInternal applicationInternal = (Agilent.Vee.Ide.Services.IIdeApplicationInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SApplication));
		if (object.ReferenceEquals(applicationInternal, null))
			return;
		applicationInternal.RaiseSolutionOpenedEvent();
	}
	internal static void SApplication_RaiseSolutionClosingEvent()
	{
		Agilent.Vee.Ide.Services.IIdeApplicationInternal applicationInternal = (Agilent.Vee.Ide.Services.IIdeApplicationInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SApplication));
		if (object.ReferenceEquals(applicationInternal, null))
			return;
		applicationInternal.RaiseSolutionClosingEvent();
	}
	internal static void SApplication_RaiseSolutionClosedEvent()
	{
		Agilent.Vee.Ide.Services.IIdeApplicationInternal applicationInternal = (Agilent.Vee.Ide.Services.IIdeApplicationInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SApplication));
		if (object.ReferenceEquals(applicationInternal, null))
			return;
		applicationInternal.RaiseSolutionClosedEvent();
	}
	/// <summary>
	/// Returns a newly marshalled ANSI copy of the string that the print request handlers return,
	/// made by MarshalAndCopyStringToAnsi. Returns a null pointer when no application service is
	/// registered, so native callers must check for null before reading.
	/// </summary>
	internal static unsafe sbyte* SApplication_RaiseSolutionPrintRequestedEvent()
	{
		Agilent.Vee.Ide.Services.IIdeApplicationInternal applicationInternal = (Agilent.Vee.Ide.Services.IIdeApplicationInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SApplication));
		if (!(object.ReferenceEquals(applicationInternal, null)))
			return MarshalAndCopyStringToAnsi(applicationInternal.RaiseSolutionPrintRequestedEvent());
		else
			return null;
	}
	/// <summary>
	/// Walks from the application to its Solution and then to ActiveProject, stopping silently at
	/// the first null link. The execution mode event therefore reaches a project only when a
	/// solution is open and has an active project.
	/// </summary>
	internal static void SSolution_RaiseExecutionModeChangedEvent(short newCompatMode)
	{
		Agilent.Vee.Ide.Services.ICodeProjectInternal activeProject;
		Agilent.Vee.ObjectModel.IProject project;
		Agilent.Vee.ObjectModel.ISolution solution;
		Agilent.Vee.ObjectModel.IApplication app = (Agilent.Vee.ObjectModel.IApplication)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SApplication));
		if (object.ReferenceEquals(app, null))
			return;
		solution = app.Solution;
		if (object.ReferenceEquals(solution, null))
			return;
		project = solution.ActiveProject;
		if (object.ReferenceEquals(project, null))
			return;
		// The active project must implement ICodeProjectInternal, because the direct cast throws
		// otherwise.
		activeProject = (Agilent.Vee.Ide.Services.ICodeProjectInternal)project;
		if (object.ReferenceEquals(activeProject, null))
			return;
		// The native compatibility mode short is mapped by
		// VeeConstants.ConvertShortToExecutionMode only after the whole chain is found.
		Agilent.Vee.ObjectModel.ExecutionMode newMode = Agilent.Vee.VeerunInterop.VeeConstants.ConvertShortToExecutionMode(newCompatMode);
		activeProject.RaiseExecutionModeChangedEvent(newMode);
	}
	/// <summary>
	/// The name change is raised on the application service, not on the solution object, so it does
	/// not need an open solution to be reached first.
	/// </summary>
	internal static void SSolution_RaiseSolutionNameChangedEvent()
	{
		Agilent.Vee.Ide.Services.IIdeApplicationInternal applicationInternal = (Agilent.Vee.Ide.Services.IIdeApplicationInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SApplication));
		if (object.ReferenceEquals(applicationInternal, null))
			return;
		applicationInternal.RaiseSolutionNameChangedEvent();
	}
	/// <summary>
	/// The event is raised only when the project pointer is null. Any non-null project pointer
	/// makes the method return without raising anything, so only the active project's local library
	/// hears about the new user function.
	/// </summary>
	internal static unsafe void SCodeModel_LocalUserFunctionAddedToLibrary(void* newUF, void* project)
	{
		Agilent.Vee.ObjectModel.ICodeProject currentProject;
		Agilent.Vee.ObjectModel.ISolution solution;
		Agilent.Vee.ObjectModel.IApplication app = (Agilent.Vee.ObjectModel.IApplication)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SApplication));
		if (object.ReferenceEquals(app, null))
			return;
		solution = app.Solution;
		if (object.ReferenceEquals(solution, null) || project != null)
			return;
		currentProject = (Agilent.Vee.ObjectModel.ICodeProject)solution.ActiveProject;
		if (object.ReferenceEquals(currentProject, null))
			return;
		// The active project's CodeModel supplies the local user function library. The direct cast
		// requires that library to implement IUserFunctionLibraryInternal.
		Agilent.Vee.Services.IUserFunctionLibraryInternal UFLibInternal = (Agilent.Vee.Services.IUserFunctionLibraryInternal)currentProject.CodeModel.LocalUserFunctionLibrary;
		// newUF is wrapped as an IntPtr and not dereferenced here. Listeners receive the raw
		// native address.
		UFLibInternal.RaiseLocalUserFunctionAddedEvent(new System.IntPtr(newUF));
	}
	/// <summary>
	/// Mirrors SCodeModel_LocalUserFunctionAddedToLibrary. It has the same rule that only a null
	/// project pointer gets through, and it also returns when the local library is null.
	/// </summary>
	internal static unsafe void SCodeModel_LocalUserFunctionDeletedFromLibrary(void* deletingUF, void* project)
	{
		Agilent.Vee.Services.IUserFunctionLibraryInternal UFLibInternal;
		Agilent.Vee.ObjectModel.ICodeProject currentProject;
		Agilent.Vee.ObjectModel.ISolution solution;
		Agilent.Vee.ObjectModel.IApplication app = (Agilent.Vee.ObjectModel.IApplication)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SApplication));
		if (object.ReferenceEquals(app, null))
			return;
		solution = app.Solution;
		if (object.ReferenceEquals(solution, null) || project != null)
			return;
		currentProject = (Agilent.Vee.ObjectModel.ICodeProject)solution.ActiveProject;
		if (object.ReferenceEquals(currentProject, null))
			return;
		UFLibInternal = (Agilent.Vee.Services.IUserFunctionLibraryInternal)currentProject.CodeModel.LocalUserFunctionLibrary;
		if (object.ReferenceEquals(UFLibInternal, null))
			return;
		UFLibInternal.RaiseLocalUserFunctionDeletedEvent(new System.IntPtr(deletingUF));
	}
	/// <summary>
	/// Maps a native pointer to its managed object through the solution's GetVeeObjectForIntPtr. A
	/// pointer with no managed counterpart returns null and ends the call quietly. The solution
	/// must implement both ISolutionInternal and ICodeModelGetVeeObjectInternal for the casts to
	/// succeed.
	/// </summary>
	internal static unsafe void SCodeModel_NPortDeviceDescriptionChanged(void* anNPortDevice)
	{
		Agilent.Vee.Services.IVeeObjectInternal vo;
		Agilent.Vee.ObjectModel.IVeeObject v;
		Agilent.Vee.Ide.Services.ISolutionInternal solutioninternal;
		Agilent.Vee.ObjectModel.ISolution solution;
		Agilent.Vee.ObjectModel.IApplication app = (Agilent.Vee.ObjectModel.IApplication)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SApplication));
		if (object.ReferenceEquals(app, null))
			return;
		solution = app.Solution;
		if (object.ReferenceEquals(solution, null))
			return;
		solutioninternal = (Agilent.Vee.Ide.Services.ISolutionInternal)solution;
		if (object.ReferenceEquals(solutioninternal, null))
			return;
		// The search key is the raw address. Lookup only succeeds if the same address was
		// registered for the object earlier.
		System.IntPtr searchPtr = new System.IntPtr(anNPortDevice);
		v = ((Agilent.Vee.Services.ICodeModelGetVeeObjectInternal)solutioninternal).GetVeeObjectForIntPtr(searchPtr);
		if (object.ReferenceEquals(v, null))
			return;
		vo = (Agilent.Vee.Services.IVeeObjectInternal)v;
		if (object.ReferenceEquals(vo, null))
			return;
		// The found object must implement IVeeObjectInternal. It is told that its description
		// changed, and any refresh is left to that object.
		vo.DescriptionChanged();
	}
	/// <summary>
	/// Uses the same pointer-to-object lookup as SCodeModel_NPortDeviceDescriptionChanged, applied
	/// to a context pointer. It ends by calling OnTitleChanged on the found object.
	/// </summary>
	internal static unsafe void SCodeModel_ContextTitleChanged(void* aContext)
	{
		Agilent.Vee.Services.IVeeObjectInternal vo;
		Agilent.Vee.ObjectModel.IVeeObject v;
		Agilent.Vee.Ide.Services.ISolutionInternal solutioninternal;
		Agilent.Vee.ObjectModel.ISolution solution;
		Agilent.Vee.ObjectModel.IApplication app = (Agilent.Vee.ObjectModel.IApplication)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SApplication));
		if (object.ReferenceEquals(app, null))
			return;
		solution = app.Solution;
		if (object.ReferenceEquals(solution, null))
			return;
		solutioninternal = (Agilent.Vee.Ide.Services.ISolutionInternal)solution;
		if (object.ReferenceEquals(solutioninternal, null))
			return;
		System.IntPtr searchPtr = new System.IntPtr(aContext);
		v = ((Agilent.Vee.Services.ICodeModelGetVeeObjectInternal)solutioninternal).GetVeeObjectForIntPtr(searchPtr);
		if (object.ReferenceEquals(v, null))
			return;
		vo = (Agilent.Vee.Services.IVeeObjectInternal)v;
		if (object.ReferenceEquals(vo, null))
			return;
		vo.OnTitleChanged();
	}
	/// <summary>
	/// Uses the same pointer-to-object lookup again. It ends with NPortDeviceHightlight, the member
	/// name as the interface spells it.
	/// </summary>
	internal static unsafe void SCodeModel_NPortDeviceHighlightRequest(void* nport)
	{
		Agilent.Vee.Services.IVeeObjectInternal vo;
		Agilent.Vee.ObjectModel.IVeeObject v;
		Agilent.Vee.Ide.Services.ISolutionInternal solutioninternal;
		Agilent.Vee.ObjectModel.ISolution solution;
		Agilent.Vee.ObjectModel.IApplication app = (Agilent.Vee.ObjectModel.IApplication)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SApplication));
		if (object.ReferenceEquals(app, null))
			return;
		solution = app.Solution;
		if (object.ReferenceEquals(solution, null))
			return;
		solutioninternal = (Agilent.Vee.Ide.Services.ISolutionInternal)solution;
		if (object.ReferenceEquals(solutioninternal, null))
			return;
		System.IntPtr searchPtr = new System.IntPtr(nport);
		v = ((Agilent.Vee.Services.ICodeModelGetVeeObjectInternal)solutioninternal).GetVeeObjectForIntPtr(searchPtr);
		if (object.ReferenceEquals(v, null))
			return;
		vo = (Agilent.Vee.Services.IVeeObjectInternal)v;
		if (object.ReferenceEquals(vo, null))
			return;
		vo.NPortDeviceHightlight();
	}
	/// <summary>
	/// The HTTP server's started, stopped and error notifications carry no data. Native code only
	/// signals that the state changed.
	/// </summary>
	internal static void SHttpServer_RaiseStartedEvent()
	{
		Agilent.Vee.Services.IHttpServerInternal httpServerInternal = (Agilent.Vee.Services.IHttpServerInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SHttpServer));
		if (object.ReferenceEquals(httpServerInternal, null))
			return;
		httpServerInternal.RaiseStartedEvent();
	}
	internal static void SHttpServer_RaiseStoppedEvent()
	{
		Agilent.Vee.Services.IHttpServerInternal httpServerInternal = (Agilent.Vee.Services.IHttpServerInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SHttpServer));
		if (object.ReferenceEquals(httpServerInternal, null))
			return;
		httpServerInternal.RaiseStoppedEvent();
	}
	internal static void SHttpServer_RaiseErrorOccurredEvent()
	{
		Agilent.Vee.Services.IHttpServerInternal httpServerInternal = (Agilent.Vee.Services.IHttpServerInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SHttpServer));
		if (object.ReferenceEquals(httpServerInternal, null))
			return;
		httpServerInternal.RaiseErrorOccurredEvent();
	}
	/// <summary>
	/// All four native strings are converted before the event args are built, so every pointer must
	/// be readable even when a field is empty. The timestamp is passed on as text and is not
	/// parsed.
	/// </summary>
	internal static unsafe void SHttpServer_RaiseProcessingWebRequestEvent(sbyte* timestamp, sbyte* clientName, sbyte* clientIp, sbyte* url)
	{
		Agilent.Vee.Services.IHttpServerInternal httpServerInternal = (Agilent.Vee.Services.IHttpServerInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SHttpServer));
		if (object.ReferenceEquals(httpServerInternal, null))
			return;
		var e = new Agilent.Vee.ObjectModel.HttpProcessingWebRequestEventArgs(new string(timestamp), new string(clientName), new string(clientIp), new string(url));
		httpServerInternal.RaiseProcessingWebRequestEvent(e);
	}
	/// <summary>
	/// Only the view name crosses the boundary, wrapped in HttpProcessingViewRequestEventArgs.
	/// </summary>
	internal static unsafe void SHttpServer_RaiseProcessingViewRequestEvent(sbyte* name)
	{
		Agilent.Vee.Services.IHttpServerInternal httpServerInternal = (Agilent.Vee.Services.IHttpServerInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SHttpServer));
		if (object.ReferenceEquals(httpServerInternal, null))
			return;
		var e = new Agilent.Vee.ObjectModel.HttpProcessingViewRequestEventArgs(new string(name));
		httpServerInternal.RaiseProcessingViewRequestEvent(e);
	}
	/// <summary>
	/// Takes no arguments, unlike the processing view request. Listeners get no view name with this
	/// event.
	/// </summary>
	internal static void SHttpServer_RaiseProcessedViewRequestEvent()
	{
		Agilent.Vee.Services.IHttpServerInternal httpServerInternal = (Agilent.Vee.Services.IHttpServerInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SHttpServer));
		if (object.ReferenceEquals(httpServerInternal, null))
			return;
		httpServerInternal.RaiseProcessedViewRequestEvent();
	}
	/// <summary>
	/// Only forwards the request to refresh the mini map. Nothing happens when the internal mini
	/// map service is absent.
	/// </summary>
	internal static void SDockableMiniMapInternal_RaiseUpdateMiniMapEvent()
	{
		Agilent.Vee.Ide.Services.IDockableMiniMapInternal MiniMapInternal = (Agilent.Vee.Ide.Services.IDockableMiniMapInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SDockableMiniMapInternal));
		if (object.ReferenceEquals(MiniMapInternal, null))
			return;
		MiniMapInternal.RaiseUpdateMiniMapEvent();
	}
	/// <summary>
	/// Returns 1 or 0 as an int rather than a bool. A missing service reports 0, the same answer as
	/// a setting that does not exist.
	/// </summary>
	internal static unsafe int SUserSettings_SettingExists(sbyte* name)
	{
		bool IsPresent = false;
		Agilent.Vee.ObjectModel.IUserSettings userSettings = (Agilent.Vee.ObjectModel.IUserSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SUserSettings));
		if (!(object.ReferenceEquals(userSettings, null)))
			IsPresent = userSettings.SettingExists(new string(name));
		return (IsPresent ? 1 : 0);
	}
	internal static unsafe void SUserSettings_WriteBool(sbyte* name, int value)
	{
		// Convert.ToBoolean(int) treats any nonzero value as true. For example, 2 stores true and
		// 0 stores false.
		bool val = System.Convert.ToBoolean(value);
		Agilent.Vee.ObjectModel.IUserSettings userSettings = (Agilent.Vee.ObjectModel.IUserSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SUserSettings));
		if (object.ReferenceEquals(userSettings, null))
			return;
		userSettings.Write<bool>(new string(name), val);
	}
	/// <summary>
	/// SettingExists is checked before reading. A missing setting, a stored false and a missing
	/// service all return 0, and only a separate SettingExists call tells them apart.
	/// </summary>
	internal static unsafe int SUserSettings_ReadBool(sbyte* name)
	{
		string settingPath;
		bool ValueRead = false;
		Agilent.Vee.ObjectModel.IUserSettings userSettings = (Agilent.Vee.ObjectModel.IUserSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SUserSettings));
		if (!(object.ReferenceEquals(userSettings, null)))
		{
			settingPath = new string(name);
			if (userSettings.SettingExists(settingPath))
				ValueRead = userSettings.Read<bool>(settingPath);
		}
		return (ValueRead ? 1 : 0);
	}
	internal static unsafe void SUserSettings_WriteInt(sbyte* name, int value)
	{
		Agilent.Vee.ObjectModel.IUserSettings userSettings = (Agilent.Vee.ObjectModel.IUserSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SUserSettings));
		if (object.ReferenceEquals(userSettings, null))
			return;
		// The int is stored exactly as given, with no conversion.
		userSettings.Write<int>(new string(name), value);
	}
	/// <summary>
	/// The value -1 comes from this method only when the service is absent. Otherwise the result is
	/// whatever Read&lt;int&gt; returns for the name, because no SettingExists check is made here.
	/// A stored -1 therefore looks the same as a missing service.
	/// </summary>
	internal static unsafe int SUserSettings_ReadInt(sbyte* name)
	{
		int ValueRead = -1;
		Agilent.Vee.ObjectModel.IUserSettings userSettings = (Agilent.Vee.ObjectModel.IUserSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SUserSettings));
		if (!(object.ReferenceEquals(userSettings, null)))
			ValueRead = userSettings.Read<int>(new string(name));
		return (ValueRead);
	}
	internal static unsafe void SUserSettings_WriteString(sbyte* name, sbyte* value)
	{
		Agilent.Vee.ObjectModel.IUserSettings userSettings = (Agilent.Vee.ObjectModel.IUserSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SUserSettings));
		if (object.ReferenceEquals(userSettings, null))
			return;
		// Both the name and the value are read as zero-terminated byte strings before writing.
		userSettings.Write<string>(new string(name), new string(value));
	}
	/// <summary>
	/// The return value is the byte length of the value's native string, not the number of bytes
	/// copied. A null buffer turns the call into a length query, so a caller can ask once with null
	/// and then call again with a buffer one byte longer. For example, a value of "abc" returns
	/// 3 whatever bufferLength is.
	/// </summary>
	internal static unsafe int SUserSettings_ReadString(sbyte* name, sbyte* buffer, int bufferLength)
	{
		string theValue;
		Agilent.Vee.ObjectModel.IUserSettings userSettings;
		// Stays 0 when the service is absent, which is the same value returned for a stored empty
		// string.
		int dataLen = 0;
		userSettings = (Agilent.Vee.ObjectModel.IUserSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SUserSettings));
		if (!(object.ReferenceEquals(userSettings, null)))
		{
			theValue = userSettings.Read<string>(new string(name));
			// The length is measured from the managed value before any copy, so the result does
			// not depend on whether or how much was copied.
			dataLen = ansiByteCount(theValue);
			if (buffer != null)
				MarshalAndCopyStringToAnsiBuffer(theValue, buffer, bufferLength);
		}
		return (dataLen);
	}
	/// <summary>
	/// Uses the same length-then-copy pattern as SUserSettings_ReadString. Pass a null pathName to
	/// learn the length, then call again with a buffer. The service is cast to
	/// IUserSettingsInternal, which the registered SUserSettings object must implement.
	/// </summary>
	internal static unsafe int SUserSettings_VeeUserFolderPath(sbyte* pathName, int bufferLength)
	{
		string theValue;
		Agilent.Vee.Ide.Services.IUserSettingsInternal userSettings;
		int dataLen = 0;
		userSettings = (Agilent.Vee.Ide.Services.IUserSettingsInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SUserSettings));
		if (!(object.ReferenceEquals(userSettings, null)))
		{
			theValue = userSettings.VeeUserFolderPath();
			// A null folder path leaves the returned length at 0, the same result as a missing
			// service.
			if (theValue != null)
				dataLen = ansiByteCount(theValue);
			if (pathName != null)
				MarshalAndCopyStringToAnsiBuffer(theValue, pathName, bufferLength);
		}
		return (dataLen);
	}
	/// <summary>
	/// The bool is returned as one byte, so the native declaration must use a one-byte boolean. The
	/// result is false when the color coding service is absent.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool SColorCodingSettings_IsCCTreeViewInitialized()
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (!(object.ReferenceEquals(ccSettings, null)))
			return ccSettings.IsCCTreeViewInitialized();
		else
			return false;
	}
	/// <summary>
	/// Follows the same length-then-copy pattern as the user folder path. The return counts the
	/// native bytes of the current version's home directory, and is 0 when none is available.
	/// </summary>
	internal static unsafe int SUserSettings_GetCurrentHomeDir(sbyte* homeDirpath, int bufferLength)
	{
		string theHomeDir;
		Agilent.Vee.Ide.Services.IUserSettingsInternal userSettingsInternal;
		int dataLen = 0;
		userSettingsInternal = (Agilent.Vee.Ide.Services.IUserSettingsInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SUserSettings));
		if (!(object.ReferenceEquals(userSettingsInternal, null)))
		{
			theHomeDir = userSettingsInternal.GetCurrentVersionHomeDir();
			if (theHomeDir != null)
				dataLen = ansiByteCount(theHomeDir);
			if (homeDirpath != null)
				MarshalAndCopyStringToAnsiBuffer(theHomeDir, homeDirpath, bufferLength);
		}
		return (dataLen);
	}
	/// <summary>
	/// The result is false when the service is absent, so native code cannot tell a missing service
	/// from a launch that is not the first.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool SUserSettings_IsFirstTimeLaunching()
	{
		Agilent.Vee.Ide.Services.IUserSettingsInternal userSettingsInternal = (Agilent.Vee.Ide.Services.IUserSettingsInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SUserSettings));
		if (!(object.ReferenceEquals(userSettingsInternal, null)))
			return userSettingsInternal.IsFirstTimeLaunching;
		else
			return false;
	}
	/// <summary>
	/// Passes through the result of Change unchanged. A missing service gives false, marshalled as
	/// one byte.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool SColorCodingSettings_Change()
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (!(object.ReferenceEquals(ccSettings, null)))
			return ccSettings.Change();
		else
			return false;
	}
	/// <summary>
	/// Returns 0 when the service is absent. Native code then sees no changed entries to read with
	/// the index getters below.
	/// </summary>
	internal static int SColorCodingSettings_GetChangedCount()
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (!(object.ReferenceEquals(ccSettings, null)))
			return ccSettings.GetChangedCount();
		else
			return 0;
	}
	/// <summary>
	/// bInit is marshalled as a single byte and handed straight to SetInitialized.
	/// </summary>
	internal static void SColorCodingSettings_SetInitialized([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bInit)
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (object.ReferenceEquals(ccSettings, null))
			return;
		ccSettings.SetInitialized(bInit);
	}
	/// <summary>
	/// Three names and a color index with r, g and b components are passed through without range
	/// checks. Validation, if any, happens in the color coding service.
	/// </summary>
	internal static unsafe void SColorCodingSettings_AddNode(sbyte* name, sbyte* parentName, sbyte* colorName, int cIndex, int r, int g, int b)
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (object.ReferenceEquals(ccSettings, null))
			return;
		ccSettings.AddNode(new string(name), new string(parentName), new string(colorName), cIndex, r, g, b);
	}
	/// <summary>
	/// The name, index and color components go unchanged to SetSelectedColor.
	/// </summary>
	internal static unsafe void SColorCodingSettings_SetSelectedColor(sbyte* name, int index, int r, int g, int b)
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (object.ReferenceEquals(ccSettings, null))
			return;
		ccSettings.SetSelectedColor(new string(name), index, r, g, b);
	}
	/// <summary>
	/// Like SColorCodingSettings_SetSelectedColor, but it also carries a color name for the device.
	/// </summary>
	internal static unsafe void SColorCodingSettings_SetDeviceColor(sbyte* name, sbyte* colorName, int index, int r, int g, int b)
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (object.ReferenceEquals(ccSettings, null))
			return;
		ccSettings.SetDeviceColor(new string(name), new string(colorName), index, r, g, b);
	}
	/// <summary>
	/// Forwards Clear to the color coding service. Nothing happens when the service is absent.
	/// </summary>
	internal static void SColorCodingSettings_Clear()
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (object.ReferenceEquals(ccSettings, null))
			return;
		ccSettings.Clear();
	}
	/// <summary>
	/// ndx is not checked here, and its valid range is set by the color coding service. Returns -1
	/// when that service is absent.
	/// </summary>
	internal static int GetChangedDeviceColorIndexAt(int ndx)
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (!(object.ReferenceEquals(ccSettings, null)))
			return ccSettings.GetChangedDeviceColorIndexAt(ndx);
		else
			return -1;
	}
	/// <summary>
	/// Returns a native ANSI copy of the changed device name made by MarshalAndCopyStringToAnsi, or
	/// a null pointer when the service is absent. Callers must check for null first.
	/// </summary>
	internal static unsafe sbyte* GetChangedDeviceNameAt(int ndx)
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (!(object.ReferenceEquals(ccSettings, null)))
			return MarshalAndCopyStringToAnsi(ccSettings.GetChangedDeviceNameAt(ndx));
		else
			return null;
	}
	/// <summary>
	/// Reset, Export and Import take no arguments across the boundary. Everything they work on is
	/// held or chosen inside the color coding service.
	/// </summary>
	internal static void SColorCodingSettings_Reset()
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (object.ReferenceEquals(ccSettings, null))
			return;
		ccSettings.Reset();
	}
	internal static void SColorCodingSettings_Export()
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (object.ReferenceEquals(ccSettings, null))
			return;
		ccSettings.Export();
	}
	internal static void SColorCodingSettings_Import()
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (object.ReferenceEquals(ccSettings, null))
			return;
		ccSettings.Import();
	}
	/// <summary>
	/// Both strings are converted from native zero-terminated bytes and passed to WriteColorCoding
	/// as a name and value pair.
	/// </summary>
	internal static unsafe void SColorCodingSettings_WriteColorCoding(sbyte* name, sbyte* value)
	{
		Agilent.Vee.ObjectModel.IColorCodingSettings ccSettings = (Agilent.Vee.ObjectModel.IColorCodingSettings)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SColorCodingSettings));
		if (object.ReferenceEquals(ccSettings, null))
			return;
		ccSettings.WriteColorCoding(new string(name), new string(value));
	}
}
