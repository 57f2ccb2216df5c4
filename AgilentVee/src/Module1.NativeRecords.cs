using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32;
using Agilent.Vee.VeerunInterop;
using vee = Veemix85.VeeDefs.vee;

internal partial class Module1
{
	// The C runtime, declared like _get_osfhandle in Module1.FilesFindAndFunctionBrowser.cs.
	// Sizes are size_t, which is 64 bits here.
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

	// The IntelliPrompt member-list pool that SetupIntelliPromptMemberListPool allocates, its
	// first entry, and the number of entries in it.
	internal static unsafe _IntelliPromptMemberListPoolItem* memberListPool;
	internal static unsafe _IntelliPromptMemberListPoolItem* memberListPoolFirst;
	internal static int memberListPoolSize;

	/// <summary>
	/// The member's string: its signature when decorated, else its name. The caller owns the
	/// returned copy.
	/// </summary>
	internal static unsafe sbyte* stringForAssemblyMember(vee.tagASSEMTYPEINFO* pAssemblyTypeInfo, vee.tagASSEMBROWSEINFO* pAssemblyBI, bool bDecorated)
	{
		AssemblyReflector ar = Agilent.Vee.Vee2NetInterop.Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetAssemblyReflector();
		return MarshalAndCopyStringToAnsi(ar.QueryMemberTypeString((IntPtr)pAssemblyBI->pMemberInfo, bDecorated ? tagBROWSEKIND.BK_SIGNATURE : tagBROWSEKIND.BK_NAME));
	}

	/// <summary>
	/// Fills the record from what the reflector read: the version, locale and description where
	/// the record has none, and the lists of types, structs and enums with their member records.
	/// </summary>
	internal static unsafe void ManagedToUnmanagedAssemblyInfo(ManagedAssemblyInfo mai, vee.tagASSEMBLYINFO* pAssemblyInfo)
	{
		pAssemblyInfo->wMajorVersion = (ushort)mai.Version.Major;
		pAssemblyInfo->wMinorVersion = (ushort)mai.Version.Minor;
		pAssemblyInfo->wBuildNumber = (ushort)mai.Version.Build;
		if (pAssemblyInfo->szLocale == null)
			pAssemblyInfo->szLocale = MarshalAndCopyStringToAnsi(mai.Culture);
		if (pAssemblyInfo->szDescription == null)
			pAssemblyInfo->szDescription = MarshalAndCopyStringToAnsi(mai.Description);
		freeAssemblyTypeList(pAssemblyInfo->pTypes);
		freeAssemblyTypeList(pAssemblyInfo->pStructs);
		freeAssemblyTypeList(pAssemblyInfo->pEnums);
		pAssemblyInfo->pTypes = unmanagedTypeList(mai.Types);
		pAssemblyInfo->pStructs = unmanagedTypeList(mai.Structs);
		pAssemblyInfo->pEnums = unmanagedTypeList(mai.Enums);
	}

	internal static unsafe vee.tagASSEMTYPEINFO* unmanagedTypeList(ManagedTypeInfo[] types)
	{
		vee.tagASSEMTYPEINFO* pFirst = null;
		vee.tagASSEMTYPEINFO** ppNext = &pFirst;
		foreach (ManagedTypeInfo type in types)
		{
			vee.tagASSEMTYPEINFO* pType = (vee.tagASSEMTYPEINFO*)calloc(1, (ulong)sizeof(vee.tagASSEMTYPEINFO));
			if (pType == null) throw new OutOfMemoryException();
			pType->pszTypeAQN = MarshalAndCopyStringToAnsi(type.FullName);
			pType->GcHandle = type.Handle.ToPointer();
			vee.tagASSEMBROWSEINFO** ppMember = &pType->BITable;
			foreach (ManagedMemberInfo member in type.Members)
			{
				vee.tagASSEMBROWSEINFO* pMember = (vee.tagASSEMBROWSEINFO*)calloc(1, (ulong)sizeof(vee.tagASSEMBROWSEINFO));
				if (pMember == null) throw new OutOfMemoryException();
				pMember->pszMemberName = MarshalAndCopyStringToAnsi(member.Name);
				pMember->pMemberInfo = member.Handle.ToPointer();
				pMember->uTypeKinds = member.Kinds;
				*ppMember = pMember;
				ppMember = &pMember->pNext;
			}
			*ppNext = pType;
			ppNext = &pType->pNext;
		}
		return pFirst;
	}

	/// <summary>
	/// Rebuilds the record's sorted tree of the namespaces its types are in, and their count.
	/// </summary>
	internal static unsafe void updateNamespaceTree(vee.tagASSEMBLYINFO* pAssemblyInfo)
	{
		freeNameTreeNode(pAssemblyInfo->pNamespaceTree);
		pAssemblyInfo->pNamespaceTree = null;
		pAssemblyInfo->uTotalNamespaces = 0;
		foreach (IntPtr list in new[] { (IntPtr)pAssemblyInfo->pTypes, (IntPtr)pAssemblyInfo->pStructs, (IntPtr)pAssemblyInfo->pEnums })
		{
			for (vee.tagASSEMTYPEINFO* pType = (vee.tagASSEMTYPEINFO*)list; pType != null; pType = pType->pNext)
			{
				string typeName = new string(pType->pszTypeAQN);
				int lastDot = typeName.LastIndexOf('.');
				if (lastDot > 0)
					pAssemblyInfo->pNamespaceTree = insertNameTreeNode(pAssemblyInfo->pNamespaceTree, typeName.Substring(0, lastDot), &pAssemblyInfo->uTotalNamespaces);
			}
		}
	}

	internal static unsafe vee.tagNameTreeNode* insertNameTreeNode(vee.tagNameTreeNode* pNode, string name, uint* pCount)
	{
		if (pNode == null)
		{
			pNode = (vee.tagNameTreeNode*)calloc(1, (ulong)sizeof(vee.tagNameTreeNode));
			if (pNode == null) throw new OutOfMemoryException();
			pNode->textName = MarshalAndCopyStringToAnsi(name);
			(*pCount)++;
			return pNode;
		}
		int order = string.CompareOrdinal(name, new string(pNode->textName));
		if (order < 0)
			pNode->szLeftName = insertNameTreeNode(pNode->szLeftName, name, pCount);
		else if (order > 0)
			pNode->szRightName = insertNameTreeNode(pNode->szRightName, name, pCount);
		return pNode;
	}

	/// <summary>
	/// Reads a type library's registration under its HKCR\TypeLib\{GUID} key: the version
	/// subkey at the index, its description, and the locale and path of its first Win32 file.
	/// False when the key has no such version.
	/// </summary>
	internal static unsafe bool getBasicInteropAssemblyInfoFromRegKey(RegistryKey typelibKey, vee.tagASSEMBLYINFO* pAssemblyInfo, int index)
	{
		string[] versions = typelibKey.GetSubKeyNames();
		if (index >= versions.Length)
			return false;
		using (RegistryKey versionKey = typelibKey.OpenSubKey(versions[index]))
		{
			string[] numbers = versions[index].Split('.');
			pAssemblyInfo->wMajorVersion = Convert.ToUInt16(numbers[0], 16);
			pAssemblyInfo->wMinorVersion = numbers.Length > 1 ? Convert.ToUInt16(numbers[1], 16) : (ushort)0;
			pAssemblyInfo->szDescription = MarshalAndCopyStringToAnsi(versionKey.GetValue("") as string);
			foreach (string locale in versionKey.GetSubKeyNames())
			{
				using (RegistryKey win32Key = versionKey.OpenSubKey(locale + "\\win32"))
				{
					if (win32Key != null && pAssemblyInfo->szFullPath == null)
					{
						pAssemblyInfo->szLocale = MarshalAndCopyStringToAnsi(locale);
						pAssemblyInfo->szFullPath = MarshalAndCopyStringToAnsi(win32Key.GetValue("") as string);
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Appends to the direct assembly's list each record of the other list that it does not hold
	/// yet, by display name; the others are freed, and named in a caution when asked.
	/// </summary>
	internal static unsafe void mergeAssemblyInfo(vee.tagASSEMBLYINFO* pDirectAssembly, vee.tagASSEMBLYINFO* pIndirectAssemblies, bool bReportCaution)
	{
		vee.tagASSEMBLYINFO* pTail = pDirectAssembly;
		while (pTail->pNext != null)
			pTail = pTail->pNext;
		bool bSkipped = false;
		vee.tagASSEMBLYINFO* pNext;
		for (vee.tagASSEMBLYINFO* pCur = pIndirectAssemblies; pCur != null; pCur = pNext)
		{
			pNext = pCur->pNext;
			pCur->pNext = null;
			if (isAssemblyPresent(pDirectAssembly, pCur) != null)
			{
				if (bReportCaution)
					VeerunNativeMethods.addCautionInfo(new string(pCur->pszDisplayName));
				bSkipped = true;
				freeAssemblyInfo(pCur);
			}
			else
			{
				pTail->pNext = pCur;
				pTail = pCur;
			}
		}
		if (bReportCaution && bSkipped)
			VeerunNativeMethods.reportCaution("These assemblies are referenced already:");
	}

	/// <summary>
	/// Frees what the record points to and nulls it: its strings, its type lists with their member
	/// records, and its namespace tree. The record itself stays.
	/// </summary>
	internal static unsafe void freeAssemblyInfoGuts(vee.tagASSEMBLYINFO* pAssemblyInfo)
	{
		if (pAssemblyInfo == null)
			return;
		free(pAssemblyInfo->pszName);
		free(pAssemblyInfo->pszDisplayName);
		free(pAssemblyInfo->pszAsmyLocation);
		free(pAssemblyInfo->pszGuid);
		free(pAssemblyInfo->pszFullAsmyLocation);
		free(pAssemblyInfo->pszFullHelpFilename);
		free(pAssemblyInfo->szLocale);
		free(pAssemblyInfo->szDescription);
		pAssemblyInfo->pszName = pAssemblyInfo->pszDisplayName = pAssemblyInfo->pszAsmyLocation = null;
		pAssemblyInfo->pszGuid = pAssemblyInfo->pszFullAsmyLocation = pAssemblyInfo->pszFullHelpFilename = null;
		pAssemblyInfo->szLocale = pAssemblyInfo->szDescription = null;
		freeAssemblyTypeList(pAssemblyInfo->pTypes);
		freeAssemblyTypeList(pAssemblyInfo->pStructs);
		freeAssemblyTypeList(pAssemblyInfo->pEnums);
		pAssemblyInfo->pTypes = pAssemblyInfo->pStructs = pAssemblyInfo->pEnums = null;
		freeNameTreeNode(pAssemblyInfo->pNamespaceTree);
		pAssemblyInfo->pNamespaceTree = null;
		pAssemblyInfo->uTotalNamespaces = 0;
	}

	/// <summary>Frees a list of type records with their names and member records.</summary>
	internal static unsafe void freeAssemblyTypeList(vee.tagASSEMTYPEINFO* pType)
	{
		vee.tagASSEMTYPEINFO* pNext;
		for (; pType != null; pType = pNext)
		{
			pNext = pType->pNext;
			free(pType->pszTypeAQN);
			freeAssemblyBrowseInfoList(pType->BITable);
			freeAssemblyTypeInfo(pType);
		}
	}

	internal static unsafe void freeAssemblyClassInfo(void* pAssemblyClassInfo)
	{
		free(pAssemblyClassInfo);
	}

	/// <summary>
	/// Copies each assembly file of the list into the folder, unless a file of its name is there
	/// already; a failure is reported as a caution and the next file is tried.
	/// </summary>
	internal static unsafe void copyAssembliesToDirectory(vee.tagASSEMBLYINFO* pHead, sbyte* pszDirectory)
	{
		string dirPath = new string(pszDirectory);
		for (vee.tagASSEMBLYINFO* pCur = pHead; pCur != null; pCur = pCur->pNext)
		{
			sbyte* pszFileName = pCur->pszGuid != null ? pCur->pszFullAsmyLocation : pCur->pszAsmyLocation;
			if (pszFileName == null)
				continue;
			try
			{
				string source = new string(pszFileName);
				string destination = Path.Combine(dirPath, Path.GetFileName(source));
				if (!File.Exists(destination))
					File.Copy(source, destination);
			}
			catch (Exception e)
			{
				reportAssemblyCopyCaution(e, dirPath, pszFileName);
			}
		}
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

	/// <summary>
	/// The length in bytes, without the terminator, of the native copy that
	/// MarshalAndCopyStringToAnsiBuffer writes: one character may take more than one byte.
	/// </summary>
	internal static unsafe int ansiByteCount(string managedStr)
	{
		IntPtr hGlobal = Marshal.StringToHGlobalAnsi(managedStr);
		int count = 0;
		while (((sbyte*)hGlobal)[count] != 0)
			count++;
		Marshal.FreeHGlobal(hGlobal);
		return count;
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
