using System;
using System.Collections;

/// <summary>What the reflector tells of one assembly, handed back across application domains.</summary>
[Serializable]
public class ManagedAssemblyInfo
{
	public string Name;
	public string DisplayName;
	public string FileName;
	/// <summary>The type library's GUID, which marks an interop assembly; null for others.</summary>
	public string Guid;
	public bool IsPrimaryInterop;
	public string Description;
	public string Culture;
	public Version Version;
	public ArrayList TopLevelNamespaces;
	public ManagedTypeInfo[] Types;
	public ManagedTypeInfo[] Structs;
	public ManagedTypeInfo[] Enums;
}

/// <summary>A public type: its full name, a GC handle to it, and its members.</summary>
[Serializable]
public class ManagedTypeInfo
{
	public string FullName;
	public IntPtr Handle;
	public ManagedMemberInfo[] Members;
}

/// <summary>
/// A public member: its name, a GC handle to it, and its kind bits: 0x01 event, 0x02 enum value,
/// 0x04 field, 0x08 read-only field, 0x10 static, 0x20 constructor, 0x40 method, 0x80 readable
/// property, 0x100 writable property.
/// </summary>
[Serializable]
public class ManagedMemberInfo
{
	public string Name;
	public IntPtr Handle;
	public int Kinds;
}
