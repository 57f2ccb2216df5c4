using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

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
	// The containers made for the engine, whose controls design mode disables.
	private readonly System.Collections.Generic.List<Control> m_containers = new System.Collections.Generic.List<Control>();
	private bool m_designMode;

	static private object Target(IntPtr pIUnk)
	{
		return Marshal.GetObjectForIUnknown(pIUnk);
	}

	/// <summary>Fills the dialog with its controls, with OK and Cancel buttons at the bottom.</summary>
	static internal void AddOkCancel(Form dialog, params Control[] controls)
	{
		Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
		Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
		dialog.AcceptButton = ok;
		dialog.CancelButton = cancel;
		dialog.Controls.AddRange(controls);
		dialog.Controls.AddRange(new Control[] { ok, cancel });
	}

	/// <summary>A dialog with a property grid on the object, titled with the name; true when the user confirms.</summary>
	public bool ShowPropertyDialog(IntPtr pIUnk, string objectName)
	{
		using (Form dialog = new Form())
		{
			dialog.Text = objectName;
			dialog.Size = new Size(360, 420);
			PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = Target(pIUnk) };
			AddOkCancel(dialog, grid);
			return dialog.ShowDialog() == DialogResult.OK;
		}
	}

	/// <summary>A control that hosts .NET controls in the engine, as a COM pointer.</summary>
	public IntPtr CreateContainerControl()
	{
		Panel container = new Panel();
		m_containers.Add(container);
		return Marshal.GetIUnknownForObject(container);
	}

	public bool AddControlToContainer(IntPtr pIUnkContainer, IntPtr pIUnkControl)
	{
		Control control = (Control)Target(pIUnkControl);
		control.Enabled = !m_designMode;
		((Control)Target(pIUnkContainer)).Controls.Add(control);
		return true;
	}

	public bool RemoveControlFromContainer(IntPtr pIUnkContainer, IntPtr pIUnkControl)
	{
		((Control)Target(pIUnkContainer)).Controls.Remove((Control)Target(pIUnkControl));
		return true;
	}

	/// <summary>While design mode is on, the hosted controls take no input.</summary>
	public void SetControlDesignMode(bool designMode)
	{
		m_designMode = designMode;
		foreach (Control container in m_containers)
			foreach (Control control in container.Controls)
				control.Enabled = !designMode;
	}

	public Size GetControlExtent(IntPtr pIUnkControl)
	{
		return ((Control)Target(pIUnkControl)).Size;
	}

	/// <summary>Fits the container to the control.</summary>
	public void UpdateControlExtent(IntPtr pIUnkContainer, IntPtr pIUnkControl)
	{
		((Control)Target(pIUnkContainer)).Size = ((Control)Target(pIUnkControl)).Size;
	}

	public void DisposeDotNetControl(IntPtr pIUnkControl)
	{
		((Control)Target(pIUnkControl)).Dispose();
	}

	public void TryDisposeDotNetObject(IntPtr pIUnk)
	{
		IDisposable disposable = Target(pIUnk) as IDisposable;
		if (disposable != null)
			disposable.Dispose();
	}

	public string GetAssemblyQualifiedNameFromIUnknown(IntPtr pIUnk)
	{
		return Target(pIUnk).GetType().AssemblyQualifiedName;
	}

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
	/// <summary>
	/// Whether the engine converts values of the type (the object's own type, or the type object
	/// itself when isTypeObject) to its own: primitives, strings, decimals, dates, enums and
	/// one-dimensional arrays of them.
	/// </summary>
	public bool IsConvertToClrTypeSupported(IntPtr clrTypeIUnknown, bool isTypeObject)
	{
		object target = Target(clrTypeIUnknown);
		Type type = isTypeObject ? (Type)target : target.GetType();
		if (type.IsArray && type.GetArrayRank() == 1)
			type = type.GetElementType();
		return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
	}

	/// <summary>Whether the object behind the IUnknown, or else the IDispatch, pointer is of exactly the type.</summary>
	public bool CompareTypeWithNativeInterface(IntPtr typeLHS, IntPtr pIUnknownRHS, IntPtr pIDispatchRHS)
	{
		object target = Target(pIUnknownRHS != IntPtr.Zero ? pIUnknownRHS : pIDispatchRHS);
		return target.GetType() == (Type)GCHandle.FromIntPtr(typeLHS).Target;
	}

	/// <summary>The full name of the object's type; without an object, the reflection type, else the declared one.</summary>
	public string GetTypeNameFromNativeInterface(string declaredType, string reflectionType, IntPtr pIUnknown, IntPtr pIDispatch)
	{
		IntPtr pointer = pIUnknown != IntPtr.Zero ? pIUnknown : pIDispatch;
		if (pointer != IntPtr.Zero)
			return Target(pointer).GetType().FullName;
		return String.IsNullOrEmpty(reflectionType) ? declaredType : reflectionType;
	}

	/// <summary>The type object behind the type handle, as a COM pointer.</summary>
	public IntPtr GetIUnknownFromType(IntPtr type)
	{
		return Marshal.GetIUnknownForObject(GCHandle.FromIntPtr(type).Target);
	}

	/// <summary>Whether the object behind the pointer can be used as the type.</summary>
	public bool CastComObjToDotNetObj(IntPtr pIUnknown, IntPtr type)
	{
		return ((Type)GCHandle.FromIntPtr(type).Target).IsInstanceOfType(Target(pIUnknown));
	}
}
