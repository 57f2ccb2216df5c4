using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Agilent.Vee.Vee2NetInterop;
using Agilent.Vee.VeerunInterop;
using vee = Veemix85.VeeDefs.vee;

internal partial class Module1
{
	/// <summary>
	/// Builds the browse label for a member: an optional "STATIC " prefix, a kind word, the member
	/// string, and for properties an optional second line with the access mode. For example,
	/// uTypeKinds 0x50 gives "STATIC METHOD " followed by the member string. The caller owns the
	/// returned ANSI copy. Null for either pointer gives null.
	/// </summary>
	internal static unsafe sbyte* decoratedStringForAssemblyMember(vee.tagASSEMTYPEINFO* pAssemblyTypeInfo, vee.tagASSEMBROWSEINFO* pAssemblyBI)
	{
		if ((pAssemblyTypeInfo != null) && (pAssemblyBI != null))
		{
			string decoratedName = null;
			int uBITypeKinds;
			bool bProperty = false;
			bool bReadOnlyField = false;

			// Bit 0x10 is tested apart from the kind bits, so "STATIC " always comes before any
			// kind word.
			if ((pAssemblyBI->uTypeKinds & 0x10) > 0)
			{
				decoratedName = decoratedName + "STATIC ";
			}

			uBITypeKinds = pAssemblyBI->uTypeKinds;
			// The order of these tests decides the kind when several bits are set: 0x02 wins over
			// 0x01, and both win over the rest.
			if ((uBITypeKinds & 0x02) > 0)
			{
				decoratedName = decoratedName + "ENUM ";
			}
			else if ((uBITypeKinds & 0x01) > 0)
			{
				decoratedName = decoratedName + "EVENT ";
			}
			else if ((uBITypeKinds & 0x04) == 0)
			{
				if ((uBITypeKinds & 0x08) > 0)
				{
					bReadOnlyField = true;
				}
				else if ((uBITypeKinds & 0x40) > 0)
				{
					decoratedName = decoratedName + "METHOD ";
				}
				else if ((uBITypeKinds & 0x20) > 0)
				{
					decoratedName = decoratedName + "CONSTRUCTOR ";
				}
				else
				{
					// Any member with none of the tested kind bits is labelled a property. Only
					// this branch goes on to check the accessor bits 0x80 and 0x100.
					decoratedName = decoratedName + "PROPERTY ";
					bProperty = true;
				}
			}

			sbyte* pszMember;
			string strNameForType;

			pszMember = stringForAssemblyMember(pAssemblyTypeInfo, pAssemblyBI, true);
			// decoratedName is still null when no prefix was added, and concatenating null gives
			// an empty string, so the label then starts with the member string.
			strNameForType = decoratedName + new string(pszMember);

			if (bProperty)
			{
				uBITypeKinds = pAssemblyBI->uTypeKinds;
				int readable = (uBITypeKinds & 0x80);
				// Exactly one of 0x80 or 0x100 adds an access line. When both or neither are set,
				// nothing is added.
				if (readable > 0 && (uBITypeKinds & 0x100) == 0)
				{
					// The "\n" puts the access mode on its own line under the name.
					strNameForType = strNameForType + "\nread-only";
				}
				else if (readable == 0 && (uBITypeKinds & 0x100) > 0)
				{
					strNameForType = strNameForType + "\nwrite-only";
				}
			}
            else if (bReadOnlyField)
            {
				strNameForType = strNameForType + "\nread-only"; 
            }

			return MarshalAndCopyStringToAnsi(strNameForType);
		}

		return null;
	}

    /// <summary>
    /// Prepends the decoration text returned by the reflector to pszDecName, but only for methods
    /// (0x40) and constructors (0x20). In every other case, and when the query fails or returns an
    /// empty string, the same pointer comes back unchanged. The caller must always keep the
    /// returned pointer.
    /// </summary>
    internal static unsafe sbyte* addVariantSupportFunctionsForDotNet(sbyte* pszDecName, vee.tagASSEMTYPEINFO* pAssemTypeInfo, vee.tagASSEMBROWSEINFO* pAssemBI)
    {
        if ((pAssemTypeInfo != null) && (pAssemBI != null))
        {
            if ((pAssemBI->uTypeKinds & 0x40) > 0 ||
                (pAssemBI->uTypeKinds & 0x20) > 0)
            {
                AssemblyReflector ar;
                string strCode;
                ar = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetAssemblyReflector();

                strCode = null;
                // A failing query is reported as a caution that names the type and the member. The
                // undecorated name is then returned.
                try
                {
                    strCode = ar.AddVariantSupportFunctions((System.IntPtr)(pAssemBI->pMemberInfo));
                }
                catch (System.Exception e)
                {
                    string s;
                    s = e.Message;

                    VeerunNativeMethods.addCautionInfo("Type: " + new string(pAssemTypeInfo->pszTypeAQN) +
                                    ", Member: " + new string(pAssemBI->pszMemberName));
                    VeerunNativeMethods.addCautionInfo("");
                    VeerunNativeMethods.addCautionInfo(e.GetType().FullName);
                    VeerunNativeMethods.addCautionInfo("");
                    VeerunNativeMethods.addCautionInfo(s);
                    VeerunNativeMethods.reportCaution("Failed to get .NET assembly type information.");
                }
                if (strCode != null && strCode.Length > 0)
                {
                    // strCode has the decoration qualifier as first part.
                    string decoratedName;
                    decoratedName = strCode + new string(pszDecName);
                    // pszDecName must be freed before
                    // being reassigned. 
                    free(pszDecName);
                    pszDecName = MarshalAndCopyStringToAnsi(decoratedName);
                }
                return pszDecName;
            }
        }
        return pszDecName;
    }

	/// <summary>
	/// Looks for an XML documentation file with the assembly's name and the extension ".xml".
	/// Interop assemblies, which have a GUID, use the full location and others use the plain
	/// location. Returns null when the file is absent or the query throws or yields null. Parser
	/// errors are swallowed on purpose, so a missing description is not reported.
	/// </summary>
	internal static unsafe sbyte* descriptionForAssemblyMember(vee.tagASSEMBLYINFO* pAssemblyInfo, vee.tagASSEMTYPEINFO* pAssemblyTypeInfo, vee.tagASSEMBROWSEINFO* pAssemblyBI)
	{
		if ((pAssemblyInfo != null) && (pAssemblyTypeInfo != null) && (pAssemblyBI != null))
		{
			XMLDocParser xmlDocP;
			string desc;
			sbyte* retval = null;
			string asmy;
			string xmlFile;
			
			if (pAssemblyInfo->pszGuid != null)
			{
				asmy = new string(pAssemblyInfo->pszFullAsmyLocation);
			}
			else
			{
				asmy = new string(pAssemblyInfo->pszAsmyLocation);
			}
			xmlFile = Path.ChangeExtension(asmy, ".xml");

			if (!File.Exists(xmlFile))
			{
				return null;
			}

			xmlDocP = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetXMLDocParser();

			desc = null;
			try
			{
				desc = xmlDocP.Query(xmlFile,(System.IntPtr)(pAssemblyBI->pMemberInfo));
			}

			catch (System.Exception )
			{
			}

			if (desc != null)
			{
				retval = MarshalAndCopyStringToAnsi(desc);
			}

			return retval;
		}

		return null;
	}

	/// <summary>
	/// Releases one record in this order: the name buffer, then the GC handle that keeps the
	/// managed member alive, then the record itself. The fields are nulled before the free, so a
	/// stale read finds null rather than a dangling pointer.
	/// </summary>
	internal static unsafe void freeAssemblyBrowseInfo(vee.tagASSEMBROWSEINFO* pAssemBrowseInfo)
	{
		if (pAssemBrowseInfo != null)
		{
			if (pAssemBrowseInfo->pszMemberName != null) free(pAssemBrowseInfo->pszMemberName);
			pAssemBrowseInfo->pszMemberName = null;

			if (pAssemBrowseInfo->pMemberInfo != null)
			{
				AssemblyReflector ar;
				ar = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetAssemblyReflector();
				ar.FreeGCHandle((System.IntPtr)(pAssemBrowseInfo->pMemberInfo));
			}
			pAssemBrowseInfo->pMemberInfo = null;

			free(pAssemBrowseInfo);
		}
	}

	/// <summary>
	/// pNext must be read before the node is freed, because the node's memory is not valid
	/// afterwards. Always returns null, so a caller can write head =
	/// freeAssemblyBrowseInfoList(head).
	/// </summary>
	internal static unsafe void* freeAssemblyBrowseInfoList(vee.tagASSEMBROWSEINFO* pHead)
	{
		vee.tagASSEMBROWSEINFO* pAssembly;
		vee.tagASSEMBROWSEINFO* pNext;
		
		pAssembly = pHead;
 
		while (pAssembly != null)
		{
			pNext = pAssembly->pNext;

			if (pAssembly->pszMemberName != null) free(pAssembly->pszMemberName);
			pAssembly->pszMemberName = null;

			if (pAssembly->pMemberInfo != null)
			{
				AssemblyReflector ar;
				ar = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetAssemblyReflector();
				ar.FreeGCHandle((System.IntPtr)(pAssembly->pMemberInfo));
			}
			pAssembly->pMemberInfo = null;

			free(pAssembly);
			pAssembly = pNext;
		}
		return null;
	}

	/// <summary>
	/// On failure a caution is reported and null is marshalled, so the result is null either way. A
	/// null pMemberInfo also returns null, without a report.
	/// </summary>
	internal static unsafe sbyte* getAssemblyMemberByMI(void* pMemberInfo, tagBROWSEKIND browseKind)
	{
		sbyte* pszRetStr = null;
		if (pMemberInfo != null)
		{
			AssemblyReflector ar;
			string memberByMI;
			ar = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetAssemblyReflector();
			memberByMI = null;
			try
			{
				memberByMI = ar.QueryMemberTypeString((System.IntPtr)(pMemberInfo),browseKind);
			}
			catch (System.Exception e)
			{
				string s;
				s = e.Message;

				VeerunNativeMethods.addCautionInfo(e.GetType().FullName);
				VeerunNativeMethods.addCautionInfo("");
				VeerunNativeMethods.addCautionInfo(s);
				VeerunNativeMethods.reportCaution("Failed to get .NET assembly type information.");
			}

			pszRetStr = MarshalAndCopyStringToAnsi(memberByMI);
		}

		return pszRetStr;
	}

	/// <summary>
	/// Returns the declaring type name as a new ANSI string owned by the caller. Null input or a
	/// failed query gives null.
	/// </summary>
	internal static unsafe sbyte* getDeclaringTypeByMI(void* pMemberInfo)
	{
		sbyte* pszRetStr = null;
		
		if (pMemberInfo != null)
		{
			AssemblyReflector ar;
			string declaringType;

			ar = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetAssemblyReflector();

			declaringType = null;
			try
			{
				declaringType = ar.QueryDeclaringType((System.IntPtr)(pMemberInfo));
			}
			catch (System.Exception e)
			{
				string s;
				s = e.Message;

				VeerunNativeMethods.addCautionInfo(e.GetType().FullName);
				VeerunNativeMethods.addCautionInfo("");
				VeerunNativeMethods.addCautionInfo(s);
				VeerunNativeMethods.reportCaution("Failed to get .NET assembly type information.");
			}

            pszRetStr = MarshalAndCopyStringToAnsi(declaringType);
		}
		return pszRetStr;
	}

	/// <summary>
	/// Returns the member's type name as a new ANSI string owned by the caller. Null input or a
	/// failed query gives null.
	/// </summary>
	internal static unsafe sbyte* getAssemblyMemberType(vee.tagASSEMBROWSEINFO* pAssemBrowseInfo)
	{
		sbyte* pszRetStr = null;
		
		if (pAssemBrowseInfo != null)
		{
			AssemblyReflector ar;
			string memberType;

			ar = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetAssemblyReflector();

			memberType = null;
			try
			{
				memberType = ar.QueryMemberType((System.IntPtr)(pAssemBrowseInfo->pMemberInfo));
			}
			catch (System.Exception e)
			{
				string s;
				s = e.Message;

				VeerunNativeMethods.addCautionInfo(e.GetType().FullName);
				VeerunNativeMethods.addCautionInfo("");
				VeerunNativeMethods.addCautionInfo(s);
				VeerunNativeMethods.reportCaution("Failed to get .NET assembly type information.");
			}

            pszRetStr = MarshalAndCopyStringToAnsi(memberType);
		}
		return pszRetStr;
	}

    internal static unsafe sbyte* strchr(sbyte* _Str, int _Ch)
    {
        return nativeStrchr(_Str, _Ch);
    }

    // unsafe to allow call-by-ref for nulled returns;
    // that is, can return a string that's nulled
    // at a certain index
    internal static unsafe sbyte* strrchr(sbyte* _Str, int _Ch)
    {
        return nativeStrrchr(_Str, _Ch);
    }

	/// <summary>
	/// Duplicates a NUL-terminated string into malloc'd memory that the caller must free. The
	/// length counts the terminator, so "abc" needs 4 bytes. Null input returns null, and a failed
	/// allocation throws OutOfMemoryException.
	/// </summary>
	internal static unsafe sbyte* strcopy(sbyte* aString)
	{
		//
		// Allocate a new string, copy in the contents of aString
		// and return it to the caller.
		//
		
		sbyte *pEnd;
		sbyte *retval = null;
		if (aString != null)
		{
			pEnd = aString;
			if ((pEnd[0]) != 0)
			{
				do
				{
					pEnd++;
				} while (pEnd[0] != 0);
			}

			int strLen = (int)(pEnd - aString + 1);
			retval = (sbyte *)malloc((uint)strLen);
			if (retval == null)
			{
				throw (new System.OutOfMemoryException());
			}
			strcpy_s(retval, (uint)strLen, aString);
		}
		return retval;
    }

	/// <summary>
	/// Adds general installation hints, then each exception in the InnerException chain, outermost
	/// first. The VEE error number is set before reportError reads it back through errno, so the
	/// order of the last two calls matters.
	/// </summary>
	internal static unsafe void ReportGetVee2NetError(System.Exception e)
	{
		VeerunNativeMethods.addErrorInfo("There may be a problem with your VEE installation.");
		VeerunNativeMethods.addErrorInfo("Please check that you have installed all the required components.");
		VeerunNativeMethods.addErrorInfo("For more information, see help topic for \"Error 758\".");
		VeerunNativeMethods.addErrorInfo("");
		if (e != null)
		{
			do
			{
				VeerunNativeMethods.addErrorInfo(e.GetType().FullName);
				VeerunNativeMethods.addErrorInfo(e.Message);
				e = e.InnerException;
			} while (e != null);
		}
		VeerunNativeMethods.addErrorInfo("");
		VeerunNativeMethods.veeErrorNumberForeDotNetGetVee2Net();
		VeerunNativeMethods.reportError((short)(*_errno()));
	}

    /// <summary>
    /// Creates the type from the "vee2net" assembly inside the given domain. Returns null on any
    /// failure, and reports an error only when bReportError is true.
    /// </summary>
    internal static object TryAndGetObjectFromVee2Net(System.AppDomain appDomain, string type, string from, [MarshalAs(UnmanagedType.U1)] bool bReportError)
    {
        object obj = null;
        try
        {
            obj =
        appDomain.CreateInstanceAndUnwrap("vee2net", type, true, BindingFlags.Default, null, null, null, null, null);
        }
        catch (System.Exception e)
        {
            if (bReportError)
            {
                ReportGetVee2NetError(e);
            }
        }
        return obj;
    }

    /// <summary>
    /// Returns null and reports an error when the reflector cannot be obtained.
    /// </summary>
    internal static AssemblyReflector TryAndGetAssemblyReflector(Vee2Net vee2Net)
    {
        AssemblyReflector asmyRef = null;
        try
        {
            asmyRef = vee2Net.GetAssemblyReflector();
        }
        catch (System.Exception e)
        {
            ReportGetVee2NetError(e);
        }
        return asmyRef;
    }

	/// <summary>
	/// The comparison is case-sensitive and culture-sensitive. The first match ends the walk. An
	/// empty list gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAssemblyNamePresent(vee.tagASSEMBLYINFO* pFirst, string toFind)
	{
		vee.tagASSEMBLYINFO *pTemp = pFirst;

        if (pFirst != null)
        {
            do
            {
                if (string.Compare(toFind, new string(pTemp->pszName)) == 0)
                    return true;
                pTemp = pTemp->pNext;
            } while (pTemp != null);
        }
        return false;

	}

	/// <summary>
	/// Only the first 4096 bytes are read. The file needs "MZ", then "PE\0\0" at the offset stored
	/// at 0x3C. After that, it needs any nonzero byte among the 8 bytes of the CLR data directory,
	/// at PE offset + 0xE8 in a PE32 file and 0x10 further on in a PE32+ one (optional-header magic
	/// 0x20B at PE offset + 0x18). For example, a PE32 signature at 0x80 means bytes 0x168 to 0x16F
	/// are tested. The headers must lie inside the buffer, or indexing throws.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool isManaged(string sFilename)
	{
		const int MZ_SIGNATURE = 0x5a4d;      // "MZ"
		const int PESIGOFF = 0x3c;            // offset to pe signature.
		const int PE_SIGNATURE = 0x00004550;  // "PE\0\0"
		const int CORHDR_OFFSET = 0xe8;

		byte[] buffer = new byte[4096];
		int offset;
		int offsetsEnd;
		int peSigOffset;
		int corHeaderBits;
		int index;
		System.IO.Stream fs;

		// The only purpose of this top part is to determine whether the file
		// has a '.NET Data Directory' or not.  If it doe not then it wont
		// be a valid managed assembly.

		fs = new System.IO.FileInfo(sFilename).Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
		fs.Read(buffer, 0, 4096);
		fs.Close();
		
		if (BitConverter.ToUInt16(buffer, 0) == MZ_SIGNATURE)
		{
			peSigOffset = BitConverter.ToInt32(buffer, PESIGOFF);
			if (BitConverter.ToInt32(buffer, peSigOffset) == PE_SIGNATURE)
			{
				offset = peSigOffset + CORHDR_OFFSET + (BitConverter.ToUInt16(buffer, peSigOffset + 0x18) == 0x20b ? 0x10 : 0);
				corHeaderBits = 0;
				offsetsEnd = offset + 0x08;
				index = offset;
				if (offset < offsetsEnd)
				{
					do
					{
						corHeaderBits = corHeaderBits | buffer[index];
						index++;
					} while (index < offsetsEnd);
				}
				
				if (corHeaderBits != 0)
				{
					return true;
				}
			}
		}
		return false;
	}  // isManaged

	/// <summary>
	/// Returns null for names not ending in .dll or .exe, for unmanaged files, and for
	/// BadImageFormatException. Other exceptions reach the caller. calloc zeroes the record, so
	/// every field not set here, such as pszGuid, is null.
	/// </summary>
	internal static unsafe vee.tagASSEMBLYINFO* getBasicAssemblyInfoFromFile(string fileName)
	{
		vee.tagASSEMBLYINFO* pAssembly = null;
		AssemblyName an = null;
		try
		{
			if ((fileName.ToLower().EndsWith(".dll") || fileName.ToLower().EndsWith(".exe")) &&
				 isManaged(fileName))     // Process only managed EXE/DLL files.
			{
				an = AssemblyName.GetAssemblyName(fileName);
			}
			else
				return null;
		}
		catch (System.BadImageFormatException)
		{
			return null;
		}
		
		pAssembly = (vee.tagASSEMBLYINFO *)calloc(1, (uint)sizeof(vee.tagASSEMBLYINFO));
		if (pAssembly == null)
		{
			throw (new System.OutOfMemoryException());
		}

		// Name field = simple name for pszName
		pAssembly->pszName = MarshalAndCopyStringToAnsi(an.Name);

		// FullName field = full name, i.e. display name for pszDisplayName
		pAssembly->pszDisplayName = MarshalAndCopyStringToAnsi(an.FullName);

		// File name here is just what's on the file system and not
		// really the path - well... it could be the name of the file
		// as with a file containing a manifest that points to simple
		// private assemblies.
		pAssembly->pszAsmyLocation = MarshalAndCopyStringToAnsi(fileName);

		return pAssembly;
	}

	/// <summary>
	/// The assembly is queried in a separate AppDomain so that the loaded assembly can be released.
	/// The domain is unloaded on both the failure path and the success path.
	/// </summary>
	internal static unsafe vee.tagASSEMBLYINFO* getnLoadBasicAssemblyInfoFromFile(sbyte* pszFilename)
	{
		vee.tagASSEMBLYINFO* pAssembly = null;
		AssemblyName an;
		string fileName = null;
        sbyte* pszGuid;

		try
		{
			fileName = new string(pszFilename);
			if ((fileName.ToLower().EndsWith(".dll") || fileName.ToLower().EndsWith(".exe")))
			{
				an = AssemblyName.GetAssemblyName(fileName);
			}
			else
				return null;
			
		}
		catch (System.Exception)
		{
			return null;
		}

		AppDomain oAppDomain;
		oAppDomain = AppDomain.CreateDomain("Query Assembly Basic", null, Vee2NetWrapper.g_vee2NetWrapper.GetAppBaseDir(), null, false);
		Vee2NetWrapper.g_vee2NetWrapper.IntializeVeeResolver(oAppDomain);

		// Passing true makes a creation failure report an error.
		AssemblyReflector asmyRef = (AssemblyReflector)TryAndGetObjectFromVee2Net(oAppDomain, "AssemblyReflector", "getnLoadBasic", true);

		ManagedAssemblyInfo  mai = null;
		
		try
		{
			mai = asmyRef.QueryBasicAssemblyInfoFromFile(fileName);
		}
		catch (System.Exception)
		{
			AppDomain.Unload(oAppDomain);
			return null;
		}

		pAssembly = (vee.tagASSEMBLYINFO *)calloc(1, (uint)sizeof(vee.tagASSEMBLYINFO));
		if (pAssembly == null)
		{
			throw (new System.OutOfMemoryException());
		}
		
		// Add simple name
		
		pAssembly->pszName = MarshalAndCopyStringToAnsi(mai.Name);
		
		// Add display name
        
		pAssembly->pszDisplayName = MarshalAndCopyStringToAnsi(mai.DisplayName);
		
		// Add guid
	    pszGuid = MarshalAndCopyStringToAnsi(mai.Guid);
         pAssembly->pszGuid = pszGuid;
		// A GUID marks an interop assembly. It keeps the caller's path as the full location, and
		// other assemblies keep the file name reported by the query.
		if ( pszGuid != null)
		{
			pAssembly->pszFullAsmyLocation = strcopy(pszFilename);
		}
		else
		{
			// Add file name
			pAssembly->pszAsmyLocation = MarshalAndCopyStringToAnsi(mai.FileName);
		}

		AppDomain.Unload(oAppDomain);
		return pAssembly;
	}

    /// <summary>
    /// Processes every assembly in the list. A failed query gives a caution but does not stop the
    /// loop, and the function always returns true. The resolve handler is installed per assembly
    /// with that assembly's display name, and removed after each pass.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool getAdvancedAssemblyInfos(vee.tagASSEMBLYINFO* pAssembly)
    {
        vee.tagASSEMBLYINFO* pTemp = pAssembly;

        int i;
        AssemblyReflector asmyRef = TryAndGetAssemblyReflector(Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject());
        int missingDepsCount;
        ArrayList missingDeps;
        ManagedAssemblyInfo mai = null;

        while (pTemp != null)
        {
            if (pTemp->pszGuid != null)
            {
                VeerunNativeMethods.getInteropAssemblyHelpDir((System.IntPtr)pTemp);
            }

            asmyRef.InstallResolveEventHandler(new string(pTemp->pszDisplayName));
            bool bQueried;
            try
            {
                string asmyLoc;
                if (pTemp->pszGuid != null)
                {
                    asmyLoc = new string(pTemp->pszFullAsmyLocation);
                }
                else
                {
                    asmyLoc = new string(pTemp->pszAsmyLocation);
                }
                mai = asmyRef.QueryAdvancedAssemblyInfo(new string(pTemp->pszDisplayName), asmyLoc);
                bQueried = true;
            }
            catch (System.Exception e)
            {
                bQueried = false;
                string s;
                s = e.Message;

                VeerunNativeMethods.addCautionInfo(new string(pTemp->pszDisplayName));
                VeerunNativeMethods.addCautionInfo("");
                VeerunNativeMethods.addCautionInfo(e.GetType().FullName);
                VeerunNativeMethods.addCautionInfo(s);
                missingDeps = asmyRef.UnresolvedAssemblies;
                if (missingDeps != null)
                {
                    missingDepsCount = missingDeps.Count;
                    if (missingDepsCount > 0)
                    {
                        VeerunNativeMethods.addCautionInfo("");
                        VeerunNativeMethods.addCautionInfo("Could not find the following dependent assemblies:");
                        VeerunNativeMethods.addCautionInfo("");
                        for (i = 0; i < missingDepsCount; i++)
                        {
                            VeerunNativeMethods.addCautionInfo((string)missingDeps[i]);
                        }
                        VeerunNativeMethods.addCautionInfo("Install the dependent assemblies into GAC or browse to them first.");
                    }
                }
                VeerunNativeMethods.disableCautionCancel();
                VeerunNativeMethods.reportCaution("Failed to obtain detailed assembly information for:");
            }

            // The data and the symbol table are updated only after a successful query. The
            // namespace tree below is built whenever it is still missing.
            if (bQueried)
            {
                // update the original (caller's) assembly data
                ManagedToUnmanagedAssemblyInfo(mai, pTemp);
                // update symbol table...
                createSymbolTableForAssembly(pTemp, mai.TopLevelNamespaces);
            }

            // update namespace tree for this assembly...
            if (pTemp->pNamespaceTree == null)
            {
                updateNamespaceTree(pTemp);
            }
            pTemp = pTemp->pNext;
            asmyRef.UninstallResolveEventHandler();
        }

        return true;
    }

	/// <summary>
	/// Loads each assembly in the list. Failures are ignored, so one bad entry does not stop the
	/// rest.
	/// </summary>
	internal static unsafe void loadAssemblyInfos(vee.tagASSEMBLYINFO* pAssembly)
	{
		vee.tagASSEMBLYINFO* pTemp = pAssembly;
		string asmyLoc;
		AssemblyReflector asmyRef = TryAndGetAssemblyReflector(Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject());
		while (pTemp != null)
		{
			try
			{
	     		if (pTemp->pszGuid != null)
				{
					asmyLoc = new string(pTemp->pszFullAsmyLocation);
				}
				else
				{
					asmyLoc = new string(pTemp->pszAsmyLocation);
				}
                asmyRef.LoadAssembly(new string(pTemp->pszDisplayName), asmyLoc);
			}
			catch (System.Exception)
			{
			}
			pTemp = pTemp->pNext;
		}
		return;
	}

    internal static string vee2NetGetAssemblyQualifiedName(string typeName)
    {
        return Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject().GetAssemblyQualifiedName(typeName);
    }

	/// <summary>
	/// Queries one assembly. The resolve handler is removed on both the failure path and the
	/// success path. On failure it returns false and reports a caution only when bReportCaution is
	/// true. On success the namespace tree is always rebuilt before the symbol table is created.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool getAdvancedAssemblyInfo(vee.tagASSEMBLYINFO* pAssemblyInfo, [MarshalAs(UnmanagedType.U1)] bool bReportCaution)
	{
		// pAssemblyInfo is dereferenced without a check, so it must not be null.
		if ((pAssemblyInfo)->pszGuid != null)
		{
			VeerunNativeMethods.getInteropAssemblyHelpDir((System.IntPtr)(pAssemblyInfo));
		}
		AssemblyReflector asmyRef = TryAndGetAssemblyReflector(Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject());

        int i, missingDepsCount;
        ArrayList missingDeps;

        ManagedAssemblyInfo mai = null;
        asmyRef.InstallResolveEventHandler(new string(pAssemblyInfo->pszDisplayName));
        try
		{
			string asmyLoc;
			if (pAssemblyInfo->pszGuid != null)
			{
                asmyLoc = new String(pAssemblyInfo->pszFullAsmyLocation);
			}
			else
			{
				asmyLoc = new string(pAssemblyInfo->pszAsmyLocation);
			}
            mai = asmyRef.QueryAdvancedAssemblyInfo(new string(pAssemblyInfo->pszDisplayName), asmyLoc);
        }
		catch (System.Exception e)
		{
			string s;
			s = e.Message;

            VeerunNativeMethods.addCautionInfo(new string(pAssemblyInfo->pszDisplayName));
			VeerunNativeMethods.addCautionInfo("");
			VeerunNativeMethods.addCautionInfo(e.GetType().FullName);
			VeerunNativeMethods.addCautionInfo(s);
			missingDeps = asmyRef.UnresolvedAssemblies;
            asmyRef.UninstallResolveEventHandler(); 
			if (missingDeps != null)
			{
				missingDepsCount = missingDeps.Count;
				if (missingDepsCount > 0)
				{
					VeerunNativeMethods.addCautionInfo("");
					VeerunNativeMethods.addCautionInfo("Could not find the following dependent assemblies:");
					VeerunNativeMethods.addCautionInfo("");
					for (i = 0; i < missingDepsCount; i++)
					{
						VeerunNativeMethods.addCautionInfo((string)missingDeps[i]);
					}
					VeerunNativeMethods.addCautionInfo("");
					VeerunNativeMethods.addCautionInfo("Install the dependent assemblies into GAC or browse to them first.");
				}
			}
			if (bReportCaution)
			{
				VeerunNativeMethods.disableCautionCancel();
				VeerunNativeMethods.reportCaution("Failed to obtain detailed assembly information for:");
			}
			
			return false;
		}
		asmyRef.UninstallResolveEventHandler();
		
		// update the original (caller's) assembly data
		ManagedToUnmanagedAssemblyInfo(mai, pAssemblyInfo);
		updateNamespaceTree(pAssemblyInfo);
		createSymbolTableForAssembly(pAssemblyInfo, mai.TopLevelNamespaces);
		
		return true;
	}

	/// <summary>
	/// namespaces must not be null. The new table replaces pSymbolTable, and any previous table is
	/// not freed here.
	/// </summary>
	internal unsafe static void createSymbolTableForAssembly(vee.tagASSEMBLYINFO* pAssemblyInfo, ArrayList namespaces)
	{
		if (pAssemblyInfo != null)
		{
			void *pVoid;

			pVoid = (void *)VeerunNativeMethods.createAssemblySymbolTable();
			for (int i = 0; i < namespaces.Count; i++)
			{
                string strNs = (string)namespaces[i];
				VeerunNativeMethods.addNamespaceSymbolToAssemblySymbolTable((System.IntPtr)pVoid, strNs);
			}

			pAssemblyInfo->pSymbolTable = pVoid;
		}
	}

	/// <summary>
	/// Walks the type, struct and enum lists of every assembly. A type whose AQN has no '.' has no
	/// namespace. bSelect true adds such types to the assembly's symbol table, and false removes
	/// them.
	/// </summary>
	internal unsafe static void updateSymbolTablesForNamespacelessTypes(vee.tagASSEMBLYINFO* pAssemblyHead, [MarshalAs(UnmanagedType.U1)]  bool bSelect)
	{
		vee.tagASSEMTYPEINFO* pTypeHead;
		vee.tagASSEMBLYINFO* pTemp = pAssemblyHead;
		
		
		if (pAssemblyHead != null)
		{	
			do
			{
				for (int i = 0; i < 3; i++)
				{
					if (i == 0)
					{
						pTypeHead = pTemp->pTypes;
					}
					else if (i == 1)
					{
						pTypeHead = pTemp->pStructs;
					}
					else //if (i == 2)
					{
						pTypeHead = pTemp->pEnums;
					}
				
					if (pTypeHead != null)
					{
						do
						{

							if (strchr(pTypeHead->pszTypeAQN, '.') == null)  // type with no namespace
							{
								if (bSelect)
								{
									VeerunNativeMethods.addTypeSymbolToAssemblySymbolTable(((System.IntPtr)(pTemp->pSymbolTable)), new string(pTypeHead->pszTypeAQN), ((System.IntPtr)(pTypeHead->BITable)));
								}
								else
								{
									VeerunNativeMethods.removeTypeSymbolFromAssemblySymbolTable(((System.IntPtr)(pTemp->pSymbolTable)), new string(pTypeHead->pszTypeAQN));
								}
							}
							pTypeHead = pTypeHead->pNext;
						} while (pTypeHead != null);
					}
				}
				pTemp = pTemp->pNext;     // go thru all the assemblies
			} while (pTemp != null);
		}
	}

	/// <summary>
	/// True as soon as any assembly in the list has at least one namespace. An empty list gives
	/// false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool isAnyAssemblyNamespacePresent(vee.tagASSEMBLYINFO* pAssemblyInfo)
	{

        if (pAssemblyInfo != null)
        {
    		do
	    	{
                if (pAssemblyInfo->uTotalNamespaces > 0)
                {
                    return true;
                }
                pAssemblyInfo = pAssemblyInfo->pNext;
		    } while (pAssemblyInfo != null);
        }
		return false;

    } // isAnyAssemblyNamespacePresent

	/// <summary>
	/// An interop assembly uses its stored help file if that file exists. Otherwise a .chm beside
	/// the assembly is tried first and then a .hlp. Returns null when none is found, and the caller
	/// owns the result.
	/// </summary>
	internal unsafe static sbyte* getAssemblyHelpFile(vee.tagASSEMBLYINFO* pAssemblyInfo)
	{
		sbyte* pHelpFilename = null;
		string asmyName = new string(pAssemblyInfo->pszAsmyLocation); 	// get asmy name
		string the_norm = Path.GetFileNameWithoutExtension(asmyName);	//  .dll extension

		if (pAssemblyInfo->pszGuid != null)
		{
			if (File.Exists(new string(pAssemblyInfo->pszFullHelpFilename)))
			{
				pHelpFilename = strcopy(pAssemblyInfo->pszFullHelpFilename);
			}
		}
		else
		{
			string helpFile = Path.ChangeExtension(asmyName, ".chm");	// First try .chm file
			if (! File.Exists(helpFile))
			{
				helpFile = Path.ChangeExtension(asmyName, ".hlp");	// Next try .hlp file
				if (! File.Exists(helpFile))
				{
					return pHelpFilename;
				}
			}
			pHelpFilename = MarshalAndCopyStringToAnsi(helpFile);
		}

		return pHelpFilename;

	}

	/// <summary>
	/// Matches display names case-insensitively and returns the first matching node in pSrc, or
	/// null. Entries with a null display name never match.
	/// </summary>
	internal unsafe static vee.tagASSEMBLYINFO* isAssemblyPresent(vee.tagASSEMBLYINFO* pSrc, vee.tagASSEMBLYINFO* pFind)
	{
		sbyte* pszSrcName;
		
		if (pSrc != null)
		{
			do
			{
				pszSrcName = pSrc->pszDisplayName;

				if (pszSrcName != null)
				{
					sbyte* pszFindName;
					pszFindName = pFind->pszDisplayName;
					if ((pszFindName != null) && (stricmp(pszSrcName, pszFindName)) == 0)
					{
						return pSrc;
					}
				}
				pSrc = pSrc->pNext;
			} while (pSrc != null);
		}
		return null;
	}
}
