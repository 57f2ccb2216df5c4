// The engine's native records for .NET assemblies, laid out as the engine reads them. Where the
// code names one value under several names, the value is one field and the other names are
// properties over it.
namespace Veemix85.VeeDefs
{
	public static class vee
	{
		public unsafe struct tagASSEMBLYINFO
		{
			public tagASSEMBLYINFO* pNext;
			public sbyte* pszName;
			public sbyte* pszDisplayName;
			public sbyte* pszAsmyLocation;
			public sbyte* pszGuid;
			public sbyte* pszFullAsmyLocation;
			public sbyte* pszFullHelpFilename;
			public sbyte* szLocale;
			public sbyte* szDescription;
			public bool bIsPrimaryInterop;
			public ushort wMajorVersion;
			public ushort wMinorVersion;
			public ushort wBuildNumber;
			public tagASSEMTYPEINFO* pTypes;
			public tagASSEMTYPEINFO* pStructs;
			public tagASSEMTYPEINFO* pEnums;
			public void* pSymbolTable;
			public uint uTotalNamespaces;
			public tagNameTreeNode* pNamespaceTree;

			public sbyte* szName { get { return pszName; } set { pszName = value; } }
			public sbyte* szDisplayName { get { return pszDisplayName; } set { pszDisplayName = value; } }
			public sbyte* strDisplayName { get { return pszDisplayName; } set { pszDisplayName = value; } }
			public sbyte* szFullPath { get { return pszAsmyLocation; } set { pszAsmyLocation = value; } }
			public sbyte* szPublicKey { get { return pszGuid; } set { pszGuid = value; } }
			public sbyte* szOriginatorRegKeyName { get { return pszFullAsmyLocation; } set { pszFullAsmyLocation = value; } }
		}

		/// <summary>One public type of an assembly; BITable is the list of its members.</summary>
		public unsafe struct tagASSEMTYPEINFO
		{
			public tagASSEMTYPEINFO* pNext;
			public sbyte* pszTypeAQN;
			public tagASSEMBROWSEINFO* BITable;
			public sbyte* pszAdvancedClassInfo;
			public void* GcHandle;
			public void* pAssemblyClassInfo;
		}

		/// <summary>One member of a type; pMemberInfo is a GC handle to the reflector's member.</summary>
		public unsafe struct tagASSEMBROWSEINFO
		{
			public tagASSEMBROWSEINFO* pNext;
			public sbyte* pszMemberName;
			public void* pMemberInfo;
			public int uTypeKinds;
		}

		/// <summary>A node of a sorted tree of namespace names.</summary>
		public unsafe struct tagNameTreeNode
		{
			public sbyte* textName;
			public tagNameTreeNode* szLeftName;
			public tagNameTreeNode* szRightName;
		}

		public unsafe struct tagTYPELIBINFO
		{
			public sbyte* szGuid;
			public sbyte* szName;
			public sbyte* szDescription;
			public sbyte* szFullPath;
			public ushort wMajorVersion;
			public ushort wMinorVersion;
			public ushort dateWritten;
		}
	}
}
