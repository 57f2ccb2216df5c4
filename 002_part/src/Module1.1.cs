using System;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32;
using vee = Veemix85.VeeDefs.vee;

internal partial class Module1
{
	// The C runtime, declared like _get_osfhandle in Module1.5.cs. Sizes are size_t, which is
	// 64 bits here.
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* malloc(ulong size);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* calloc(ulong count, ulong size);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void free(void* memblock);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int strcpy_s(sbyte* dest, ulong size, sbyte* src);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int strncpy_s(sbyte* dest, ulong size, sbyte* src, ulong count);

	[DllImport("msvcrt.dll", EntryPoint = "_stricmp", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int stricmp(sbyte* string1, sbyte* string2);

	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int* _errno();

	[DllImport("msvcrt.dll", EntryPoint = "strchr", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* nativeStrchr(sbyte* str, int c);

	[DllImport("msvcrt.dll", EntryPoint = "strrchr", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte* nativeStrrchr(sbyte* str, int c);

	// The IntelliPrompt member-list pool: fx is the pool SetupIntelliPromptMemberListPool
	// allocates, fy the number of entries in it and fw the pool's first entry.
	internal static unsafe _IntelliPromptMemberListPoolItem* fx;
	internal static unsafe _IntelliPromptMemberListPoolItem* fw;
	internal static int fy;

	internal static unsafe sbyte* stringForAssemblyMember(vee.tagASSEMTYPEINFO* pAssemblyTypeInfo, vee.tagASSEMBROWSEINFO* pAssemblyBI, bool bDecorated)
	{
		throw new NotImplementedException("issue 13");
	}

	internal static unsafe void ManagedToUnmanagedAssemblyInfo(ManagedAssemblyInfo mai, vee.tagASSEMBLYINFO* pAssemblyInfo)
	{
		throw new NotImplementedException("issue 12");
	}

	internal static unsafe void updateNamespaceTree(vee.tagASSEMBLYINFO* pAssemblyInfo)
	{
		throw new NotImplementedException("issue 12");
	}

	internal static unsafe bool getBasicInteropAssemblyInfoFromRegKey(RegistryKey typelibKey, vee.tagASSEMBLYINFO* pAssemblyInfo, int index)
	{
		throw new NotImplementedException("issue 12");
	}

	internal static unsafe void mergeAssemblyInfo(vee.tagASSEMBLYINFO* pDirectAssembly, vee.tagASSEMBLYINFO* pIndirectAssemblies, bool bReportCaution)
	{
		throw new NotImplementedException("issue 12");
	}

	internal static unsafe void freeAssemblyInfoGuts(vee.tagASSEMBLYINFO* pAssemblyInfo)
	{
		throw new NotImplementedException("issue 12");
	}

	internal static unsafe void freeAssemblyClassInfo(void* pAssemblyClassInfo)
	{
		throw new NotImplementedException("issue 12");
	}

	internal static unsafe void copyAssembliesToDirectory(vee.tagASSEMBLYINFO* pHead, sbyte* pszDirectory)
	{
		throw new NotImplementedException("issue 12");
	}

	/// <summary>
	/// Adds a root node to the watch window's view and returns the GC handle the engine keeps for
	/// it, or null when the watch window service is missing.
	/// </summary>
	internal static unsafe void* WatchWindowAddRootNode(int aTreeGridView, sbyte* name, sbyte* value, sbyte* type, [MarshalAs(UnmanagedType.U1)] bool readOnly)
	{
		Agilent.Vee.Ide.Services.IWatchWindowInternal WatchWindow = (Agilent.Vee.Ide.Services.IWatchWindowInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SWatchWindowInternal));
		if (WatchWindow != null)
			return WatchWindow.AddRootNode(aTreeGridView, new string(name), new string(value), new string(type), readOnly).ToPointer();
		return null;
	}

	/// <summary>
	/// The main window's handle, or null when no window manager is registered.
	/// </summary>
	internal static unsafe void* SWindowManager_ApplicationWindowHandle()
	{
		Agilent.Vee.Ide.Services.IWindowManagerInternal windowManager = (Agilent.Vee.Ide.Services.IWindowManagerInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SWindowManager));
		if (windowManager == null)
			return null;
		return windowManager.ApplicationWindowHandle.ToPointer();
	}
}

/// <summary>One entry of the IntelliPrompt member-list pool, filled by the engine.</summary>
internal unsafe struct _IntelliPromptMemberListPoolItem
{
	internal sbyte* pName;
	internal int imageIndex;
	internal sbyte* pDescription;
	internal sbyte* pParamterList;
}

// Native COM interfaces and window handles, which managed code only passes on as pointers.
internal struct IUnknown { }
internal struct IDispatch { }
internal struct HWND__ { }
