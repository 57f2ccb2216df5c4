using System;
using System.Collections;

/// <summary>
/// Reads .NET assemblies for the engine: their names, public types and members, and the values
/// of the .NET objects the engine holds. Members are handed out as GC handles.
/// </summary>
public class AssemblyReflector : MarshalByRefObject
{
	public ArrayList UnresolvedAssemblies { get { throw new NotImplementedException("issue 12"); } }

	public ManagedAssemblyInfo QueryBasicAssemblyInfoFromFile(string fileName) { throw new NotImplementedException("issue 12"); }
	public ManagedAssemblyInfo QueryAdvancedAssemblyInfo(string displayName, string location) { throw new NotImplementedException("issue 12"); }
	public ManagedAssemblyInfo[] QueryBasicReferencedAssemblyInfos(string displayName, bool isIVICOM) { throw new NotImplementedException("issue 12"); }
	public void LoadAssembly(string displayName, string location) { throw new NotImplementedException("issue 12"); }
	public void InstallResolveEventHandler(string displayName) { throw new NotImplementedException("issue 12"); }
	public void UninstallResolveEventHandler() { throw new NotImplementedException("issue 12"); }
	public void FreeGCHandle(IntPtr gcHandle) { throw new NotImplementedException("issue 12"); }
	public string GetTypeNameFromTypeIntPtr(IntPtr type) { throw new NotImplementedException("issue 12"); }
	public string GetAssemblyQualifiedTypeName(string typeName, string assemblyDisplayName) { throw new NotImplementedException("issue 12"); }
	public string GetMemberTypeName(string assemblyName, string typeName, string memberName, bool isStaticOnly, bool isMethodOnly) { throw new NotImplementedException("issue 12"); }
	public string QueryMemberTypeString(IntPtr member, tagBROWSEKIND browseKind) { throw new NotImplementedException("issue 13"); }
	public string QueryDeclaringType(IntPtr member) { throw new NotImplementedException("issue 13"); }
	public string QueryMemberType(IntPtr member) { throw new NotImplementedException("issue 13"); }
	public string AddVariantSupportFunctions(IntPtr member) { throw new NotImplementedException("issue 13"); }
	public ArrayList GetDotNetObjectPropertiesFromNativeInterface(IntPtr pIUnk) { throw new NotImplementedException("issue 14"); }
	public string GetValueFromDotNetObject(IntPtr pIUnk, string restOfPath, string pathSeparator) { throw new NotImplementedException("issue 14"); }
	public int SetValueToDotNetObject(IntPtr pIUnk, string restOfPath, string value) { throw new NotImplementedException("issue 14"); }
	public string[] GetEnumNames(IntPtr pIUnk, string restOfPath) { throw new NotImplementedException("issue 14"); }
}

/// <summary>How the engine asks for a member's text; the engine passes the number.</summary>
public enum tagBROWSEKIND
{
}

public enum MemberKind
{
}
