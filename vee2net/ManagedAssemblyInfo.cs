using System;
using System.Collections;

/// <summary>What the reflector tells of one assembly, handed back across application domains.</summary>
[Serializable]
public class ManagedAssemblyInfo
{
	public string Name;
	public string DisplayName;
	public string FileName;
	public string Guid;
	public bool IsPrimaryInterop;
	public string Description;
	public ArrayList TopLevelNamespaces;
}
