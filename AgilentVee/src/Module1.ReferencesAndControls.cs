/*
 * Connects native VEE code, which passes raw pointers, native-allocated ANSI strings and linked
 * lists of tagASSEMBLYINFO records, to the managed Vee2Net object reached through the global
 * g_vee2NetWrapper. One group of methods builds, copies, merges and frees assembly reference
 * records. It uses the AssemblyReflector to list what an assembly refers to, and the registry to
 * replace COM type library references with registry data. Another group wraps Vee2Net calls for
 * .NET controls, containers, GC handles and selection dialogs, turning pointers into IntPtr and
 * returning strings as newly allocated ANSI copies. The rest are small helpers for the registry,
 * the network and launching external tools, and records built here are released with the free
 * helpers in this file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using static Veemix85.VeeDefs.vee;

using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Vee2NetInterop;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.ErrorManagement;

internal partial class Module1
{
	/// <summary>
	/// Makes a deep copy of one record. Each string is duplicated with strcopy so the copy owns its
	/// own buffers, and pNext stays null from calloc, so only this node is copied and never the
	/// rest of its list. A null input returns null, and a failed allocation throws
	/// OutOfMemoryException.
	/// </summary>
	internal static unsafe tagASSEMBLYINFO *copyAssemblyInfo(tagASSEMBLYINFO *pAssemblyInfo) {
		if(pAssemblyInfo == null) return null;
		tagASSEMBLYINFO *pCopy = (tagASSEMBLYINFO *) calloc(1, (uint)sizeof(tagASSEMBLYINFO));
		if(pCopy == null) throw new System.OutOfMemoryException();
		pCopy->szName = strcopy(pAssemblyInfo->szName);
		pCopy->szDisplayName = strcopy(pAssemblyInfo->szDisplayName);
		pCopy->szLocale = strcopy(pAssemblyInfo->szLocale);
		pCopy->szPublicKey = strcopy(pAssemblyInfo->szPublicKey);
		pCopy->szDescription = strcopy(pAssemblyInfo->szDescription);
		pCopy->szFullPath = strcopy(pAssemblyInfo->szFullPath);
		pCopy->szOriginatorRegKeyName = strcopy(pAssemblyInfo->szOriginatorRegKeyName);
		pCopy->bIsPrimaryInterop = pAssemblyInfo->bIsPrimaryInterop;
		pCopy->wMajorVersion = pAssemblyInfo->wMajorVersion;
		pCopy->wMinorVersion = pAssemblyInfo->wMinorVersion;
		pCopy->wBuildNumber = pAssemblyInfo->wBuildNumber;
		return pCopy;
	}
	
	/// <summary>
	/// Converts a COM type library record into an assembly record. The library GUID goes into
	/// szPublicKey, which this file uses to mark a record as a type library rather than a plain
	/// assembly, and dateWritten is kept in wBuildNumber. Fields with no counterpart, such as
	/// szDisplayName and szLocale, stay null from calloc.
	/// </summary>
	internal static unsafe tagASSEMBLYINFO *copyTypeLibInfoToAssemblyInfo(tagTYPELIBINFO *pTLibInfo) {
		if(pTLibInfo == null) return null;
		tagASSEMBLYINFO*pCopy = (tagASSEMBLYINFO *) calloc(1, (uint)sizeof(tagASSEMBLYINFO));
		if(pCopy == null) throw new System.OutOfMemoryException();
		pCopy->szPublicKey = strcopy(pTLibInfo->szGuid);
		pCopy->szName = strcopy(pTLibInfo->szName);
		pCopy->szDescription = strcopy(pTLibInfo->szDescription);
		pCopy->szFullPath = strcopy(pTLibInfo->szFullPath);
		pCopy->wMajorVersion = pTLibInfo->wMajorVersion;
		pCopy->wMinorVersion = pTLibInfo->wMinorVersion;
		pCopy->wBuildNumber = pTLibInfo->dateWritten;
		return pCopy;
	}
	
	/// <summary>
	/// Builds a new linked list with one record per assembly that the reflector reports
	/// pDirectAssembly refers to. For each record carrying a GUID, the registry is consulted, and
	/// if it knows the type library, a registry-based record takes the reflected one's place. The
	/// caller owns the returned list and frees it with freeAssemblyInfoList. A null result means
	/// nothing was reported or the first record failed.
	/// </summary>
	internal static unsafe tagASSEMBLYINFO *getIndirectlyReferencedAssemblyInfos(tagASSEMBLYINFO *pDirectAssembly, bool isIVICOM) {
		tagASSEMBLYINFO *pFirst=null, pPrev=null;
		tagASSEMBLYINFO *pAssemblyInfo = null, pTLibInfo = null;

		AssemblyReflector reflector = TryAndGetAssemblyReflector(Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject());
		try {
			// Any exception, including out of memory, is swallowed below and the records linked so
			// far are returned, so callers can get a partial list. The assembly is loaded from its
			// file first, so that what it refers to is looked for beside it.
			reflector.LoadAssembly(new String(pDirectAssembly->szDisplayName), new String(pDirectAssembly->szPublicKey != null ? pDirectAssembly->szOriginatorRegKeyName : pDirectAssembly->szFullPath));
			ManagedAssemblyInfo[] assemblyInfos = reflector.QueryBasicReferencedAssemblyInfos(new String(pDirectAssembly->szDisplayName), isIVICOM);
			// A null answer returns before anything has been allocated.
			if(assemblyInfos == null) return null;
			ManagedAssemblyInfo assemblyInfo;
			for(int i = 0, iLen = assemblyInfos.Length; i < iLen; ++i)  {
				pAssemblyInfo = (tagASSEMBLYINFO *) calloc(1, (uint)sizeof(tagASSEMBLYINFO));
				if(pAssemblyInfo == null) throw new System.OutOfMemoryException();
				assemblyInfo = assemblyInfos[i];
				// Example: a reference without a GUID stores its file name in szFullPath. A
				// reference with a GUID stores the GUID in szPublicKey and its file name in
				// szOriginatorRegKeyName, matching the convention read when the assembly is loaded
				// above.
				if(assemblyInfo.Guid == null) {
					pAssemblyInfo->szFullPath = MarshalAndCopyStringToAnsi(assemblyInfo.FileName);
				}
				else {
					pAssemblyInfo->szPublicKey = MarshalAndCopyStringToAnsi(assemblyInfo.Guid);
					pAssemblyInfo->szOriginatorRegKeyName = MarshalAndCopyStringToAnsi(assemblyInfo.FileName);
				}
				pAssemblyInfo->bIsPrimaryInterop = assemblyInfo.IsPrimaryInterop;
				pAssemblyInfo->szDisplayName = MarshalAndCopyStringToAnsi(assemblyInfo.DisplayName);
				pAssemblyInfo->szName = MarshalAndCopyStringToAnsi(assemblyInfo.Name);
				pAssemblyInfo->szDescription = MarshalAndCopyStringToAnsi(assemblyInfo.Description);
				// For type library references, a second record is filled from the registry key
				// named by the GUID under the TypeLib root.
				if(pAssemblyInfo->szPublicKey != null) {
					pTLibInfo = (tagASSEMBLYINFO *) calloc(1, (uint)sizeof(tagASSEMBLYINFO));
					if(pTLibInfo == null) throw new System.OutOfMemoryException();
					RegistryKey typelibKey;

					// Scan registry entries under HKCR\typelib\{GUID}
					RegistryKey typelibRoot = Registry.ClassesRoot.OpenSubKey("TypeLib");
					if(typelibRoot != null) {
						typelibKey = typelibRoot.OpenSubKey(new String(pAssemblyInfo->szPublicKey));
						if(typelibKey != null) {
							if(getBasicInteropAssemblyInfoFromRegKey(typelibKey, pTLibInfo, 0)) {
								// The registry record is completed from the reflected one. The
								// GUID is always copied; display name, locale, file name field and
								// name are copied only where the registry left them empty. The
								// reflected record is then freed, and the registry one is linked
								// in its place.
								pTLibInfo->szPublicKey = strcopy(pAssemblyInfo->szPublicKey);
								if(pTLibInfo->szDisplayName == null) {
									pTLibInfo->szDisplayName = strcopy(pAssemblyInfo->szDisplayName);
								}
								if(pTLibInfo->szLocale == null) {
									pTLibInfo->szLocale = strcopy(pAssemblyInfo->szLocale);
								}
								if(pTLibInfo->szOriginatorRegKeyName == null) {
									pTLibInfo->szOriginatorRegKeyName = strcopy(pAssemblyInfo->szOriginatorRegKeyName);
								}
								if(pTLibInfo->szName == null) {
									pTLibInfo->szName = strcopy(pAssemblyInfo->szName);
								}
								freeAssemblyInfo(pAssemblyInfo);
								pAssemblyInfo = pTLibInfo;
							}
							typelibKey.Close();
						}
						typelibRoot.Close();
					}
					// The reflected record is replaced by the registry-based one only when the
					// registry has the type library; otherwise it is kept and the unused one freed.
					if(pAssemblyInfo != pTLibInfo) freeAssemblyInfo(pTLibInfo);
					// Cleared so that the catch block cannot free a record that is now linked or
					// already freed.
					pTLibInfo = null;
				}
				// Records are appended at the tail. pFirst is set once, by the first record, and
				// pPrev always points at the last linked node.
				if(pAssemblyInfo != null) {
					if(pPrev != null) pPrev->pNext = pAssemblyInfo;
					if(pFirst == null) pFirst = pAssemblyInfo;
					pPrev = pAssemblyInfo;
				}
			}
		}
		catch(System.Exception) {
			// The record being filled is not linked yet, so it and its type library replacement
			// are freed here.
			if(pTLibInfo != pAssemblyInfo) freeAssemblyInfo(pTLibInfo);
			// Once a record is linked, pAssemblyInfo equals pPrev, so only an unlinked record is
			// freed; linked ones stay in the partial list that is returned.
			if(pAssemblyInfo != pPrev) freeAssemblyInfo(pAssemblyInfo);
		}

		return pFirst;
	}

	/// <summary>
	/// Works like getIndirectlyReferencedAssemblyInfos, but has no type library flag and no
	/// registry lookup. Each reflected record is filled further by getAdvancedAssemblyInfo, and the
	/// finished list is merged into pDirectAssembly with mergeAssemblyInfo. An exception at any
	/// point means nothing is merged.
	/// </summary>
	internal static unsafe void mergeIndirectlyReferencedAssemblyInfo(tagASSEMBLYINFO *pDirectAssembly) {
		tagASSEMBLYINFO *pFirst=null, pPrev=null;
		tagASSEMBLYINFO *pAssemblyInfo = null;

		AssemblyReflector reflector = TryAndGetAssemblyReflector(Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject());
		try {
			reflector.LoadAssembly(new String(pDirectAssembly->szDisplayName), new String(pDirectAssembly->szPublicKey != null ? pDirectAssembly->szOriginatorRegKeyName : pDirectAssembly->szFullPath));
			ManagedAssemblyInfo[] assemblyInfos = reflector.QueryBasicReferencedAssemblyInfos(new String(pDirectAssembly->szDisplayName), false);
			if(assemblyInfos == null) return;
			ManagedAssemblyInfo assemblyInfo;
			for(int i = 0, iLen = assemblyInfos.Length; i < iLen; ++i)  {
				pAssemblyInfo = (tagASSEMBLYINFO *) calloc(1, (uint)sizeof(tagASSEMBLYINFO));
				if(pAssemblyInfo == null) throw new System.OutOfMemoryException();
				assemblyInfo = assemblyInfos[i];
				if(assemblyInfo.Guid == null) {
					pAssemblyInfo->szFullPath = MarshalAndCopyStringToAnsi(assemblyInfo.FileName);
				}
				else {
					pAssemblyInfo->szPublicKey = MarshalAndCopyStringToAnsi(assemblyInfo.Guid);
					pAssemblyInfo->szOriginatorRegKeyName = MarshalAndCopyStringToAnsi(assemblyInfo.FileName);
				}
				pAssemblyInfo->bIsPrimaryInterop = assemblyInfo.IsPrimaryInterop;
				pAssemblyInfo->szDisplayName = MarshalAndCopyStringToAnsi(assemblyInfo.DisplayName);
				pAssemblyInfo->szName = MarshalAndCopyStringToAnsi(assemblyInfo.Name);
				pAssemblyInfo->szDescription = MarshalAndCopyStringToAnsi(assemblyInfo.Description);
				// The record is linked only after this call returns, so a failure inside it leaves
				// the record unlinked for the catch block to free.
				getAdvancedAssemblyInfo(pAssemblyInfo, true);
				if(pPrev != null) pPrev->pNext = pAssemblyInfo;
				if(pFirst == null) pFirst = pAssemblyInfo;
				pPrev = pAssemblyInfo;
			}
		}
		catch(System.Exception) {
			// On failure nothing is merged: the records already linked and the one being filled are
			// freed.
			if(pAssemblyInfo != pPrev) freeAssemblyInfo(pAssemblyInfo);
			freeAssemblyInfoList(pFirst);
			return;
		}

		// An empty reference array builds no list, so mergeAssemblyInfo is only called with at
		// least one record.
		if(pFirst != null) {
			mergeAssemblyInfo(pDirectAssembly, pFirst, false);
		}
	}
	
	/// <summary>
	/// Copies the type library side of a record into dest: build number, description, path, GUID
	/// and version, duplicating the strings. It does nothing if either pointer is null.
	/// addAssemblyInfoToTlbInfo copies the complementary fields.
	/// </summary>
	internal static unsafe void addTlbInfoToAssemblyInfo(tagASSEMBLYINFO *dest, tagASSEMBLYINFO *src) {
		if(dest != null && src != null) {
			dest->wBuildNumber = src->wBuildNumber;
			dest->szDescription = strcopy(src->szDescription);
			dest->szFullPath = strcopy(src->szFullPath);
			dest->szPublicKey = strcopy(src->szPublicKey);
			dest->wMajorVersion = src->wMajorVersion;
			dest->wMinorVersion = src->wMinorVersion;
		}
	}
	
	/// <summary>
	/// Copies the assembly side of a record: display name, name, file name field, locale and the
	/// primary interop flag, duplicating the strings. This method has no null test, so both
	/// pointers must be valid.
	/// </summary>
	internal static unsafe void addAssemblyInfoToTlbInfo(tagASSEMBLYINFO *dest, tagASSEMBLYINFO *src) {
		dest->szDisplayName = strcopy(src->szDisplayName);
		dest->szName = strcopy(src->szName);
		dest->szOriginatorRegKeyName = strcopy(src->szOriginatorRegKeyName);
		dest->szLocale = strcopy(src->szLocale);
		dest->bIsPrimaryInterop = src->bIsPrimaryInterop;
	}

	/// <summary>
	/// A null exception means the copy succeeded and nothing is reported, so callers can pass their
	/// caught exception unconditionally. Otherwise caution lines are queued (file and directory, a
	/// blank line, exception type, message), the cancel option is disabled, and one caution is
	/// raised.
	/// </summary>
	internal static unsafe void reportAssemblyCopyCaution(Exception e, String dirPath, sbyte *pszFileName) {
		if(e != null) {
			VeerunNativeMethods.addCautionInfo("Could not copy " + new String(pszFileName) + " to " + dirPath);
			VeerunNativeMethods.addCautionInfo("");
			VeerunNativeMethods.addCautionInfo(e.GetType().FullName);
			VeerunNativeMethods.addCautionInfo(e.Message);
			VeerunNativeMethods.disableCautionCancel();
			VeerunNativeMethods.reportCaution("Failed to save the referenced .NET assemblies with the VEE program.");
		}
	}

	internal static unsafe void copyAssembliesToAppBase(tagASSEMBLYINFO *pHead) {
		// The app base directory is copied into an ANSI buffer for the native copy routine and
		// freed right after. The list itself is not changed here.
		sbyte *pszAppBaseDir = MarshalAndCopyStringToAnsi(Vee2NetWrapper.g_vee2NetWrapper.GetAppBaseDir());
		copyAssembliesToDirectory(pHead, pszAppBaseDir);
		free(pszAppBaseDir);
	}

	/// <summary>
	/// The returned ANSI string is newly allocated and belongs to the caller.
	/// </summary>
	internal static unsafe sbyte *getTypeNameFromTypeIntPtr(void *intPtrType) {
		AssemblyReflector reflector = TryAndGetAssemblyReflector(Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject());
		return MarshalAndCopyStringToAnsi(reflector.GetTypeNameFromTypeIntPtr(new IntPtr(intPtrType)));
	}

	/// <summary>
	/// Returns null both when the reflector finds no name and when it throws, so callers cannot
	/// tell these cases apart.
	/// </summary>
	internal static unsafe sbyte* GetAssemblyQualifiedTypeName(String typeName, String assemblyDisplayName) {
		AssemblyReflector reflector = TryAndGetAssemblyReflector(Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject());
		try {
			String assemblyQualifiedTypeName = reflector.GetAssemblyQualifiedTypeName(typeName, assemblyDisplayName);
			if(assemblyQualifiedTypeName != null)
				return MarshalAndCopyStringToAnsi(assemblyQualifiedTypeName);
			return null;
		}
		catch(Exception) {
		}
		return null;
	}

	/// <summary>
	/// Always returns null so callers can clear their field in the same statement, as
	/// freeAssemblyTypeInfo does with GcHandle.
	/// </summary>
	internal static unsafe void *freeGCHandle(void *pGCHandle) {
		if(pGCHandle != null) {
			AssemblyReflector reflector = TryAndGetAssemblyReflector(Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject());
			reflector.FreeGCHandle(new IntPtr(pGCHandle));
		}
		return null;
	}

	/// <summary>
	/// Releases a type info record and everything it owns: the class info text, the managed GC
	/// handle (through the reflector) and the class info record, then the record itself. Each owned
	/// pointer is nulled once it is released.
	/// </summary>
	internal static unsafe void freeAssemblyTypeInfo(tagASSEMTYPEINFO *pTypeInfo) {
		if(pTypeInfo != null) {
			if(pTypeInfo->pszAdvancedClassInfo != null) {
				free(pTypeInfo->pszAdvancedClassInfo);
				pTypeInfo->pszAdvancedClassInfo = null;
			}
			if(pTypeInfo->GcHandle != null) pTypeInfo->GcHandle = freeGCHandle(pTypeInfo->GcHandle);
			if(pTypeInfo->pAssemblyClassInfo != null) {
				freeAssemblyClassInfo(pTypeInfo->pAssemblyClassInfo);
				pTypeInfo->pAssemblyClassInfo = null;
			}
			free(pTypeInfo);
		}
	}

	/// <summary>
	/// Walks the list from pHead, freeing each node's strings and then the node. pNext is read
	/// before the node is freed. The null return lets a caller write head =
	/// freeAssemblyInfoList(head).
	/// </summary>
	internal static unsafe void *freeAssemblyInfoList(tagASSEMBLYINFO *pHead) {
		tagASSEMBLYINFO *pCur = pHead;
		tagASSEMBLYINFO *pNext;
		if(pHead != null) {
			do {
				pNext = pCur->pNext;
				pCur->pNext = null;
				freeAssemblyInfoGuts(pCur);
				free(pCur);
				pCur = pNext;
			} while(pNext != null);
		}
		return null;
	}

	/// <summary>
	/// Frees a single record without following pNext; a whole list needs freeAssemblyInfoList.
	/// </summary>
	internal static unsafe void freeAssemblyInfo(tagASSEMBLYINFO *pAssemblyInfo) {
		freeAssemblyInfoGuts(pAssemblyInfo);
		free(pAssemblyInfo);
	}

	/// <summary>
	/// Frees both subtrees, then the node's name and the node itself.
	/// </summary>
	internal static unsafe void freeNameTreeNode(tagNameTreeNode *pNode) {
		// Recursion depth follows the height of the tree, because each call descends into both
		// children before freeing its own node.
		if(pNode != null) {
			if(pNode->szRightName!=null) 
				freeNameTreeNode(pNode->szRightName);
			if(pNode->szLeftName!=null) 
				freeNameTreeNode(pNode->szLeftName);	
			
			free(pNode->textName);
			free(pNode);
		}
	}
	
	/// <summary>
	/// Unlike freeGCHandle, any failure while releasing the handle is swallowed here.
	/// </summary>
	internal static unsafe void ReleaseDotNetObjPropertyView(void *pGCHandle) {
		if(pGCHandle != null) {
		    try {
				Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
				vee2NetObj.GetAssemblyReflector().FreeGCHandle(new IntPtr(pGCHandle));
			}
			catch(Exception) {
			}
		}
	}

	/// <summary>
	/// Returns false for a null object or when the dialog call throws. Otherwise it returns
	/// whatever the property dialog reports.
	/// </summary>
	internal static unsafe bool ShowDotNetObjPropertyDialog(void *pIUnk, sbyte *objectName) {
		if(pIUnk == null) return false;
	    try {
			Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
			return vee2NetObj.ShowPropertyDialog(new IntPtr(pIUnk), new String(objectName));
		}
		catch(Exception) {
		}
		return false;
	}

	/// <summary>
	/// The pointer comes from the managed container control; releaseDotNetContainerControl later
	/// drops it with Marshal.Release.
	/// </summary>
	internal static unsafe void *createDotNetContainerControl() {
	    Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
		return vee2NetObj.CreateContainerControl().ToPointer();
	}

	/// <summary>
	/// Drops one COM reference on the container, and ignores a null pointer.
	/// </summary>
	internal static unsafe void releaseDotNetContainerControl(void *pContainer) {
		if(pContainer != null) {
			Marshal.Release(new IntPtr(pContainer));
		}
	}

	/// <summary>
	/// A null pointer is ignored. Exceptions from Vee2Net are not caught here or in
	/// tryDisposeDotNetObject, so they reach the caller.
	/// </summary>
	internal static unsafe void disposeDotNetControl(void *pIUnkControl) {
		if(pIUnkControl != null) {
			Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
			vee2NetObj.DisposeDotNetControl(new IntPtr(pIUnkControl));
		}
	}

	internal static unsafe void tryDisposeDotNetObject(void *pIUnk) {
		if(pIUnk != null) {
			Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
			vee2NetObj.TryDisposeDotNetObject(new IntPtr(pIUnk));
		}
	}

	/// <summary>
	/// Both pointers must be non-null; otherwise false is returned without calling Vee2Net.
	/// removeDotNetControlFromContainer follows the same rule.
	/// </summary>
	internal static unsafe bool addDotNetControlToContainer(void *pIUnkContainer, void *pIUnkControl) {
		if(pIUnkContainer != null && pIUnkControl != null) {
	       Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
			return vee2NetObj.AddControlToContainer(new IntPtr(pIUnkContainer), new IntPtr(pIUnkControl));
		}
		return false;
	}

	internal static unsafe bool removeDotNetControlFromContainer(void *pIUnkContainer, void *pIUnkControl) {
		if(pIUnkContainer != null && pIUnkControl != null) {
	       Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
			return vee2NetObj.RemoveControlFromContainer(new IntPtr(pIUnkContainer), new IntPtr(pIUnkControl));
		}
		return false;
	}

	/// <summary>
	/// Design mode is set through Vee2Net as a whole, with no control pointer involved.
	/// </summary>
	internal static void setDotNetControlDesignMode(bool designMode) {
		Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
		vee2NetObj.SetControlDesignMode(designMode);
	}

	/// <summary>
	/// With a null control the outputs are left unchanged, so callers need to set defaults before
	/// calling.
	/// </summary>
	internal static unsafe void getDotNetControlExtent(void *pIUnkControl, int *w, int *h) {
		if(pIUnkControl != null) {
		    Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
			System.Drawing.Size extent = vee2NetObj.GetControlExtent(new IntPtr(pIUnkControl));
			*w = extent.Width;
			*h = extent.Height;
		}
	}

	internal static unsafe void updateDotNetControlExtent(void *pIUnkContainer, void *pIUnkControl) {
		if(pIUnkContainer != null && pIUnkControl != null) {
		    Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
			vee2NetObj.UpdateControlExtent(new IntPtr(pIUnkContainer), new IntPtr(pIUnkControl));
		}
	}

	/// <summary>
	/// Unlike the other wrappers here, pIUnk is passed on without a null test.
	/// </summary>
	internal static unsafe sbyte *getAssemblyQualifiedNameFromIUnknown(void *pIUnk) {
		Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
		return MarshalAndCopyStringToAnsi(vee2NetObj.GetAssemblyQualifiedNameFromIUnknown(new IntPtr(pIUnk)));
	}

	/// <summary>
	/// Only *pAssemblyQualifiedName is cleared on entry; *pAssemblyFilePath is written only on
	/// success. Both outputs are new ANSI strings owned by the caller. A dialog that returns false
	/// gives false silently, while an exception is reported as a VEE error before false is
	/// returned.
	/// </summary>
	internal static unsafe bool ShowDotNetSelectTypeDlg(tagASSEMBLYINFO *pAssemblyRefs, sbyte *pszSelectedDotNetPath, sbyte **pAssemblyQualifiedName, sbyte **pAssemblyFilePath) {
		String assemblyQualifiedNameAsString = null;
		String assemblyFilePathAsString = null;
		*pAssemblyQualifiedName = null;
	    Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();

		try {
		    IntPtr assemblyRefs = new IntPtr(pAssemblyRefs);
		    if (vee2NetObj.ShowDotNetSelectTypeDlg(assemblyRefs, new String(pszSelectedDotNetPath), ref assemblyQualifiedNameAsString, ref assemblyFilePathAsString)) {
				*pAssemblyQualifiedName = MarshalAndCopyStringToAnsi(assemblyQualifiedNameAsString);
				*pAssemblyFilePath = MarshalAndCopyStringToAnsi(assemblyFilePathAsString);
				return true;
		    }
		}
		catch(Exception e) {
			VeerunNativeMethods.addErrorInfo(ErrorUtils.GetVeeErrorInfoFromDotNetException(e));
			VeerunNativeMethods.addErrorInfo("");
			Int16 veeError = VeerunNativeMethods.veeErrorNumberForeDotNetOpBuilderFailed();
			VeerunNativeMethods.reportError(veeError);
		}
		return false;
	}

	/// <summary>
	/// *aGCHandle is both input and output: an existing handle is handed to the dialog, and the
	/// handle it returns replaces it. A zero returned handle leaves every output untouched.
	/// </summary>
	internal static unsafe bool ShowDotNetSelectMemberDlg(void **aGCHandle, sbyte *pszAssemblyQualifedTypeName, sbyte *pszAssemblyFilePath, bool isIVICOM, sbyte **ppszMemberInfo, sbyte **ppszPrefix, bool *isSet, bool *isStatic) {
		int firstCommaPos;
		String assemblyQualifedTypeName;
		IntPtr iPtrGCHandle;
	    Vee2Net vee2NetObj = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
		iPtrGCHandle = IntPtr.Zero;
		if(*aGCHandle != null) iPtrGCHandle = new IntPtr(*aGCHandle);

	    String memberInfoAsString = null;
		String prefixAsString = null;
		bool isSetValue = false;
		bool isStaticValue = false;
		String theRefAssemblyDisplayName = null;

	    assemblyQualifedTypeName = new String(pszAssemblyQualifedTypeName);
		// The text between the first and second comma is taken as the assembly name. For
		// "Ns.T, Asm, Version=1.0" that is "Asm".
		firstCommaPos = assemblyQualifedTypeName.IndexOf(',');
		// With no comma, firstCommaPos is -1, so the search starts at 0 and also fails. The
		// firstCommaPos > 0 test rejects that case, and theRefAssemblyDisplayName stays null.
		int secondCommaPos = assemblyQualifedTypeName.IndexOf(',', firstCommaPos+1);
		if(firstCommaPos > 0 && secondCommaPos > firstCommaPos) {
			theRefAssemblyDisplayName = getReferencedAssemblyDisplayName(assemblyQualifedTypeName.Substring(firstCommaPos+1, secondCommaPos-firstCommaPos-1).Trim());
		}

		try {
		    iPtrGCHandle = vee2NetObj.ShowDotNetSelectMemberDlg(iPtrGCHandle, new String(pszAssemblyQualifedTypeName), new String(pszAssemblyFilePath), isIVICOM, ref memberInfoAsString, ref prefixAsString, ref isSetValue, ref isStaticValue, theRefAssemblyDisplayName);
			if(iPtrGCHandle != IntPtr.Zero) {
				*aGCHandle = iPtrGCHandle.ToPointer();
				*ppszMemberInfo = MarshalAndCopyStringToAnsi(memberInfoAsString);
				*ppszPrefix = MarshalAndCopyStringToAnsi(prefixAsString);
				*isSet = isSetValue;
				*isStatic = isStaticValue;
				return true;
		    }
		}
		catch(Exception e) {
			VeerunNativeMethods.addErrorInfo(ErrorUtils.GetVeeErrorInfoFromDotNetException(e));
			VeerunNativeMethods.addErrorInfo("");
			// A missing file adds two hint lines before the common error number is reported.
			if(e is System.IO.FileNotFoundException) {
				VeerunNativeMethods.addErrorInfo("Failed to select a member from: " + new String(pszAssemblyQualifedTypeName));
				VeerunNativeMethods.addErrorInfo("Please verify that the file exists and the version matches.");
			}
			Int16 veeError = VeerunNativeMethods.veeErrorNumberForeDotNetOpBuilderFailed();
			VeerunNativeMethods.reportError(veeError);
		}
		return false;
	}

	internal static unsafe bool IsPrefixIviSession(sbyte *pszPrefix) {
		if(pszPrefix == null) return false;
		// Example: "DMM1 - Session Name" gives true and "DMM1" gives false.
		return new String(pszPrefix).EndsWith(" - Session Name");
	}

	internal static unsafe sbyte *GetIviSessionNameFromPrefix(sbyte *pszPrefix) {
		String sessionName = new String(pszPrefix);
		if(sessionName.EndsWith(" - Session Name")) {
			// The suffix is 15 characters long, so "DMM1 - Session Name" becomes "DMM1". A prefix
			// without the suffix yields null. Unlike IsPrefixIviSession, this method does not test
			// pszPrefix for null first.
			sessionName = sessionName.Substring(0, sessionName.Length-15);
			return MarshalAndCopyStringToAnsi(sessionName);
		}
		return null;
	}		


	internal static unsafe sbyte *GetAddressFromIviConfigStore(sbyte *pszDriverPrefix) {
		System.AppDomain dom = AppDomain.CurrentDomain;
		try {
			// Any failure, including a null descriptor, yields null.
			IviComFinder finder = (IviComFinder)TryAndGetObjectFromVee2Net(dom, "IviComFinder", "GetAddress", false);
			String address = finder.GetIOResourceDescriptor(new String(pszDriverPrefix));
			if(address == null) return null;
			return MarshalAndCopyStringToAnsi(address);
		}
		catch(Exception) {
			return null;
		}
	}


	internal static void OpenToolkitInstrumentExplorer() {
		Exception startProcessException = null;
		// The redistributable runtime key is tried first, then the full toolkit key.
		RegistryKey folderKey = Registry.LocalMachine.OpenSubKey(
			@"Software\Agilent\TMToolkitRedist\2.1");
		if(folderKey == null) {
			folderKey = Registry.LocalMachine.OpenSubKey(
				@"Software\Agilent\TMToolkit\2.1");
		}

		if(folderKey != null) {
			string installPath = folderKey.GetValue("InstallDir") as string;
			folderKey.Close();
			if(installPath != null) {
				string explorerPath = Path.Combine(installPath, @"bin\InstrumentExplorer.exe");
				try {
					// A successful launch returns at once. Every other path falls through to the
					// caution below: a missing key, a missing InstallDir value, or a failed start,
					// whose message is queued first.
					System.Diagnostics.Process.Start(explorerPath);
					return;
				}
				catch(Exception e) {
					startProcessException = e;
					VeerunNativeMethods.addCautionInfo(startProcessException.Message);
				}
			}
		}
		VeerunNativeMethods.addCautionInfo("You need to have Agilent TM Toolkit 2.1 or its Redistributable Runtime installed.");
		VeerunNativeMethods.disableCautionCancel();
		VeerunNativeMethods.reportCaution("Failed to launch Agilent T&M Toolkit's Instrument Explorer.");
	}
	
	internal static unsafe bool TestAndOpenURL(sbyte *pszURL) {
		try {   
			// A request is sent first so that an unreachable address is detected. Only when a
			// response arrives is the URL opened with the shell. An exception on either step gives
			// false, and nothing is opened.
			System.Net.WebRequest req = System.Net.WebRequest.Create(new String(pszURL));
			System.Net.WebResponse res = req.GetResponse();
			res.Close();
			System.Diagnostics.Process.Start(new String(pszURL));
			return true;
		}
		catch(Exception) {
			return false;
		}
	}

	internal static bool IsConnectedOnline() {
		try {
			string localInterface = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList[0].ToString();
			string loopBack = System.Net.IPAddress.Parse("127.0.0.1").ToString();
			return string.Compare(localInterface, loopBack) != 0;
		}
		catch(Exception) {
			return false;
		}
	}

	internal static bool IsFrameworkSDKInstalled() {
		RegistryKey hklm = null;
		RegistryKey msKey = null;
		Object fxsdk70 = null;
		Object fxsdk71 = null;
		Object fxsdk80 = null;
		try {
			hklm = Registry.LocalMachine;
			// When the key is absent, OpenSubKey returns null and the first GetValue throws, which
			// the catch turns into false. Any one of the three values is enough to return true.
			msKey = hklm.OpenSubKey("SOFTWARE\\Microsoft\\VisualStudio\\SxS\\FRAMEWORKSDK");
			fxsdk70 = msKey.GetValue("7.0");
			fxsdk71 = msKey.GetValue("7.1");
			fxsdk80 = msKey.GetValue("8.0");
			msKey.Close();
			if(fxsdk70 == null && fxsdk71 == null && fxsdk80 == null) return false;
		}
		catch(System.Exception) {
			return false;
		}
		return true;
	}
	
	internal static unsafe sbyte *getAssemblyTypeMember(sbyte *assemblyName, sbyte* typeName, sbyte *memberName, bool isStaticOnly, bool isMethodOnly) {
		// All three names must be non-null, or null is returned. A failed lookup leaves
		// resultTypeName null, and that null is still handed to the marshalling helper.
		if(assemblyName != null && typeName != null && memberName != null) {
			String resultTypeName = null;
			AssemblyReflector reflector = TryAndGetAssemblyReflector(Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject());
			try {
				resultTypeName = reflector.GetMemberTypeName(new String(assemblyName), new String(typeName), new String(memberName), isStaticOnly, isMethodOnly);
			}
			catch(System.Exception) {}
			return MarshalAndCopyStringToAnsi(resultTypeName);
		}
		return null;
	}

	internal static void CloseAllToolWindows() {
		IWindowManager wm = (IWindowManager)ServiceManager.Instance.GetService(typeof(SWindowManager));
		// If the window manager service is not available, nothing is closed.
		if(wm != null) {
			System.Collections.Generic.IEnumerator<IToolWindow> iter = wm.ToolWindows.GetEnumerator();
			// The enumerator is disposed in the finally block even if a window's Close throws.
			try {
				while(iter.MoveNext())
				{
					iter.Current.Close();
				}
			}
			finally {
				if(iter != null) iter.Dispose();
			}
		}
	}
}
