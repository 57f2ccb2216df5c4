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
	public XMLDocParser GetXMLDocParser() { return new XMLDocParser(); }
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
	/// <summary>Lets the user pick a type of the assemblies in the record list; true on OK with a type picked.</summary>
	public bool ShowDotNetSelectTypeDlg(IntPtr assemblyRefs, string selectedDotNetPath, ref string assemblyQualifiedName, ref string assemblyFilePath)
	{
		using (SelectTypeDialog dialog = new SelectTypeDialog(assemblyRefs, selectedDotNetPath))
		{
			if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK || dialog.Chosen == null)
				return false;
			assemblyQualifiedName = dialog.Chosen[0];
			assemblyFilePath = dialog.Chosen[1];
			return true;
		}
	}

	/// <summary>
	/// Lets the user pick a member of the type, loaded from the referenced assembly of that display
	/// name, else from the file, else from the assembly its name names; a GC handle to it, or
	/// zero on cancel.
	/// </summary>
	public IntPtr ShowDotNetSelectMemberDlg(IntPtr gcHandle, string assemblyQualifiedTypeName, string assemblyFilePath, bool isIVICOM, ref string memberInfo, ref string prefix, ref bool isSet, ref bool isStatic, string refAssemblyDisplayName)
	{
		int comma = assemblyQualifiedTypeName.IndexOf(',');
		string typeName = comma < 0 ? assemblyQualifiedTypeName : assemblyQualifiedTypeName.Substring(0, comma).Trim();
		System.Reflection.Assembly assembly = refAssemblyDisplayName != null ? AssemblyReflector.Loaded(refAssemblyDisplayName)
			: !String.IsNullOrEmpty(assemblyFilePath) ? System.Reflection.Assembly.LoadFrom(assemblyFilePath)
			: comma >= 0 ? System.Reflection.Assembly.Load(assemblyQualifiedTypeName.Substring(comma + 1).Trim())
			: typeof(object).Assembly;
		Type type = assembly.GetType(typeName, true);
		System.Reflection.MemberInfo selected = gcHandle == IntPtr.Zero ? null : AssemblyReflector.Member(gcHandle);
		using (SelectMemberDialog dialog = new SelectMemberDialog(type, isIVICOM, selected))
		{
			dialog.Prefix.Text = prefix;
			if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK || dialog.Chosen == null)
				return IntPtr.Zero;
			memberInfo = AssemblyReflector.Signature(dialog.Chosen, true);
			prefix = dialog.Prefix.Text;
			isSet = dialog.IsSet.Checked && dialog.Chosen is System.Reflection.PropertyInfo;
			System.Reflection.PropertyInfo property = dialog.Chosen as System.Reflection.PropertyInfo;
			System.Reflection.FieldInfo field = dialog.Chosen as System.Reflection.FieldInfo;
			System.Reflection.MethodBase method = dialog.Chosen as System.Reflection.MethodBase;
			isStatic = field != null ? field.IsStatic : method != null ? method.IsStatic
				: property != null && (property.GetGetMethod() ?? property.GetSetMethod()).IsStatic;
			return System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(dialog.Chosen));
		}
	}
	public bool IsConvertToClrTypeSupported(IntPtr clrTypeIUnknown, bool isTypeObject) { throw new NotImplementedException("issue 14"); }
	public bool CompareTypeWithNativeInterface(IntPtr typeLHS, IntPtr pIUnknownRHS, IntPtr pIDispatchRHS) { throw new NotImplementedException("issue 14"); }
	public string GetTypeNameFromNativeInterface(string declaredType, string reflectionType, IntPtr pIUnknown, IntPtr pIDispatch) { throw new NotImplementedException("issue 14"); }
	public IntPtr GetIUnknownFromType(IntPtr type) { throw new NotImplementedException("issue 14"); }
	public bool CastComObjToDotNetObj(IntPtr pIUnknown, IntPtr type) { throw new NotImplementedException("issue 14"); }
}
