using System;
using System.Xml;
using Microsoft.Win32;

/// <summary>
/// Answers an IVI session's I/O resource descriptor from the IVI configuration store: the file
/// that the registry value HKLM\SOFTWARE\IVI\ConfigurationServer\MasterStore names, or else the
/// store shipped beside this library.
/// </summary>
public class IviComFinder : MarshalByRefObject
{
	// What ends a prefix that names a session.
	private const string s_sessionSuffix = " - Session Name";

	/// <summary>The descriptor of the session the prefix names, or null when the store has no such session.</summary>
	public string GetIOResourceDescriptor(string prefix)
	{
		string session = prefix.EndsWith(s_sessionSuffix) ? prefix.Substring(0, prefix.Length - s_sessionSuffix.Length) : prefix;
		XmlDocument store = new XmlDocument();
		store.Load(StorePath());
		foreach (XmlElement element in store.DocumentElement.GetElementsByTagName("Session"))
		{
			if (String.Equals(element.GetAttribute("name"), session, StringComparison.OrdinalIgnoreCase))
				return element.GetAttribute("ioResourceDescriptor");
		}
		return null;
	}

	static private string StorePath()
	{
		using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\IVI\ConfigurationServer"))
		{
			string path = key == null ? null : key.GetValue("MasterStore") as string;
			return path ?? System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(IviComFinder).Assembly.Location), "IviConfigurationStore.xml");
		}
	}
}
