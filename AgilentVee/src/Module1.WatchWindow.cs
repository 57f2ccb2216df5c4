/*
 * Static entry points that take raw pointers and null-terminated ANSI strings from native code and
 * forward watch-window requests to managed services. Most methods turn each sbyte* into a string,
 * cast node pointers to IntPtr, and look up the internal watch-window service from ServiceManager
 * on every call. When the service is missing they do nothing or return a fixed fallback. The enum
 * and value lookups first go through the Vee2Net wrapper's assembly reflector, and the two Show
 * methods raise view commands through the command bar manager. No state is kept between calls.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// The result is marshaled as a single byte for the native caller. It is true only when the
    /// reflector finds enum names, the service exists, and SetValueLimitsOfEnum itself returns
    /// true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool WatchWindowSetValueLimitsOfEnum(void* pIUnk, sbyte* fieldName, int aTreeGridView)
    {
        // new string(sbyte*) reads bytes up to the first zero byte and decodes them with the
        // default ANSI code page, so fieldName must be null-terminated.
        string restOfPath = new string(fieldName);
        System.IntPtr unknownPtr = (System.IntPtr)pIUnk;
        string [] enumNames = Agilent.Vee.Vee2NetInterop.Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetAssemblyReflector().GetEnumNames(unknownPtr, restOfPath);
        // A null result from the reflector skips the service lookup entirely and falls through to
        // false.
        if (enumNames != null)
        {
            Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
            // A missing watch-window service also yields false, so the caller cannot tell this
            // case from a failed reflector lookup.
            if (WatchWindow != null)
                return WatchWindow.SetValueLimitsOfEnum(enumNames, aTreeGridView);
        }
        return false;
    }

    /// <summary>
    /// Returns the reflector's value text as a newly marshaled ANSI buffer, or a null pointer when
    /// the reflector returns null.
    /// </summary>
    internal unsafe static sbyte* WatchWindowGetValueOfDotNetObject(void* pIUnk, sbyte* restOfPath, sbyte* pathSeparator)
    {
        string restOfPathText = new string(restOfPath);
        // The separator is decoded the same way as the path and handed to the reflector unchanged
        // alongside it.
        string pathSeparatorText = new string(pathSeparator);
        System.IntPtr unknownPtr = (System.IntPtr)pIUnk;
        string dotNetObjValue = Agilent.Vee.Vee2NetInterop.Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetAssemblyReflector().GetValueFromDotNetObject(unknownPtr, restOfPathText, pathSeparatorText);
        // Any non-null string, including an empty one, is marshaled and returned.
        if (dotNetObjValue != null)
            return MarshalAndCopyStringToAnsi(dotNetObjValue); 
        return null;
    }

    internal unsafe static void WatchWindowAddChildOfArray(void* aParentVeeTreeNode, sbyte* aType, int arraySize, int* dimList, int dimension, [MarshalAs(UnmanagedType.U1)] bool readOnly, int dataType)
    {
        // Copies the native dimension sizes into a managed array, so dimList must hold at least
        // `dimension` ints. For example, dimension 2 with dimList {3, 4} gives {3, 4}. Dimension 0
        // gives an empty array and reads nothing, and a negative dimension makes the array
        // allocation throw OverflowException.
        int[] dimSizeArray= new int[dimension];
        for (int i = 0; i < dimension; ++i)
            dimSizeArray[i] = dimList[i];
            
        // The copy above runs before this lookup, so dimList is read even when no watch window is
        // registered.
        Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
        if (WatchWindow != null)
        {
            // The parent node pointer is never dereferenced here and is passed on unchanged as an
            // IntPtr.
            System.IntPtr existingNode = (System.IntPtr)aParentVeeTreeNode;
            WatchWindow.AddChildOfArray(existingNode, new string(aType), arraySize, dimSizeArray, dimension, readOnly, dataType);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool WatchWindowNeedUpdateChildNode(void* aParentVeeTreeNode)
    {
        Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
        if (WatchWindow != null)
        {
            System.IntPtr existingNode = (System.IntPtr)aParentVeeTreeNode;
            return WatchWindow.NeedUpdateChildNode(existingNode);
        }
        // Without the service the answer defaults to true, unlike the false fallbacks of
        // HasFakeChild and SetValueLimitsOfEnum.
        return true;
    }

    internal unsafe static void WatchWindowSetNeedUpdateChildNodeFlag(void* aParentVeeTreeNode, [MarshalAs(UnmanagedType.U1)] bool flag)
    {
        Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
        if (WatchWindow != null)
        {
            System.IntPtr existingNode = (System.IntPtr)aParentVeeTreeNode;
            WatchWindow.SetNeedUpdateChildNodeFlag(existingNode, flag);
        }
    }

    /// <summary>
    /// The item is identified by its root and child node names and a tree grid view id rather than
    /// by a node pointer.
    /// </summary>
    internal unsafe static void WatchWindowHighLightItem(int aTreeGridView, sbyte* rootNodeName, sbyte* childNodeName)
    {
        Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
        if (WatchWindow != null)
        {
            WatchWindow.HighLightItem(aTreeGridView, new string(rootNodeName), new string(childNodeName));
        }
    }

    internal unsafe static void WatchWindowSetNodeIconType(void* aExistingNodeGCHandle, int iconType)
    {
        Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
        if (WatchWindow != null)
        {
            System.IntPtr existingNode = (System.IntPtr)aExistingNodeGCHandle;
            WatchWindow.SetNodeIconType(existingNode, iconType);
        }
    }

    internal unsafe static void WatchWindowDeleteChildNodes(void* aExistingNodeGCHandle)
    {
        Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
        if (WatchWindow != null)
        {
            System.IntPtr existingNode = (System.IntPtr)aExistingNodeGCHandle;
            WatchWindow.DeleteChildNodes(existingNode);
        }
    }

    internal unsafe static void WatchWindowSetNodeDataType(void* aExistingNodeGCHandle, int dataType)
    {
        Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
        if (WatchWindow != null)
        {
            System.IntPtr existingNode = (System.IntPtr)aExistingNodeGCHandle;
            WatchWindow.SetNodeDataType(existingNode, dataType);
        }
    }

    /// <summary>
    /// numChildNodes is forwarded unchanged to AddFakeChild, and the call is silently dropped when
    /// the service is missing.
    /// </summary>
    internal unsafe static void WatchWindowAddFakeChild(int aTreeGridView, void* parentNodeGCHandle, int numChildNodes)
    {
        Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
        if (WatchWindow != null)
        {
            System.IntPtr parentNode = (System.IntPtr)parentNodeGCHandle;
            WatchWindow.AddFakeChild(aTreeGridView, parentNode, numChildNodes);
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool WatchWindowHasFakeChild(void* parentNodeGCHandle)
    {
        Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
        if (WatchWindow != null)
        {
            System.IntPtr parentNode = (System.IntPtr)parentNodeGCHandle;
            return WatchWindow.HasFakeChild(parentNode);
        }
        // Reports no fake child when the service is missing.
        return false;
    }

    internal unsafe static void WatchWindowClearFakeChildFlag(void* parentNodeGCHandle)
    {
        Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
        if (WatchWindow != null)
        {
            System.IntPtr parentNode = (System.IntPtr)parentNodeGCHandle;
            WatchWindow.ClearFakeChildFlag(parentNode);
        }
    }

    /// <summary>
    /// Unlike the other methods, this goes through the command bar manager and raises a named
    /// command instead of calling the watch window directly.
    /// </summary>
    internal static void WatchWindowShowVariables()
    {
        Agilent.Vee.ObjectModel.ICommandBarManager commandBarMgr = (Agilent.Vee.ObjectModel.ICommandBarManager)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SCommandBarManager));
        if (commandBarMgr != null)
            commandBarMgr.RaiseCommand("View.WatchWindow.Variable");
    }

    /// <summary>
    /// Same pattern as WatchWindowShowVariables, with the terminal command string.
    /// </summary>
    internal static void WatchWindowShowTerminals()
    {
        Agilent.Vee.ObjectModel.ICommandBarManager commandBarMgr = (Agilent.Vee.ObjectModel.ICommandBarManager)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SCommandBarManager));
        if (commandBarMgr != null)
            commandBarMgr.RaiseCommand("View.WatchWindow.Terminal");
    }

    /// <summary>
    /// windowType is forwarded unchanged, and nothing happens when the watch-window service is not
    /// registered.
    /// </summary>
    internal static void WatchWindowDisableWhenRunning(int windowType)
    {
        Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
        if (WatchWindow != null)
            WatchWindow.DisableWhenRunning(windowType);
	}
}
