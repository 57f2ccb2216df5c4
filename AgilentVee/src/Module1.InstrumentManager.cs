/*
 * Connects native callers to managed IDE services. Each static method looks up a service from
 * ServiceManager.Instance by its type token, casts it to the matching interface and passes its
 * arguments on. Incoming C strings become managed strings through new string(sbyte*), native
 * handles become IntPtr, and results go back as raw pointers, with strings copied out through
 * MarshalAndCopyStringToAnsi. The methods keep no state and need no call order, since every call
 * fetches its service afresh. When the lookup gives null, void methods do nothing and
 * value-returning ones give a fixed fallback: a null pointer, false or -1.
 */
using System;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

internal partial class Module1
{
    /// <summary>
    /// Records a file in the recent-files service. isMerge follows the C convention, so 0 maps to
    /// false and any other value, such as 2 or -1, maps to true.
    /// </summary>
    internal static unsafe void SMruFiles_Add(sbyte* name, int isMerge)
    {
        // The explicit cast turns a null lookup into null, but a registered object that does not
        // implement IMruFiles throws InvalidCastException here instead of reaching the null check.
        IMruFiles mru = (IMruFiles)ServiceManager.Instance.GetService(typeof(SMruFiles));
        // A missing service makes the call a silent no-op, so the native side gets no sign that
        // nothing was recorded.
        if (mru != null)
            mru.Add(new string(name), isMerge != 0);
    }

    /// <summary>
    /// Adds a built-in .NET control entry with four strings. Each string is read from a
    /// null-terminated 8-bit buffer using the system's default ANSI code page.
    /// </summary>
    internal static unsafe void SMruBuiltInDotNetControls_Add(sbyte* name, sbyte* selectorName, sbyte* execarg1, sbyte* execarg2)
    {
        // Uses the same IMruControls interface as the other control lists; only the service type
        // token chooses which list is updated.
        IMruControls mru = (IMruControls)ServiceManager.Instance.GetService(typeof(SMruBuiltInDotNetControls));
        if (mru != null)
            mru.Add(new string(name), new string(selectorName), new string(execarg1), new string(execarg2));
    }

    /// <summary>
    /// Has the same shape as the built-in variant but targets the SMruDotNetControls list, which
    /// SMruDotNetControls_RemoveAll below can empty.
    /// </summary>
    internal static unsafe void SMruDotNetControls_Add(sbyte* name, sbyte* selectorName, sbyte* execarg1, sbyte* execarg2)
    {
        IMruControls mru = (IMruControls)ServiceManager.Instance.GetService(typeof(SMruDotNetControls));
        if (mru != null)
            mru.Add(new string(name), new string(selectorName), new string(execarg1), new string(execarg2));
    }

    /// <summary>
    /// Clears the whole .NET control list; this file offers no way to remove a single entry.
    /// </summary>
    internal static void SMruDotNetControls_RemoveAll()
    {
        IMruControls mru = (IMruControls)ServiceManager.Instance.GetService(typeof(SMruDotNetControls));
        if (mru != null)
            mru.RemoveAll();
    }

    /// <summary>
    /// ActiveX entries carry three strings, so this calls the three-argument Add overload of
    /// IMruControls rather than the four-argument one.
    /// </summary>
    internal static unsafe void SMruActiveXControls_Add(sbyte* name, sbyte* selectorName, sbyte* execarg1)
    {
        IMruControls mru = (IMruControls)ServiceManager.Instance.GetService(typeof(SMruActiveXControls));
        if (mru != null)
            mru.Add(new string(name), new string(selectorName), new string(execarg1));
    }

    /// <summary>
    /// Empties only the ActiveX list; the .NET control lists are left as they are.
    /// </summary>
    internal static void SMruActiveXControls_RemoveAll()
    {
        IMruControls mru = (IMruControls)ServiceManager.Instance.GetService(typeof(SMruActiveXControls));
        if (mru != null)
            mru.RemoveAll();
    }

    /// <summary>
    /// Gets the print text from the instrument manager and returns it as an ANSI copy made by
    /// MarshalAndCopyStringToAnsi; a null return also covers a missing service.
    /// </summary>
    internal static unsafe sbyte* SInstrumentManagerInternal_RaiseIOPrintRequestedEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return MarshalAndCopyStringToAnsi(manager.RaiseIOPrintRequestedEvent());
        return null;
    }

    /// <summary>
    /// Inserts a tree item under hParent and returns the new item's handle. The name is copied into
    /// a managed string, while param and hParent pass through unchanged as pointer-sized values.
    /// </summary>
    internal static unsafe void* SInstrumentManagerInternal_RaiseInsertItemEvent(sbyte* name, void* param, void* hParent, int iImageIndex)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            IntPtr hItem = manager.RaiseInsertItemEvent(new string(name), (IntPtr)param, (IntPtr)hParent, iImageIndex);
            // IntPtr.Zero converts to a null pointer, so a zero handle from the service looks the
            // same to the caller as a missing service.
            return hItem.ToPointer();
        }
        return null;
    }

    /// <summary>
    /// Passes on a clear-all request; nothing is returned in either case.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseClearAllEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseClearAllEvent();
    }

    /// <summary>
    /// The navigation calls (first child, next and previous sibling, parent) share one pattern:
    /// wrap the native handle in an IntPtr, ask the service, then unwrap the reply with ToPointer.
    /// </summary>
    internal static unsafe void* SInstrumentManagerInternal_RaiseGetChildItemEvent(void* hParent)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            IntPtr ptrHandle = (IntPtr)hParent;
            IntPtr hItem = manager.RaiseGetChildItemEvent(ptrHandle);
            // A null result can mean there is no child or there is no service; the caller cannot
            // tell which.
            return hItem.ToPointer();
        }
        return null;
    }

    /// <summary>
    /// A caller can walk an item's children by starting from RaiseGetChildItemEvent and calling
    /// this repeatedly until it returns null.
    /// </summary>
    internal static unsafe void* SInstrumentManagerInternal_RaiseGetNextSiblingItemEvent(void* hItem)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            IntPtr ptrHandle = (IntPtr)hItem;
            IntPtr sibling = manager.RaiseGetNextSiblingItemEvent(ptrHandle);
            return sibling.ToPointer();
        }
        return null;
    }

    /// <summary>
    /// Mirrors the next-sibling call in the other direction, with the same null result for a
    /// missing service.
    /// </summary>
    internal static unsafe void* SInstrumentManagerInternal_RaiseGetPrevSiblingItemEvent(void* hItem)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            IntPtr ptrHandle = (IntPtr)hItem;
            IntPtr sibling = manager.RaiseGetPrevSiblingItemEvent(ptrHandle);
            return sibling.ToPointer();
        }
        return null;
    }

    /// <summary>
    /// Returns the parent handle; a null result is not proof that hItem is a root item, because a
    /// missing service gives null as well.
    /// </summary>
    internal static unsafe void* SInstrumentManagerInternal_RaiseGetParentItemEvent(void* hItem)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            IntPtr ptrHandle = (IntPtr)hItem;
            IntPtr parent = manager.RaiseGetParentItemEvent(ptrHandle);
            return parent.ToPointer();
        }
        return null;
    }

    /// <summary>
    /// Nothing reports back whether the item existed or was removed.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseDeleteItemEvent(void* hItem)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            IntPtr ptrHandle = (IntPtr)hItem;
            manager.RaiseDeleteItemEvent(ptrHandle);
        }
    }

    /// <summary>
    /// The selection request is passed on without any result; RaiseGetSelectedItemEvent is the
    /// matching way to read the selection back.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseSelectItemEvent(void* hItem)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            IntPtr ptrHandle = (IntPtr)hItem;
            manager.RaiseSelectItemEvent(ptrHandle);
        }
    }

    /// <summary>
    /// Fills a caller-owned native record at fixed byte offsets: the name pointer at 16, the image
    /// index as a 16-bit value at 24, and the parameter at 32, pointers whole in 64-bit slots. The
    /// record must be at least 40 bytes.
    /// </summary>
    internal static unsafe int SInstrumentManagerInternal_RaiseGetItemEvent(void* hItem, void* tvi)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            // A new info object is handed to the service to fill, and its Name, ImageIndex and
            // Parameter are read only after the call returns.
            InstrumentManagerDataInfo info = new InstrumentManagerDataInfo();
            IntPtr ptrHandle = (IntPtr)hItem;
            manager.RaiseGetItemEvent(ptrHandle, info);
            *(long*)((byte*)tvi + 16) = (long)MarshalAndCopyStringToAnsi(info.Name);
            *(short*)((byte*)tvi + 24) = (short)info.ImageIndex;
            *(long*)((byte*)tvi + 32) = (long)info.Parameter.ToPointer();
            // Returns 1 once all three slots are written. The ImageIndex cast keeps only the low
            // 16 bits: 70000 becomes 4464, because 70000 - 65536 = 4464, and 40000 wraps to
            // -25536.
            return 1;
        }
        *(long*)((byte*)tvi + 16) = 0;
        // On this path only the name slot at offset 16 has been zeroed. The image index and
        // parameter slots keep whatever the caller's record already held.
        return 0;
    }

    /// <summary>
    /// Builds a new 40-byte native record with the same layout as in the get-item call, plus the
    /// item handle at offset 8. Returns null if there is no service or no selection.
    /// </summary>
    internal static unsafe void* SInstrumentManagerInternal_RaiseGetSelectedItemEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            // A null info means nothing is selected, and the method returns before any memory is
            // allocated.
            InstrumentManagerDataInfo info = manager.RaiseGetSelectedItemEvent();
            if (info == null)
                return null;
            // The block comes from malloc and is returned without being freed, so releasing it is
            // up to the receiver. Bytes at offsets other than 8, 16, 24 and 32 are never written
            // and keep whatever malloc left there.
            byte* item = (byte*)malloc(40u);

            *(long*)(item + 16) = (long)MarshalAndCopyStringToAnsi(info.Name);
            *(short*)(item + 24) = (short)info.ImageIndex;
            *(long*)(item + 32) = (long)info.Parameter.ToPointer();
            *(long*)(item + 8) = (long)info.Handle.ToPointer();
            // Unlike the get-item record, this one also carries the item handle at offset 8, so
            // the receiver learns which item is selected without another lookup. The same 16-bit
            // truncation of ImageIndex applies.
            return item;
        }
        // A null result here means either no service or no selection.
        return null;
    }

    /// <summary>
    /// Updates an existing item: hItem names the target itself rather than a parent, and unlike
    /// insert no handle comes back.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseSetItemEvent(sbyte* name, void* param, void* hItem, int iImageIndex)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            manager.RaiseSetItemEvent(new string(name), (IntPtr)param, (IntPtr)hItem, iImageIndex);
        }
    }

    /// <summary>
    /// btnEnum and enable are passed through unchanged; without the service the request is dropped.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseEnableButtonEvent(int btnEnum, bool enable)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseEnableButtonEvent(btnEnum, enable);
    }

    /// <summary>
    /// Passes both flags to the auto-configuration call and returns its boolean result. A false
    /// result is also what a missing service gives, so the two cases look the same.
    /// </summary>
    internal static bool SInstrumentManagerInternal_RaiseShowAutoConfig(bool bCheckIDN, bool bMultiDetect)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return manager.RaiseShowAutoConfig(bCheckIDN, bMultiDetect);
        return false;
    }

    /// <summary>
    /// Returns the service's check-IDN result, or false when there is no service.
    /// </summary>
    internal static bool SInstrumentManagerInternal_RaiseGetAutoConfigCheckIDNResultEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return manager.RaiseGetAutoConfigCheckIDNResultEvent();
        return false;
    }

    /// <summary>
    /// Returns the service's multi-detect result, or false when there is no service.
    /// </summary>
    internal static bool SInstrumentManagerInternal_RaiseGetAutoConfigMultiDetectResultEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return manager.RaiseGetAutoConfigMultiDetectResultEvent();
        return false;
    }

    /// <summary>
    /// Passes on the interface disable request; nothing is returned.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOIntfDisableEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOIntfDisableEvent();
    }

    /// <summary>
    /// Returns the service's int result, or -1 without the service. A real result of -1 would look
    /// identical to the missing-service case.
    /// </summary>
    internal static int SInstrumentManagerInternal_RaiseIOIntfEditDlgEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return manager.RaiseIOIntfEditDlgEvent();
        else
            return -1;
    }

    /// <summary>
    /// value is passed through as a plain int.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOIntfInitialBusTypeEvent(int value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOIntfInitialBusTypeEvent(value);
    }

    /// <summary>
    /// Adds a named bus type with its int value on the interface side; RaiseIOInstrAddBusTypeEvent
    /// below does the same on the instrument side.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOIntAddBusTypeEvent(sbyte* type, int value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOIntAddBusTypeEvent(new string(type), value);
    }

    /// <summary>
    /// Passes on the instrument-property disable request; nothing is returned.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInstrPropDisableEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrPropDisableEvent();
    }

    /// <summary>
    /// Returns the service's boolean result; false also covers a missing service.
    /// </summary>
    internal static bool SInstrumentManagerInternal_RaiseIOInstrPropEditDlgEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return manager.RaiseIOInstrPropEditDlgEvent();
        return false;
    }

    /// <summary>
    /// The type string is copied before the call, so the native buffer does not need to outlive it.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOInstrAddBusTypeEvent(sbyte* type, int value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrAddBusTypeEvent(new string(type), value);
    }

    /// <summary>
    /// Returns -1 when the service is missing, the same fallback as the other int getters here.
    /// </summary>
    internal static int SInstrumentManagerInternal_RaiseIOInstrGetBusTypeValueEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return manager.RaiseIOInstrGetBusTypeValueEvent();
        else
            return -1;
    }


    /// <summary>
    /// Sets the starting bus type on the instrument side; the interface side has its own call,
    /// RaiseIOIntfInitialBusTypeEvent.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInstrInitialBusTypeEvent(int value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrInitialBusTypeEvent(value);
    }

    /// <summary>
    /// Passes the address value on as an int; RaiseIOInstrGetSiclAddressEvent reads it back.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInstrSetSiclAddressEvent(int value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrSetSiclAddressEvent(value);
    }

    /// <summary>
    /// Returns -1 without the service, so -1 cannot serve as a real address value for a caller that
    /// checks for failure.
    /// </summary>
    internal static int SInstrumentManagerInternal_RaiseIOInstrGetSiclAddressEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return manager.RaiseIOInstrGetSiclAddressEvent();
        else
            return -1;
    }

    /// <summary>
    /// Sets the gateway text; RaiseIOInstrGetGatewayEvent reads a gateway string back as a new ANSI
    /// copy.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOInstrSetGatewayEvent(sbyte* value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrSetGatewayEvent(new string(value));
    }

    /// <summary>
    /// The sample text is copied into a managed string and passed on; nothing is returned.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOInstrSetSiclAddrSampleEvent(sbyte* value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            manager.RaiseIOInstrSetSiclAddrSampleEvent(new string(value));
        }
    }
    /// <summary>
    /// Adds one gateway entry, while RaiseIOInstrSetGatewaySelectionEvent chooses among the
    /// entries.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOInstrAddGatewayEvent(sbyte* value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrAddGatewayEvent(new string(value));
    }

    /// <summary>
    /// Passes the selection on by its text, not by an index.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOInstrSetGatewaySelectionEvent(sbyte* value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrSetGatewaySelectionEvent(new string(value));
    }

    /// <summary>
    /// Each call returns a new copy made by MarshalAndCopyStringToAnsi, so repeated calls do not
    /// share a buffer with one another.
    /// </summary>
    internal static unsafe sbyte* SInstrumentManagerInternal_RaiseIOInstrGetGatewayEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return MarshalAndCopyStringToAnsi(manager.RaiseIOInstrGetGatewayEvent());
        return null;
    }

    /// <summary>
    /// Reads the current gateway selection back as an ANSI copy, or null without the service.
    /// </summary>
    internal static unsafe sbyte* SInstrumentManagerInternal_RaiseIOInstrGetGatewaySelectionEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return MarshalAndCopyStringToAnsi(manager.RaiseIOInstrGetGatewaySelectionEvent());
        return null;
    }

    /// <summary>
    /// The address string is copied into managed form before being passed on.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOInstrSetVisaAddressEvent(sbyte* value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            manager.RaiseIOInstrSetVisaAddressEvent(new string(value));
        }
    }

    /// <summary>
    /// Returns the address as a new ANSI copy, or null without the service.
    /// </summary>
    internal static unsafe sbyte* SInstrumentManagerInternal_RaiseIOInstrGetVisaAddressEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return MarshalAndCopyStringToAnsi(manager.RaiseIOInstrGetVisaAddressEvent());
        return null;
    }


    /// <summary>
    /// Passes the sample text on; nothing is returned.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOInstrSetVisaAddrSampleEvent(sbyte* value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
        {
            manager.RaiseIOInstrSetVisaAddrSampleEvent(new string(value));
        }
    }

    /// <summary>
    /// Adds a named driver type with its int value, following the same pattern as the bus-type
    /// additions above.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOInstrAddNidaqDriverTypeEvent(sbyte* type, int value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrAddNidaqDriverTypeEvent(new string(type), value);
    }

    /// <summary>
    /// Selects a driver type by its int value; RaiseIOInstrGetNidaqDriverTypeEvent reads the value
    /// back.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInstrSetNidaqDriverTypeEvent(int value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrSetNidaqDriverTypeEvent(value);
    }

    /// <summary>
    /// Returns -1 without the service.
    /// </summary>
    internal static int SInstrumentManagerInternal_RaiseIOInstrGetNidaqDriverTypeEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return manager.RaiseIOInstrGetNidaqDriverTypeEvent();
        else
            return -1;
    }

    /// <summary>
    /// Returns the driver type as text rather than as its int value, or null without the service.
    /// </summary>
    internal static unsafe sbyte* SInstrumentManagerInternal_RaiseIOInstrGetNidaqDriverTypeStringEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return MarshalAndCopyStringToAnsi(manager.RaiseIOInstrGetNidaqDriverTypeStringEvent());
        return null;
    }

    /// <summary>
    /// Sets the instrument name; RaiseIOInstrAddInstrNameEvent adds a name as a new entry instead.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOInstrSetInstrNameEvent(sbyte* value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrSetInstrNameEvent(new string(value));
    }

    /// <summary>
    /// Each call adds one name, so filling a list of names takes one call per name.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOInstrAddInstrNameEvent(sbyte* value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrAddInstrNameEvent(new string(value));
    }

    /// <summary>
    /// Clears the device list view; nothing is returned.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInstrClearDeviceListViewEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrClearDeviceListViewEvent();
    }

    /// <summary>
    /// Returns the name as a new ANSI copy, or null without the service.
    /// </summary>
    internal static unsafe sbyte* SInstrumentManagerInternal_RaiseIOInstrGetInstrNameEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return MarshalAndCopyStringToAnsi(manager.RaiseIOInstrGetInstrNameEvent());
        return null;
    }

    /// <summary>
    /// The alias string is copied into managed form before being passed on.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOInstrSetVisaAliasEvent(sbyte* value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrSetVisaAliasEvent(new string(value));
    }

    /// <summary>
    /// Returns the alias as an ANSI copy, or null without the service.
    /// </summary>
    internal static unsafe sbyte* SInstrumentManagerInternal_RaiseIOInstrGetVisaAliasEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return MarshalAndCopyStringToAnsi(manager.RaiseIOInstrGetVisaAliasEvent());
        return null;
    }

    /// <summary>
    /// Passes the board number on as a plain int.
    /// </summary>
    internal static void SInstrumentManagerInternal_RaiseIOInstrSetBoardNumberEvent(int value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrSetBoardNumberEvent(value);
    }

    /// <summary>
    /// Returns -1 without the service, in line with the other int getters here.
    /// </summary>
    internal static int SInstrumentManagerInternal_RaiseIOInstrGetBoardNumberEvent()
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            return manager.RaiseIOInstrGetBoardNumberEvent();
        else
            return -1;
    }

    /// <summary>
    /// Unlike the other address setter that takes an int, this one takes its address as a string,
    /// converted from the native buffer before the call.
    /// </summary>
    internal static unsafe void SInstrumentManagerInternal_RaiseIOInstrSetNidaqAddressEvent(sbyte* value)
    {
        IInstrumentManagerInternal manager = (IInstrumentManagerInternal)ServiceManager.Instance.GetService(typeof(SInstrumentManagerInternal));
        if (manager != null)
            manager.RaiseIOInstrSetNidaqAddressEvent(new string(value));
    }
}
