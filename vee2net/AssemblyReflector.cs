using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// Reads .NET assemblies for the engine: their names, public types and members, and the values
/// of the .NET objects the engine holds. Members are handed out as GC handles.
/// </summary>
public class AssemblyReflector : MarshalByRefObject
{
	// Where assemblies that the ones read refer to are looked for.
	private readonly List<string> m_searchDirs = new List<string>();
	private readonly ArrayList m_unresolved = new ArrayList();
	private ResolveEventHandler m_resolver;

	/// <summary>The assemblies the resolve handler could not find since it was installed.</summary>
	public ArrayList UnresolvedAssemblies { get { return m_unresolved; } }

	public ManagedAssemblyInfo QueryBasicAssemblyInfoFromFile(string fileName)
	{
		return BasicInfo(Load(fileName));
	}

	/// <summary>The assembly with its namespaces, and its public types, structs and enums with their members.</summary>
	public ManagedAssemblyInfo QueryAdvancedAssemblyInfo(string displayName, string location)
	{
		Assembly assembly = Load(location);
		ManagedAssemblyInfo info = BasicInfo(assembly);
		List<ManagedTypeInfo> types = new List<ManagedTypeInfo>(), structs = new List<ManagedTypeInfo>(), enums = new List<ManagedTypeInfo>();
		info.TopLevelNamespaces = new ArrayList();
		foreach (Type type in assembly.GetExportedTypes())
		{
			if (type.Namespace != null)
			{
				string topLevel = type.Namespace.Split('.')[0];
				if (!info.TopLevelNamespaces.Contains(topLevel))
					info.TopLevelNamespaces.Add(topLevel);
			}
			ManagedTypeInfo typeInfo = new ManagedTypeInfo();
			typeInfo.FullName = type.FullName;
			typeInfo.Handle = Handle(type);
			typeInfo.Members = Members(type);
			(type.IsEnum ? enums : type.IsValueType ? structs : types).Add(typeInfo);
		}
		info.Types = types.ToArray();
		info.Structs = structs.ToArray();
		info.Enums = enums.ToArray();
		return info;
	}

	/// <summary>
	/// The assemblies the loaded assembly of that display name refers to, leaving out the
	/// runtime's own; for an IVI-COM driver only the interop assemblies.
	/// </summary>
	public ManagedAssemblyInfo[] QueryBasicReferencedAssemblyInfos(string displayName, bool isIVICOM)
	{
		List<ManagedAssemblyInfo> infos = new List<ManagedAssemblyInfo>();
		foreach (AssemblyName reference in Loaded(displayName).GetReferencedAssemblies())
		{
			Assembly referenced = Beside(reference.Name) ?? Assembly.Load(reference);
			ManagedAssemblyInfo info = BasicInfo(referenced);
			bool runtimes = referenced.GlobalAssemblyCache || Path.GetDirectoryName(referenced.Location) == Path.GetDirectoryName(typeof(object).Assembly.Location);
			if (!runtimes && (!isIVICOM || info.Guid != null))
				infos.Add(info);
		}
		return infos.ToArray();
	}

	public void LoadAssembly(string displayName, string location)
	{
		Load(location);
	}

	/// <summary>
	/// Looks for the assemblies that the assemblies read refer to beside them, and notes the names
	/// of those it cannot find.
	/// </summary>
	public void InstallResolveEventHandler(string displayName)
	{
		UninstallResolveEventHandler();
		m_unresolved.Clear();
		m_resolver = (sender, e) =>
		{
			Assembly found = Beside(new AssemblyName(e.Name).Name);
			if (found == null && !m_unresolved.Contains(e.Name))
				m_unresolved.Add(e.Name);
			return found;
		};
		AppDomain.CurrentDomain.AssemblyResolve += m_resolver;
	}

	/// <summary>The assembly of that simple name beside the assemblies read, or null.</summary>
	private Assembly Beside(string simpleName)
	{
		foreach (string dir in m_searchDirs)
		{
			foreach (string extension in new[] { ".dll", ".exe" })
			{
				string file = Path.Combine(dir, simpleName + extension);
				if (File.Exists(file))
					return Assembly.LoadFrom(file);
			}
		}
		return null;
	}

	public void UninstallResolveEventHandler()
	{
		if (m_resolver != null)
			AppDomain.CurrentDomain.AssemblyResolve -= m_resolver;
		m_resolver = null;
	}

	public void FreeGCHandle(IntPtr gcHandle)
	{
		GCHandle.FromIntPtr(gcHandle).Free();
	}

	public string GetTypeNameFromTypeIntPtr(IntPtr type)
	{
		return ((Type)GCHandle.FromIntPtr(type).Target).FullName;
	}

	/// <summary>The assembly-qualified name of the type in the loaded assembly, or null when it has none such.</summary>
	public string GetAssemblyQualifiedTypeName(string typeName, string assemblyDisplayName)
	{
		Type type = Loaded(assemblyDisplayName).GetType(typeName);
		return type == null ? null : type.AssemblyQualifiedName;
	}

	/// <summary>The type of a field or property, or a method's return type, by the member's name.</summary>
	public string GetMemberTypeName(string assemblyName, string typeName, string memberName, bool isStaticOnly, bool isMethodOnly)
	{
		Type type = Loaded(assemblyName).GetType(typeName, true);
		BindingFlags flags = BindingFlags.Public | BindingFlags.Static | (isStaticOnly ? 0 : BindingFlags.Instance);
		foreach (MemberInfo member in type.GetMember(memberName, flags))
		{
			if (member is MethodInfo)
				return ((MethodInfo)member).ReturnType.FullName;
			if (isMethodOnly)
				continue;
			if (member is FieldInfo)
				return ((FieldInfo)member).FieldType.FullName;
			if (member is PropertyInfo)
				return ((PropertyInfo)member).PropertyType.FullName;
		}
		return null;
	}

	/// <summary>The member's name, or its signature: the name with the parameter list of a method or indexer.</summary>
	public string QueryMemberTypeString(IntPtr member, tagBROWSEKIND browseKind)
	{
		return Signature(Member(member), browseKind == tagBROWSEKIND.BK_SIGNATURE);
	}

	public string QueryDeclaringType(IntPtr member)
	{
		return Member(member).DeclaringType.FullName;
	}

	/// <summary>A field's or property's type, an event's handler type, a method's return type, a constructor's type.</summary>
	public string QueryMemberType(IntPtr member)
	{
		return MemberType(Member(member)).FullName;
	}

	/// <summary>
	/// "VARIANT " when a parameter or the result of the method or constructor is an object, which
	/// the engine passes as a variant; empty when none is.
	/// </summary>
	public string AddVariantSupportFunctions(IntPtr member)
	{
		MethodBase method = Member(member) as MethodBase;
		if (method == null)
			return String.Empty;
		List<Type> types = new List<Type>();
		foreach (ParameterInfo parameter in method.GetParameters())
			types.Add(parameter.ParameterType);
		if (method is MethodInfo)
			types.Add(((MethodInfo)method).ReturnType);
		return types.Exists(t => t == typeof(object) || t == typeof(object[])) ? "VARIANT " : String.Empty;
	}

	static internal MemberInfo Member(IntPtr member)
	{
		return (MemberInfo)GCHandle.FromIntPtr(member).Target;
	}

	static internal Type MemberType(MemberInfo member)
	{
		if (member is FieldInfo)
			return ((FieldInfo)member).FieldType;
		if (member is PropertyInfo)
			return ((PropertyInfo)member).PropertyType;
		if (member is EventInfo)
			return ((EventInfo)member).EventHandlerType;
		if (member is MethodInfo)
			return ((MethodInfo)member).ReturnType;
		return member.DeclaringType;
	}

	/// <summary>The member's name, with its parameters when asked: "Add(Int32 a, Int32 b)", "Item[Int32 index]".</summary>
	static internal string Signature(MemberInfo member, bool withParameters)
	{
		bool constructor = member is ConstructorInfo;
		string name = constructor ? member.DeclaringType.Name : member.Name;
		ParameterInfo[] parameters = null;
		if (member is MethodBase)
			parameters = ((MethodBase)member).GetParameters();
		else if (member is PropertyInfo && ((PropertyInfo)member).GetIndexParameters().Length > 0)
			parameters = ((PropertyInfo)member).GetIndexParameters();
		if (!withParameters || parameters == null)
			return name;
		List<string> list = new List<string>();
		foreach (ParameterInfo parameter in parameters)
			list.Add(parameter.ParameterType.Name + " " + parameter.Name);
		bool indexer = member is PropertyInfo;
		return name + (indexer ? "[" : "(") + String.Join(", ", list.ToArray()) + (indexer ? "]" : ")");
	}
	/// <summary>The object's public properties and fields, each as its name, its value's text and its type's name.</summary>
	public ArrayList GetDotNetObjectPropertiesFromNativeInterface(IntPtr pIUnk)
	{
		object target = Marshal.GetObjectForIUnknown(pIUnk);
		ArrayList properties = new ArrayList();
		foreach (MemberInfo member in target.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
		{
			PropertyInfo property = member as PropertyInfo;
			if (member is FieldInfo || (property != null && property.CanRead && property.GetIndexParameters().Length == 0))
			{
				object value;
				try
				{
					value = ValueOf(target, member);
				}
				catch (TargetInvocationException e)
				{
					value = e.InnerException.Message;
				}
				properties.Add(new string[] { member.Name, value == null ? null : value.ToString(), MemberType(member).FullName });
			}
		}
		return properties;
	}

	/// <summary>The text of the value at the member path, such as "Size.Width" with the separator "."; null for none.</summary>
	public string GetValueFromDotNetObject(IntPtr pIUnk, string restOfPath, string pathSeparator)
	{
		object value = Marshal.GetObjectForIUnknown(pIUnk);
		foreach (string name in restOfPath.Split(new[] { pathSeparator }, StringSplitOptions.RemoveEmptyEntries))
		{
			if (value == null || value.GetType().GetMember(name, MemberTypes.Field | MemberTypes.Property, BindingFlags.Public | BindingFlags.Instance).Length == 0)
				return null;
			value = ValueOf(value, MemberAt(value.GetType(), name));
		}
		return value == null ? null : value.ToString();
	}

	/// <summary>
	/// Converts the text to the type of the member at the path ("." between names) and sets it;
	/// an owner on the path that is a value, such as a Size, goes back into its own owner. Gives
	/// the value's place among an enum's names, else 0.
	/// </summary>
	public int SetValueToDotNetObject(IntPtr pIUnk, string restOfPath, string value)
	{
		string[] names = restOfPath.Split('.');
		object[] owners = new object[names.Length];
		owners[0] = Marshal.GetObjectForIUnknown(pIUnk);
		for (int i = 0; i < names.Length - 1; i++)
			owners[i + 1] = ValueOf(owners[i], MemberAt(owners[i].GetType(), names[i]));
		object owner = owners[names.Length - 1];
		MemberInfo member = MemberAt(owner.GetType(), names[names.Length - 1]);
		Type type = MemberType(member);
		object converted = System.ComponentModel.TypeDescriptor.GetConverter(type).ConvertFromInvariantString(value);
		SetTo(owner, member, converted);
		for (int i = names.Length - 2; i >= 0 && owners[i + 1].GetType().IsValueType; i--)
			SetTo(owners[i], MemberAt(owners[i].GetType(), names[i]), owners[i + 1]);
		return type.IsEnum ? Array.IndexOf(Enum.GetNames(type), converted.ToString()) : 0;
	}

	/// <summary>The names of the enum type of the member at the path ("." between names), or null when it is no enum.</summary>
	public string[] GetEnumNames(IntPtr pIUnk, string restOfPath)
	{
		Type type = Marshal.GetObjectForIUnknown(pIUnk).GetType();
		foreach (string name in restOfPath.Split('.'))
			type = MemberType(MemberAt(type, name));
		return type.IsEnum ? Enum.GetNames(type) : null;
	}

	static private MemberInfo MemberAt(Type type, string name)
	{
		MemberInfo[] members = type.GetMember(name, MemberTypes.Field | MemberTypes.Property, BindingFlags.Public | BindingFlags.Instance);
		if (members.Length == 0)
			throw new MissingMemberException(type.FullName, name);
		return members[0];
	}

	static private object ValueOf(object target, MemberInfo member)
	{
		return member is FieldInfo ? ((FieldInfo)member).GetValue(target) : ((PropertyInfo)member).GetValue(target, null);
	}

	static private void SetTo(object target, MemberInfo member, object value)
	{
		if (member is FieldInfo)
			((FieldInfo)member).SetValue(target, value);
		else
			((PropertyInfo)member).SetValue(target, value, null);
	}

	/// <summary>Loads the assembly from the file; the files beside it are searched for what it refers to.</summary>
	private Assembly Load(string location)
	{
		string dir = Path.GetDirectoryName(Path.GetFullPath(location));
		if (!m_searchDirs.Contains(dir))
			m_searchDirs.Add(dir);
		return Assembly.LoadFrom(location);
	}

	/// <summary>The loaded assembly of that display name, or else of that simple name.</summary>
	static internal Assembly Loaded(string name)
	{
		Assembly bySimpleName = null;
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			if (assembly.FullName == name)
				return assembly;
			if (assembly.GetName().Name == name)
				bySimpleName = assembly;
		}
		return bySimpleName ?? Assembly.Load(name);
	}

	static private IntPtr Handle(object target)
	{
		return GCHandle.ToIntPtr(GCHandle.Alloc(target));
	}

	static private ManagedAssemblyInfo BasicInfo(Assembly assembly)
	{
		AssemblyName name = assembly.GetName();
		ManagedAssemblyInfo info = new ManagedAssemblyInfo();
		info.Name = name.Name;
		info.DisplayName = name.FullName;
		info.FileName = assembly.Location;
		info.Version = name.Version;
		info.Culture = name.CultureInfo.Name;
		if (assembly.IsDefined(typeof(ImportedFromTypeLibAttribute), false))
		{
			object[] guid = assembly.GetCustomAttributes(typeof(GuidAttribute), false);
			info.Guid = guid.Length > 0 ? "{" + ((GuidAttribute)guid[0]).Value + "}" : null;
		}
		info.IsPrimaryInterop = assembly.IsDefined(typeof(PrimaryInteropAssemblyAttribute), false);
		object[] description = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
		info.Description = description.Length > 0 ? ((AssemblyDescriptionAttribute)description[0]).Description : null;
		return info;
	}

	static private ManagedMemberInfo[] Members(Type type)
	{
		List<ManagedMemberInfo> members = new List<ManagedMemberInfo>();
		foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
		{
			int kinds = Kinds(type, member);
			if (kinds != 0)
			{
				ManagedMemberInfo info = new ManagedMemberInfo();
				info.Name = member.Name;
				info.Handle = Handle(member);
				info.Kinds = kinds;
				members.Add(info);
			}
		}
		return members.ToArray();
	}

	/// <summary>The member's kind bits, as ManagedMemberInfo tells them; 0 for a member not shown.</summary>
	static private int Kinds(Type type, MemberInfo member)
	{
		FieldInfo field = member as FieldInfo;
		if (field != null)
		{
			if (type.IsEnum)
				return field.IsLiteral ? 0x02 : 0;
			return (field.IsInitOnly || field.IsLiteral ? 0x08 : 0x04) | (field.IsStatic ? 0x10 : 0);
		}
		PropertyInfo property = member as PropertyInfo;
		if (property != null)
		{
			MethodInfo accessor = property.GetGetMethod() ?? property.GetSetMethod();
			return (property.GetGetMethod() != null ? 0x80 : 0) | (property.GetSetMethod() != null ? 0x100 : 0) | (accessor.IsStatic ? 0x10 : 0);
		}
		EventInfo eventInfo = member as EventInfo;
		if (eventInfo != null)
			return 0x01 | (eventInfo.GetAddMethod().IsStatic ? 0x10 : 0);
		if (member is ConstructorInfo)
			return ((ConstructorInfo)member).IsStatic ? 0 : 0x20;
		MethodInfo method = member as MethodInfo;
		if (method != null && !method.IsSpecialName)
			return 0x40 | (method.IsStatic ? 0x10 : 0);
		return 0;
	}
}

/// <summary>How the engine asks for a member's text: its name, or its signature.</summary>
public enum tagBROWSEKIND
{
	BK_NAME,
	BK_SIGNATURE
}
