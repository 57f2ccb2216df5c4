using System;
using System.Drawing;

/// <summary>
/// The .NET side of the engine: hands out the reflector and the XML documentation parser, and
/// shows, hosts and converts the .NET objects the engine holds as COM pointers.
/// </summary>
public class Vee2Net : MarshalByRefObject
{
	private readonly AssemblyReflector m_reflector = new AssemblyReflector();

	public AssemblyReflector GetAssemblyReflector() { return m_reflector; }
	public XMLDocParser GetXMLDocParser() { throw new NotImplementedException("issue 13"); }
	/// <summary>The assembly-qualified name of the type, looked for in the loaded assemblies; null for none.</summary>
	public string GetAssemblyQualifiedName(string typeName)
	{
		foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type type = assembly.GetType(typeName);
			if (type != null)
				return type.AssemblyQualifiedName;
		}
		return null;
	}
	public bool ShowPropertyDialog(IntPtr pIUnk, string objectName) { throw new NotImplementedException("issue 14"); }
	public IntPtr CreateContainerControl() { throw new NotImplementedException("issue 14"); }
	public bool AddControlToContainer(IntPtr pIUnkContainer, IntPtr pIUnkControl) { throw new NotImplementedException("issue 14"); }
	public bool RemoveControlFromContainer(IntPtr pIUnkContainer, IntPtr pIUnkControl) { throw new NotImplementedException("issue 14"); }
	public void SetControlDesignMode(bool designMode) { throw new NotImplementedException("issue 14"); }
	public Size GetControlExtent(IntPtr pIUnkControl) { throw new NotImplementedException("issue 14"); }
	public void UpdateControlExtent(IntPtr pIUnkContainer, IntPtr pIUnkControl) { throw new NotImplementedException("issue 14"); }
	public void DisposeDotNetControl(IntPtr pIUnkControl) { throw new NotImplementedException("issue 14"); }
	public void TryDisposeDotNetObject(IntPtr pIUnk) { throw new NotImplementedException("issue 14"); }
	public string GetAssemblyQualifiedNameFromIUnknown(IntPtr pIUnk) { throw new NotImplementedException("issue 14"); }
	public bool ShowDotNetSelectTypeDlg(IntPtr assemblyRefs, string selectedDotNetPath, ref string assemblyQualifiedName, ref string assemblyFilePath) { throw new NotImplementedException("issue 13"); }
	public IntPtr ShowDotNetSelectMemberDlg(IntPtr gcHandle, string assemblyQualifiedTypeName, string assemblyFilePath, bool isIVICOM, ref string memberInfo, ref string prefix, ref bool isSet, ref bool isStatic, string refAssemblyDisplayName) { throw new NotImplementedException("issue 13"); }
	public bool IsConvertToClrTypeSupported(IntPtr clrTypeIUnknown, bool isTypeObject) { throw new NotImplementedException("issue 14"); }
	public bool CompareTypeWithNativeInterface(IntPtr typeLHS, IntPtr pIUnknownRHS, IntPtr pIDispatchRHS) { throw new NotImplementedException("issue 14"); }
	public string GetTypeNameFromNativeInterface(string declaredType, string reflectionType, IntPtr pIUnknown, IntPtr pIDispatch) { throw new NotImplementedException("issue 14"); }
	public IntPtr GetIUnknownFromType(IntPtr type) { throw new NotImplementedException("issue 14"); }
	public bool CastComObjToDotNetObj(IntPtr pIUnknown, IntPtr type) { throw new NotImplementedException("issue 14"); }
}
