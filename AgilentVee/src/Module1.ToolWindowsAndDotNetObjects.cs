/*
 * Entry points that native VEE code calls into managed code, which turn native arguments (sbyte*
 * strings, void* handles, one-byte bools) into managed values. Most methods look up a service
 * object through ServiceManager.Instance.GetService, cast it to its interface and forward the
 * call. When the service is missing they return a default of null, false or 0. The .NET object
 * helpers instead fetch the Vee2Net object from the global Vee2NetWrapper, and several of them
 * turn exceptions into a default result. Managed strings go back to native code through
 * MarshalAndCopyStringToAnsi, which allocates with malloc or calloc, so the native side takes
 * ownership of each returned buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Windows.Forms;
using Agilent.Vee.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Vee2NetInterop;
using Agilent.Vee.UIControls;
using static Veemix85.VeeDefs.vee;

#pragma warning disable 108

internal unsafe partial class Module1
{


    /// <summary>
    /// Returns the string from the instrument manager's Nidaq address event as a newly allocated
    /// ANSI buffer, or null when no instrument manager service is registered.
    /// </summary>
    internal static sbyte* SInstrumentManagerInternal_RaiseIOInstrGetNidaqAddressEvent()
    {
    

            // The service is looked up by the key type SInstrumentManagerInternal and cast
            // directly to IInstrumentManagerInternal, so a registered object that lacks that
            // interface throws InvalidCastException here rather than giving null.
            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                // A null result from the event comes back as a null pointer, and an empty result
                // comes back as a one-byte buffer holding only a terminator.
                return Module1.MarshalAndCopyStringToAnsi(instrumentManagerInternal.RaiseIOInstrGetNidaqAddressEvent());
            }
        


            // The native caller receives the same null here as it does for a null event result, so
            // it cannot tell the two cases apart.
            return null;
    }
    /// <summary>
    /// Passes a native string to the instrument manager's Nidaq description event.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInstrSetNidaqDescEvent(sbyte* value)
    {
    
            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                // new string copies the bytes up to the first zero into a managed string, so the
                // native caller keeps ownership of value and may free it once this call returns.
                instrumentManagerInternal.RaiseIOInstrSetNidaqDescEvent(new string(value));
            }
        
    }
    /// <summary>
    /// Same lookup-and-copy pattern as the Nidaq address getter; the caller must free a non-null
    /// result.
    /// </summary>
    internal static sbyte* SInstrumentManagerInternal_RaiseIOInstrGetNidaqDescEvent()
    {
    

            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                return Module1.MarshalAndCopyStringToAnsi(instrumentManagerInternal.RaiseIOInstrGetNidaqDescEvent());
            }
        


            return null;
    }
    /// <summary>
    /// MarshalAs U1 makes the bool a single byte, which matches a C++ bool rather than a four-byte
    /// Win32 BOOL.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInstrSetNidaqLiveModeEvent([MarshalAs(UnmanagedType.U1)] bool value)
    {
    
            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                instrumentManagerInternal.RaiseIOInstrSetNidaqLiveModeEvent(value);
            }
        
    }
    /// <summary>
    /// Forwards the device view flag unchanged; nothing happens when the service is absent.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInstrSetDeviceViewEvent([MarshalAs(UnmanagedType.U1)] bool value)
    {
    
            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                instrumentManagerInternal.RaiseIOInstrSetDeviceViewEvent(value);
            }
        
    }
    /// <summary>
    /// The bool result is also marshaled as one byte; it is false both when the event returns false
    /// and when no service exists.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SInstrumentManagerInternal_RaiseIOInstrGetNidaqLiveModeEvent()
    {
    

            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                return instrumentManagerInternal.RaiseIOInstrGetNidaqLiveModeEvent();
            }
        


            return false;
    }
    /// <summary>
    /// Shows a message box through the instrument manager's event and returns the int result from
    /// its handler. The button, icon and default-button codes pass through as raw ints, and their
    /// meaning belongs to that handler.
    /// </summary>
    internal static int SInstrumentManagerInternal_RaiseShowMessageBoxEvent(sbyte* msg, sbyte* title, int messageButtons, int icon, int defaultButton)
    {
    

            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                return instrumentManagerInternal.RaiseShowMessageBoxEvent(new string(msg), new string(title), messageButtons, icon, defaultButton);
            }
        


            // 0 means the service is absent; a native caller that compares against button codes
            // should treat 0 as no answer.
            return 0;
    }
    /// <summary>
    /// controlEnum is forwarded as a plain int with no range check, so any mapping to a control
    /// happens in the handler.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInstrEnableFieldControlEvent(int controlEnum, [MarshalAs(UnmanagedType.U1)] bool enable)
    {
    
            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                instrumentManagerInternal.RaiseIOInstrEnableFieldControlEvent(controlEnum, enable);
            }
        
    }
    /// <summary>
    /// Returns the handler's result for the gateway selection dialog, or false when there is no
    /// service.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SInstrumentManagerInternal_RaiseShowGatewaySelectionDialogEvent()
    {
    

            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                return instrumentManagerInternal.RaiseShowGatewaySelectionDialogEvent();
            }
        


            return false;
    }
    /// <summary>
    /// type is copied into a managed string and value is passed as given.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInterfaceEditEvent(sbyte* type, int value)
    {
    
            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                instrumentManagerInternal.RaiseIOInterfaceEditEvent(new string(type), value);
            }
        
    }
    /// <summary>
    /// Has no arguments and no result; the dialog is opened only if the instrument manager service
    /// exists.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInterfaceEditShowDialogEvent()
    {
    
            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                instrumentManagerInternal.RaiseIOInterfaceEditShowDialogEvent();
            }
        
    }
    /// <summary>
    /// Reports whether the interface being edited has changed, or false when there is no service.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SInstrumentManagerInternal_RaiseIOInterfaceEditIsEditedEvent()
    {
    

            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                return instrumentManagerInternal.RaiseIOInterfaceEditIsEditedEvent();
            }
        


            return false;
    }
    /// <summary>
    /// Returns the bus type int from the handler; 0 is also the result when no service is
    /// registered.
    /// </summary>
    internal static int SInstrumentManagerInternal_RaiseIOInterfaceEditGetBusTypeEvent()
    {
    

            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                return instrumentManagerInternal.RaiseIOInterfaceEditGetBusTypeEvent();
            }
        


            return 0;
    }
    /// <summary>
    /// Returns the board number from the handler, or 0 without a service, so a real board 0 and a
    /// missing service look alike.
    /// </summary>
    internal static int SInstrumentManagerInternal_RaiseIOInterfaceEditGetBoardNumberEvent()
    {
    

            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                return instrumentManagerInternal.RaiseIOInterfaceEditGetBoardNumberEvent();
            }
        


            return 0;
    }
    /// <summary>
    /// The value is passed straight on as the board number.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInterfaceEditSetBoardNumberEvent(int boardNumber)
    {
    
            // Same lookup as the getter; the setter and getter are paired through the same service
            // object.
            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                instrumentManagerInternal.RaiseIOInterfaceEditSetBoardNumberEvent(boardNumber);
            }
        
    }
    /// <summary>
    /// Returns the gateway string as a malloc'd ANSI buffer that the caller frees; the result is
    /// null when there is no service or the handler returns null.
    /// </summary>
    internal static sbyte* SInstrumentManagerInternal_RaiseIOInterfaceEditGetGatewayEvent()
    {
    

            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                return Module1.MarshalAndCopyStringToAnsi(instrumentManagerInternal.RaiseIOInterfaceEditGetGatewayEvent());
            }
        


            return null;
    }
    /// <summary>
    /// The gateway text is copied into a managed string before it is forwarded, so the native
    /// buffer is not kept.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInterfaceEditSetGatewayEvent(sbyte* value)
    {
    
            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                instrumentManagerInternal.RaiseIOInterfaceEditSetGatewayEvent(new string(value));
            }
        
    }
    /// <summary>
    /// The Dockable prefix in the name differs, but the method uses the same instrument manager
    /// service key as the others. exitVEE is forwarded unchanged.
    /// </summary>
    internal static void SDockableInstrumentManagerInternal_RaiseDestroyInstrumentManagerEvent([MarshalAs(UnmanagedType.U1)] bool exitVEE)
    {
    
            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                instrumentManagerInternal.RaiseDestroyInstrumentManagerEvent(exitVEE);
            }
        
    }
    /// <summary>
    /// Asks the instrument manager to save its IO settings and returns without reporting any
    /// outcome.
    /// </summary>
    internal static void SDockableInstrumentManagerInternal_RaiseSaveIOSettingsEvent()
    {
    
            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                instrumentManagerInternal.RaiseSaveIOSettingsEvent();
            }
        
    }
    /// <summary>
    /// Despite the Raise name, this calls RequestIOContextMenuEvent on the service.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOContextMenuEvent()
    {
    
            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                instrumentManagerInternal.RequestIOContextMenuEvent();
            }
        
    }
    /// <summary>
    /// Converts the bool from RequestIOContextMenuIsClickedEvent into 1 or 0 for native code.
    /// </summary>
    internal static int SInstrumentManagerInternal_RaiseIOContextMenuIsClicked()
    {
    

            IInstrumentManagerInternal instrumentManagerInternal = (IInstrumentManagerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
            if (instrumentManagerInternal != null)
            {
                return (instrumentManagerInternal.RequestIOContextMenuIsClickedEvent() ? 1 : 0);
            }
        


            // No service gives 0, the same value as a menu that was not clicked.
            return 0;
    }
    /// <summary>
    /// Adds one line to the call stack window. The device pointer is wrapped as an IntPtr without
    /// being read here, so it stays an opaque value owned by native code.
    /// </summary>
    internal static void SCallStackWindow_RequestAddOneItem(sbyte* itemString, void* device)
    {
    
            ICallStackWindow callStackWindow = (ICallStackWindow) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SCallStackWindow));
            if (callStackWindow != null)
            {
                IntPtr nptrDevice = (IntPtr)device;
                callStackWindow.RequestAddOneItem(new string(itemString), nptrDevice);
            }
        
    }
    internal static void SCallStackWindow_ShowCallStackWindow()
    {
    
            // This goes through the command bar manager instead of a call-stack service and raises
            // the command by its string id, so "View.CallStack" must match the id that the manager
            // recognizes.
            Agilent.Vee.ObjectModel.ICommandBarManager iCommandBarManager = (Agilent.Vee.ObjectModel.ICommandBarManager) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SCommandBarManager));
            if (iCommandBarManager != null)
            {
                iCommandBarManager.RaiseCommand("View.CallStack");
            }
        
    }
    /// <summary>
    /// Clears the most-recently-used window list kept by the SMruWindowsInternal service.
    /// </summary>
    internal static void SMruWindowsInternal_RemoveAll()
    {
    
            IMruWindowsInternal mruWindowsInternal = (IMruWindowsInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SMruWindowsInternal));
            if (mruWindowsInternal != null)
            {
                mruWindowsInternal.RemoveAll();
            }
        
    }
    /// <summary>
    /// index and the native window pointer are forwarded as given; the pointer is not dereferenced
    /// here.
    /// </summary>
    internal static void SMruWindowsInternal_Add(int index, void* aVeeWindowPtr)
    {
    
            IMruWindowsInternal mruWindowsInternal = (IMruWindowsInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SMruWindowsInternal));
            if (mruWindowsInternal != null)
            {
                IntPtr nptrVeeWindowPtr = (IntPtr)aVeeWindowPtr;
                mruWindowsInternal.Add(index, nptrVeeWindowPtr);
            }
        
    }
    internal static void IModalBehaviorInternal_RaiseModalBehavoirChangedEvent([MarshalAs(UnmanagedType.U1)] bool isModal)
    {
    
            // The service key is SModalBehavior while the cast is to IModalBehaviorInternal; both
            // names must stay in step with how the service is registered.
            IModalBehaviorInternal iModalBehaviorInternal = (IModalBehaviorInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SModalBehavior));
            if (iModalBehaviorInternal != null)
            {
                iModalBehaviorInternal.RaiseModalBehavoirChangedEvent(isModal);
            }
        
    }
    /// <summary>
    /// Sends one profiler cell to the profiler service: text at a row and column, an image index,
    /// and tagUF wrapped as an opaque IntPtr.
    /// </summary>
    internal static void SProfilerInternal_SetProfilerData(sbyte* data, int row, int column, int image, void* tagUF)
    {
    
            IProfilerInternal iProfilerInternal = (IProfilerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SProfilerInternal));
            if (iProfilerInternal != null)
            {
                iProfilerInternal.SetProfilerData(new string(data), row, column, image, (IntPtr)tagUF);
            }
        
    }
    /// <summary>
    /// tagDel is passed through as an int and identifies which profiler data the service removes.
    /// </summary>
    internal static void SProfilerInternal_RemoveProfilerData(int tagDel)
    {
    
            IProfilerInternal iProfilerInternal = (IProfilerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SProfilerInternal));
            if (iProfilerInternal != null)
            {
                iProfilerInternal.RemoveProfilerData(tagDel);
            }
        
    }
    /// <summary>
    /// Asks the profiler service to refresh its state; it is a no-op when the service is absent.
    /// </summary>
    internal static void SProfilerInternal_UpdateProfilerState()
    {
    
            IProfilerInternal iProfilerInternal = (IProfilerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SProfilerInternal));
            if (iProfilerInternal != null)
            {
                iProfilerInternal.UpdateProfilerState();
            }
        
    }
    /// <summary>
    /// Tells the profiler service that the profiler has closed.
    /// </summary>
    internal static void SProfilerInternal_ProfilerClosed()
    {
    
            IProfilerInternal iProfilerInternal = (IProfilerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SProfilerInternal));
            if (iProfilerInternal != null)
            {
                iProfilerInternal.ProfilerClosed();
            }
        
    }
    /// <summary>
    /// Forwards the flag to ProfilerEnable, a method whose name differs from this wrapper's.
    /// </summary>
    internal static void SProfilerInternal_EnableProfiler([MarshalAs(UnmanagedType.U1)] bool enable)
    {
    
            IProfilerInternal iProfilerInternal = (IProfilerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SProfilerInternal));
            if (iProfilerInternal != null)
            {
                iProfilerInternal.ProfilerEnable(enable);
            }
        
    }
    /// <summary>
    /// Asks the profiler service to highlight the item that was selected last.
    /// </summary>
    internal static void SProfilerInternal_HighlightLastSelectedItem()
    {
    
            IProfilerInternal iProfilerInternal = (IProfilerInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SProfilerInternal));
            if (iProfilerInternal != null)
            {
                iProfilerInternal.HighlightProfilerLastSelectedItem();
            }
        
    }
    /// <summary>
    /// Opens a modal trace editor for a native trace and XY display; nothing happens when aTrace is
    /// null.
    /// </summary>
    internal static void ShowTraceEditor(void* aTrace, void* aXYDisplay)
    {
        if (aTrace != null)
        {
			IntPtr nptr_aTrace = (IntPtr)aTrace;
            // aXYDisplay is not checked, so a null display pointer is passed to the editor as
            // IntPtr.Zero.
            IntPtr nptr_aXYDisplay = (IntPtr)aXYDisplay;
            System.Windows.Forms.Form traceEditor = new DotNetXyTraceEditor(nptr_aTrace, nptr_aXYDisplay);

            // With CenterParent and no owner passed to ShowDialog, the form centers on the window
            // that WinForms picks as owner, which is the currently active window.
            traceEditor.StartPosition = FormStartPosition.CenterParent;
            // ShowDialog blocks until the editor closes; the form is then disposed.
            traceEditor.ShowDialog();
            // A form shown with ShowDialog is hidden, not disposed, when it closes, so this call
            // is what releases its window handle.
            traceEditor.Dispose();
        }
    }

    /// <summary>
    /// Finds a referenced assembly by simple name in native data and returns its display name, or
    /// null when it is not found.
    /// </summary>
    internal static string getReferencedAssemblyDisplayName(string assemblySimpleName)
    {
	    // Search fo the assembly by simple name in our structure that contains a list of referenced assemblies
        IntPtr nptr_assemblyInfo = VeerunNativeMethods.getReferencedAssemblyBySimpleName(assemblySimpleName);
        
        if (nptr_assemblyInfo != IntPtr.Zero)
        {
		    // The returned pointer refers to a native-owned structure; the display name is copied
		    // into a managed string, so the result does not depend on that structure staying
		    // alive.
		    tagASSEMBLYINFO* assemblyInfo = (tagASSEMBLYINFO*)nptr_assemblyInfo.ToPointer();
		    return new string(assemblyInfo->strDisplayName);
		}

	    return null;
    }


    /// <summary>
    /// Asks Vee2Net whether the COM object behind pClrTypeIUnknown can be converted to a CLR type;
    /// isTypeObject is passed through.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsConvertToClrTypeSupported(IUnknown* pClrTypeIUnknown,
                                               [MarshalAs(UnmanagedType.U1)] bool isTypeObject)
    {
       bool retflag = false;

       // GetVee2NetObject can give null, and this method then answers false without trying the
       // conversion check.
       Vee2Net vee2NetDll = Agilent.Vee.Vee2NetInterop.Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
       if (vee2NetDll == null)
       {
           return false;
       }

        try
		{

			IntPtr nptr_clrTypeIUnknown = (IntPtr)pClrTypeIUnknown;
			// The IUnknown pointer is handed over as an IntPtr, and any interpretation of it
			// happens inside Vee2Net.
			retflag = vee2NetDll.IsConvertToClrTypeSupported(nptr_clrTypeIUnknown, isTypeObject);
		}
		catch (Exception)
		{
			// Any exception from Vee2Net becomes false, which the native caller reads the same as
			// "not supported".
			retflag = false;
		}


		return retflag;
    }
    /// <summary>
    /// Compares a left-hand type pointer with the type of a native object given by its IUnknown and
    /// IDispatch pointers. The result is false when Vee2Net is unavailable or the comparison
    /// throws.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DotNetObjCompareTypes(void* pTypeLHS,
                                             IUnknown* pIUnknownRHS,
                                             IDispatch* pIDispatchRHS)
    {

        bool retflag = false;
        Vee2Net vee2NetDll;

        vee2NetDll = Agilent.Vee.Vee2NetInterop.Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();

		if (vee2NetDll == null)
		{
			return false;
		}

		try
		{
			IntPtr nptr_pIDispatchRHS = (IntPtr)pIDispatchRHS;
			IntPtr nptr_pIUnknownRHS = (IntPtr)pIUnknownRHS;
			IntPtr nptr_pTypeLHS = (IntPtr)pTypeLHS;

			// All three pointers are passed as IntPtr; either right-hand pointer may be null, and
			// that is left for Vee2Net to handle.
			retflag = vee2NetDll.CompareTypeWithNativeInterface(nptr_pTypeLHS, nptr_pIUnknownRHS, nptr_pIDispatchRHS);
		}
		catch (Exception e)
		{
			// The exception is absorbed here, and retflag keeps its initial false.
			String errString = e.Message;
		}

        

        return retflag;
    }



    /// <summary>
    /// Returns the type name of a native object as a malloc'd ANSI buffer that the caller frees.
    /// The result is null when Vee2Net is unavailable, when it throws, or when it returns no name.
    /// </summary>
    internal static sbyte* DotNetObjGetTypeName(sbyte* pszDeclaredType, 
                                             sbyte* pszReflectionType,
                                            IUnknown* pIUnknown,
                                            IDispatch* pIDispatch)
    {
        string	typeName;
        Vee2Net vee2NetDll;
		vee2NetDll = Agilent.Vee.Vee2NetInterop.Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();


		if (vee2NetDll == null)
		{
			return null;
		}


        typeName = null;
		try
		{
			IntPtr nptr_pIUnknown = (IntPtr)pIUnknown;
			IntPtr nptr_pIDispatch = (IntPtr)pIDispatch;

			// Both native type strings are copied into managed strings before the call, and a null
			// pointer passed to new string yields an empty string.
			typeName = vee2NetDll.GetTypeNameFromNativeInterface(new string(pszDeclaredType),
             														new string(pszReflectionType),
             														nptr_pIUnknown, nptr_pIDispatch);
		}
		catch (Exception)
		{
		}
		// An empty type name still gives a one-byte buffer, so only the failure cases produce
		// null.
		if (typeName != null)
		{
			return MarshalAndCopyStringToAnsi(typeName);
		}
		else
		{
			return null;
		}



    }



    /// <summary>
    /// Returns the IUnknown for a .NET type pointer. A null pType returns null at once, without
    /// fetching the Vee2Net object.
    /// </summary>
    internal static IUnknown* GetIUnknownFromDotNetType(void* pType)
    {
        Vee2Net vee2NetDll;
        IntPtr nptr = IntPtr.Zero;
        if (pType == null)
        {
            return null;
        }

        vee2NetDll = Agilent.Vee.Vee2NetInterop.Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
        if (vee2NetDll == null)
        {
            return null;
        }

        try
        {
			IntPtr nptr_pType = (IntPtr)pType;
            nptr = vee2NetDll.GetIUnknownFromType(nptr_pType);
        }
        catch (Exception)
        {
        }

        // IntPtr.Zero can come from the call itself or from the swallowed exception, and in both
        // cases the native caller gets null.
        if (nptr != IntPtr.Zero)
        {
            return (IUnknown*)nptr.ToPointer();
        }
        else
        {
            return null;
        }


    }
    /// <summary>
    /// Tells the global wrapper to release its Vee2Net object; other methods here check
    /// GetVee2NetObject for null after such a release.
    /// </summary>
    internal static void Vee2NetWrapperReleaseVee2NetObject()
    {
        Vee2NetWrapper wrapper = Vee2NetWrapper.g_vee2NetWrapper;
        wrapper.ReleaseVee2NetObject();
    }
    /// <summary>
    /// The native directory string is copied into a managed string before it reaches the wrapper,
    /// so the native buffer is not kept.
    /// </summary>
    internal static void Vee2NetWrapperSetAppBaseDir(sbyte* appBaseDir)
    {
        Vee2NetWrapper wrapper = Vee2NetWrapper.g_vee2NetWrapper;
        wrapper.SetAppBaseDir(new string(appBaseDir));
    }
    /// <summary>
    /// Asks Vee2Net to treat the COM object as an instance of the given .NET type. It gives false
    /// only when Vee2Net is unavailable, and any exception from the cast goes back to the caller.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CastComObjToDotNetObj(IUnknown* pIUnknown, void* type)
    {
        IntPtr nptr_pIUnknown;
        IntPtr nptr_type;
        Vee2Net vee2NetDll = Agilent.Vee.Vee2NetInterop.Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
        if (vee2NetDll == null)
        {
            return false;
        }

        nptr_type = (IntPtr)type;
        nptr_pIUnknown = (IntPtr)pIUnknown;

		return vee2NetDll.CastComObjToDotNetObj(nptr_pIUnknown, nptr_type);

    }
    // Call .NET coded functions from C++ code
        internal static void dotnetApplicationDoEvents()
        {
            // Processes every message waiting in the current thread's queue and then returns.
            // Event handlers run during this call and can re-enter managed or native code.
            Application.DoEvents();
        }
        internal static void dotnetApplicationExit()
        {
            // Application.Exit tells the message loops to end and closes the forms after their
            // messages are processed; it returns to the caller rather than ending the process on
            // the spot.
            Application.Exit();
        }

    // Function Name: MarshalAndCopyStringToAnsi
    // Return type: sbyte* NOTE
    //
    // Parameters  :  the C# string to copy
    //
    // Description :
    //     This function copies a C# string to (char*) buffer which resides in the unmanaged heap.
    //     The buffer is allocated here, and the native World of VEE frees it.
	/// <summary>
	///  Function Name: MarshalAndCopyStringToAnsi
	///  Return type: sbyte* NOTE
	/// 
	///  Parameters  :  the C# string to copy
	/// 
	///  Description :
	///     This function copies a C# string to (char*) buffer which resides in the unmanaged heap.
	///     The buffer is allocated here, and the native World of VEE frees it.
	/// </summary>
	/// <param name="managedStr"></param>
	/// <returns></returns>
	internal static sbyte* MarshalAndCopyStringToAnsi(String managedStr)
	{
		// Stays null for a null input and when hGlobal is zero, and either way the caller gets a
		// null pointer.
		sbyte* bufMan = null;
		// Three outcomes: null gives null, an empty string gives a one-byte zero buffer, and other
		// text gives an ANSI copy. For "COM1", StringToHGlobalAnsi yields 5 bytes with the
		// terminator, and malloc gets 5.
		if (managedStr != null && managedStr != String.Empty)
		{
			sbyte* copyStart;
			//--- Copy the content of managed string
			IntPtr hGlobal = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(managedStr);
			int managedStrSize;
			if (hGlobal != IntPtr.Zero)
			{
				copyStart = (sbyte*)hGlobal.ToPointer();

				sbyte* ptrTemp = copyStart;

				// The do-while advances before it tests, so this check keeps a zero first byte
				// from being skipped. A string that starts with '\0' therefore measures 0 and
				// copies as empty.
				if ((*copyStart) != 0)
					do
					{
						// The scan counts bytes, not characters, so a multibyte code page that
						// encodes one character in two bytes is sized correctly.
						++ptrTemp;
					}
					while ((*ptrTemp)!=0);

				// The string has no embedded zero bytes, so the distance from start to its
				// terminator is its ANSI length in bytes; for "COM1" that is 4. The int casts keep
				// only the low 32 bits of each pointer, which leaves the difference intact.
				managedStrSize = (int)ptrTemp - (int)copyStart;

				//--- Allocate buf for the misnaged text. The unmangaed part of World of Vee
				//--- will release this.
				bufMan = (sbyte*)malloc(unchecked((uint)(managedStrSize + 1)));
				// A failed malloc is turned into a managed OutOfMemoryException, which reaches the
				// native caller.
				if (bufMan == null)
				{
					throw new System.OutOfMemoryException();
				}

				// The destination size is exactly the measured length plus one, so strcpy_s has
				// room for every byte and the terminator.
				strcpy_s(bufMan, unchecked((uint)(managedStrSize + 1)), copyStart);
				//--- Free the allocated GObal. No longer needed at this point
				System.Runtime.InteropServices.Marshal.FreeHGlobal(hGlobal);

			}
		}
		else if (managedStr != null)
		{
			// calloc(1, 1) returns one zeroed byte, so an empty string comes back as a freeable
			// empty C string rather than null.
			bufMan = (sbyte*)calloc(1, 1);

			if (bufMan == null)
			{
				throw new System.OutOfMemoryException();
			}
		}

		// The buffer comes from malloc or calloc, so the owner must release it with the C runtime
		// free, not Marshal.FreeHGlobal.
		return bufMan;

	}// end of MarshalAndCopyStringToAnsi


	// Function Name: MarshalAndCopyStringToAnsiBuffer
	// Return Type: void
	//
	// Parameters         : 1) Source C# string
	//      			 2) Target buffer
	//////////
	/// <summary>
	/// Function Name: MarshalAndCopyStringToAnsiBuffer
	/// Return Type: void
	/// 
	/// Parameters         : 1) Source C# string
	///      			 2) Target buffer
	///    										////////
	/// </summary>
	/// <param name="managedStr"></param>
	/// <param name="buffer"></param>
	/// <param name="bufferLength"></param>
	internal static void MarshalAndCopyStringToAnsiBuffer(String managedStr, sbyte* buffer, int bufferLength)
	{
		// A null string leaves buffer untouched. An empty string writes a single terminator when
		// bufferLength is positive, and other text is copied with truncation.
		if (managedStr != null && managedStr != String.Empty)
		{
			sbyte* copyStart;
			//--- Copy the content of managed string
			IntPtr hGlobal = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(managedStr);

			if (hGlobal != IntPtr.Zero)
			{
				copyStart = (sbyte*)hGlobal.ToPointer();

				// The count of bufferLength - 1 leaves room for the terminator, so long text is
				// cut rather than rejected. With bufferLength 4, "COM10" becomes "COM" plus a zero
				// byte.
				strncpy_s(buffer, unchecked((uint)bufferLength), copyStart, unchecked((uint)(bufferLength - 1)));
				//--- Free the allocated GObal. No longer being used at this point
				System.Runtime.InteropServices.Marshal.FreeHGlobal(hGlobal);

			}
		}
		else if ((managedStr != null) && (bufferLength > 0))
		{
			*buffer = (sbyte)0;
		}

		return;

	}//End of MarshalAndCopyStringToAnsiBuffer

	/// <summary>
	/// Receives a debug message from the native portion of Vee.
	/// </summary>
	/// <param name="pszMessage"></param>
	internal static void DebugWriteLine(sbyte* pszMessage)
	{
		string message = new string(pszMessage);
	}

	/// <summary>
	/// Free the memory of a previously allocated Gchandle by it's IntPtr pointer
	/// </summary>
	/// <param name="voidPtrFromGCHandleAlloc"></param>
	internal static void ReleaseWWGCHandlePointer(void* voidPtrFromGCHandleAlloc)
	{
		// Zero is rejected up front with ArgumentNullException; GCHandle.FromIntPtr would
		// otherwise throw InvalidOperationException for a zero pointer.
		if (voidPtrFromGCHandleAlloc == null)
		{
			throw new ArgumentNullException("voidPtrFromGCHandleAlloc");
		}

		// The pointer must come from GCHandle.ToIntPtr on a handle that is still allocated.
		System.Runtime.InteropServices.GCHandle handle =
		System.Runtime.InteropServices.GCHandle.FromIntPtr((System.IntPtr)voidPtrFromGCHandleAlloc);

		// After Free the target can be garbage collected, and the same pointer must not be
		// released a second time.
		handle.Free();
	}

	//-----------------------------------
	// Internal .NET code that calls C# interfaces ex: SWatchwindowInternal

	/// <summary>
	/// Function Name: WatchWindowDeleteAllValuesFromTreeView
	///
	/// Calls .net code to delete the entire list value items in one pass from tree view
	/// </summary>
	/// <param name="aTreeGridView"></param>
	internal static void WatchWindowDeleteAllValuesFromTreeView(int aTreeGridView)
	{
		// aTreeGridView is an int identifier passed as given, and the service decides which tree
		// it names.
		IWatchWindowInternal iWatchWindowInternal = (IWatchWindowInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SWatchWindowInternal));
		if (iWatchWindowInternal != null)
		{
			iWatchWindowInternal.DeleteAllValuesFromTreeView(aTreeGridView);
		}
	}

	/// <summary>
	/// Function Name: WatchWindowTreeViewExpandNode
	/// 
	/// Calls .net code to expand a C# tree node
	/// </summary>
	/// <param name="aTreeGridView"></param>
	/// <param name="aTreeNode"></param>
	internal static void WatchWindowTreeViewExpandNode(int aTreeGridView, void* aTreeNode)
	{
		IWatchWindowInternal iWatchWindowInternal = (IWatchWindowInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SWatchWindowInternal));
		if (iWatchWindowInternal != null)
		{
			// The tree node arrives as a native void* and is forwarded as an opaque IntPtr.
			iWatchWindowInternal.ExpandNode(aTreeGridView, (IntPtr)aTreeNode);
		}
	}

	/// <summary>
	/// Function Name: WatchWindowTreeGridViewDeleteRootNodeNamed
	/// 
	/// Finds Root node in tree(by name) and deletes it and all child nodes of the passed tree view
	/// </summary>
	/// <param name="aTreeGridView"></param>
	/// <param name="nodeName"></param>
	internal static void WatchWindowTreeGridViewDeleteRootNodeNamed(int aTreeGridView, sbyte* nodeName)
	{
		IWatchWindowInternal iWatchWindowInternal = (IWatchWindowInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SWatchWindowInternal));
		if (iWatchWindowInternal != null)
		{
			// The node name is copied into a managed string, so the native buffer is not kept.
			iWatchWindowInternal.DeleteRootNodeNamed(aTreeGridView, new string(nodeName));
		}
	} //End of WatchWindowTreeGridViewDeleteRootNodeNamed

	/// <summary>
	/// Function Name: WatchWindowGetNumberChildNodes
	/// 
	/// To expose the Vee WW tree child count to native code
	/// </summary>
	/// <param name="aTreeNode"></param>
	/// <returns></returns>
	internal static int WatchWindowGetNumberChildNodes(void* aTreeNode)
	{
		IWatchWindowInternal iWatchWindowInternal = (IWatchWindowInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SWatchWindowInternal));
		if (iWatchWindowInternal != null)
		{
			// Returns the child count from the service; 0 means either a leaf node or no watch
			// window service.
			return iWatchWindowInternal.GetNumberChildNodes((IntPtr)aTreeNode);
		}
		return 0;
	}

	/// <summary>
	/// Function Name: WatchWindowModifyTreeNode
	/// 
	/// To chnage the Value, Datatype, Rdonly of a given node
	/// </summary>
	/// <param name="aTreeNode"></param>
	/// <param name="newValue"></param>
	/// <param name="newType"></param>
	/// <param name="newReadOnly"></param>
	internal static void WatchWindowModifyTreeNode(void* aTreeNode, sbyte* newValue, sbyte* newType,
												 [MarshalAs(UnmanagedType.U1)] bool newReadOnly)
	{
		IWatchWindowInternal iWatchWindowInternal = (IWatchWindowInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SWatchWindowInternal));
		if (iWatchWindowInternal != null)
		{
			// Value and type text are copied into managed strings, and newReadOnly is marshaled as
			// a one-byte bool.
			iWatchWindowInternal.ModifyTreeNode((IntPtr)aTreeNode, new string(newValue), new string(newType), newReadOnly);
		}
	}

	/// <summary>
	/// Function Name: WatchWindowModifyChildNodeValueByIndex
	/// 
	/// Find an arrayelement and modify one of its child values based on "index"
	/// </summary>
	/// <param name="aTreeNode"></param>
	/// <param name="newValue"></param>
	/// <param name="index"></param>
	internal static void WatchWindowModifyChildNodeValueByIndex(void* aTreeNode, sbyte* newValue, int index)
	{
		IWatchWindowInternal iWatchWindowInternal = (IWatchWindowInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SWatchWindowInternal));
		if (iWatchWindowInternal != null)
		{
			// index is forwarded unchanged, with no conversion between 0-based and 1-based
			// counting here.
			iWatchWindowInternal.ModifyChildNodeValueByIndex((IntPtr)aTreeNode, new string(newValue), index);
		}
	}

	/// <summary>
	/// Function Name: WatchWindowModifyTreeNodeName
	/// 
	/// Changes the name of a given node
	/// </summary>
	/// <param name="aTreeNode"></param>
	/// <param name="newName"></param>
	internal static void WatchWindowModifyTreeNodeName(void* aTreeNode, sbyte* newName)
	{
		IWatchWindowInternal iWatchWindowInternal = (IWatchWindowInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SWatchWindowInternal));
		if (iWatchWindowInternal != null)
		{
			// Renames the node through the service; the native name buffer stays owned by the
			// caller.
			iWatchWindowInternal.ModifyTreeNodeName((IntPtr)aTreeNode, new string(newName));
		}
	}

	/// <summary>
	/// Function Name: WatchWindowTreeGridViewRefresh
	/// 
	/// Function that calls .net code to refresh(dereference, update the timestamp and redraw) a tree
	/// </summary>
	/// <param name="aTreeGridView"></param>
	internal static void WatchWindowTreeGridViewRefresh(int aTreeGridView)
	{
		IWatchWindowInternal iWatchWindowInternal = (IWatchWindowInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SWatchWindowInternal));
		if (iWatchWindowInternal != null)
		{
			// Refreshes the whole tree identified by aTreeGridView in a single service call.
			iWatchWindowInternal.TreeGridViewRefresh(aTreeGridView);
		}
	}// End of WatchWindowTreeGridViewRefresh

	/// <summary>
	/// Function Name: WatchWindowDeleteNodesByNames
	/// 
	/// Deletes all nodes(by names) 
	/// </summary>
	/// <param name="aTreeGridView"></param>
	/// <param name="rootNodeName"></param>
	/// <param name="childNodeName"></param>
	internal static void WatchWindowDeleteNodesByNames(int aTreeGridView, sbyte* rootNodeName, sbyte* childNodeName)
	{
		IWatchWindowInternal iWatchWindowInternal = (IWatchWindowInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SWatchWindowInternal));
		if (iWatchWindowInternal != null)
		{
			// Both names are copied into managed strings before the service searches the tree for
			// them.
			iWatchWindowInternal.DeleteNodesByNames(aTreeGridView, new string(rootNodeName), new string(childNodeName));
		}
	}

	/// <summary>
	/// Function Name: WatchWindowModifyDotNetObject
	/// 
	/// DotNet objects need an assemblyreflector to manage the IUnknown pointer and its proerpty array
	/// This function calls .net code to modify a dot net object node in a tree
	/// </summary>
	/// <param name="aTreeGridView"></param>
	/// <param name="aExistingVeeTreeNode"></param>
	/// <param name="pIUnk"></param>
	internal static void WatchWindowModifyDotNetObject(int aTreeGridView, void* aExistingVeeTreeNode, void* pIUnk)
	{
		// The reflector comes from the Vee2Net object held by the global wrapper; unlike the
		// methods above, this one does not test GetVee2NetObject for null.
		AssemblyReflector aref = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetAssemblyReflector();

		IWatchWindowInternal iWatchWindowInternal;
		// The object's properties are read through reflection before the service lookup, so this
		// work runs even when no watch window service is registered.
		ArrayList properties = aref.GetDotNetObjectPropertiesFromNativeInterface((IntPtr)pIUnk);

		iWatchWindowInternal = (IWatchWindowInternal) Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(SWatchWindowInternal));
		if (iWatchWindowInternal != null)
		{
			// The existing tree node pointer and the property list are handed to the service,
			// which updates that node in place.
			iWatchWindowInternal.ModifyDotNetObject(aTreeGridView, (IntPtr)aExistingVeeTreeNode, properties);
		}
	}

	/// <summary>
	/// Function Name: WatchWindowSetValueToDotNetObject
	/// 
	/// Callsto .NET to modify an object child field's value
	/// </summary>
	/// <param name="pIUnk"></param>
	/// <param name="fieldName"></param>
	/// <param name="newValue"></param>
	/// <returns></returns>
	internal static int WatchWindowSetValueToDotNetObject(void* pIUnk, sbyte* fieldName, sbyte* newValue)
	{
		// Sets one field of a .NET object, named by fieldName, from newValue's text, and returns a
		// 1-based result to native code.
		AssemblyReflector aref = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetAssemblyReflector();

		int retVal;

		try
		{
			// The result is shifted from 0-based to 1-based, so a reflector result of 0 reaches
			// native code as 1.
			retVal = aref.SetValueToDotNetObject((IntPtr)pIUnk, new string(fieldName), new string(newValue)) + 1; // internal is 0 based, native is 1 based
		}
		catch (Exception)
		{
			// -1 reports to the native caller that the reflector threw while setting the value.
			retVal = -1;
		}

		return retVal;

	}
}
