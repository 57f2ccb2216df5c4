using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;

/// <summary>Reads member summaries from a .NET XML documentation file.</summary>
public class XMLDocParser : MarshalByRefObject
{
	/// <summary>
	/// The summary of the member in the file, by the member's documentation id, with the names of
	/// the members and parameters it refers to in its text; null when it has none.
	/// </summary>
	public string Query(string xmlFile, IntPtr member)
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(xmlFile);
		XmlNode summary = doc.SelectSingleNode("/doc/members/member[@name='" + DocumentationId(AssemblyReflector.Member(member)) + "']/summary");
		if (summary == null)
			return null;
		foreach (XmlElement reference in summary.SelectNodes(".//see[not(node())] | .//paramref[not(node())]"))
		{
			string name = (reference.GetAttribute("cref") + reference.GetAttribute("name") + reference.GetAttribute("langword")).Split('(')[0];
			reference.InnerText = name.Substring(name.LastIndexOf('.') + 1);
		}
		return Regex.Replace(summary.InnerText, @"\s+", " ").Trim();
	}

	/// <summary>The documentation id, such as "M:Ns.Type.Add(System.Int32,System.Int32)" or "P:Ns.Type.Name".</summary>
	static private string DocumentationId(MemberInfo member)
	{
		string type = member.DeclaringType.FullName.Replace('+', '.');
		MethodBase method = member as MethodBase;
		if (method == null)
			return (member is FieldInfo ? "F:" : member is EventInfo ? "E:" : "P:") + type + "." + member.Name;
		List<string> parameters = new List<string>();
		foreach (ParameterInfo parameter in method.GetParameters())
			parameters.Add(parameter.ParameterType.FullName.Replace('+', '.').Replace('&', '@'));
		string name = method is ConstructorInfo ? "#ctor" : method.Name;
		return "M:" + type + "." + name + (parameters.Count > 0 ? "(" + String.Join(",", parameters.ToArray()) + ")" : "");
	}
}
