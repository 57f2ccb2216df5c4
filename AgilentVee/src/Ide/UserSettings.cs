using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>
/// The user's named settings, kept in one settings file in the user's folder for the program:
/// read when the program starts, written whenever a setting is written.
/// </summary>
internal class UserSettings : IUserSettings, IUserSettingsInternal {

    private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();
    private readonly string m_file;

    internal UserSettings() {
        m_file = Path.Combine(VeeUserFolderPath(), "Settings.xml");
        IsFirstTimeLaunching = !File.Exists(m_file);
        if (!IsFirstTimeLaunching) {
            foreach (XElement setting in XDocument.Load(m_file).Root.Elements("setting")) {
                m_values[(string)setting.Attribute("name")] = setting.Value;
            }
        }
    }

    public bool IsFirstTimeLaunching { get; private set; }

    public bool SettingExists(string name) {
        return m_values.ContainsKey(name);
    }

    /// <summary>The stored value, or the type's default (an empty string for strings).</summary>
    public T Read<T>(string name) {
        string value;
        if (m_values.TryGetValue(name, out value)) {
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
        return typeof(T) == typeof(string) ? (T)(object)String.Empty : default(T);
    }

    public void Write<T>(string name, T value) {
        m_values[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
        XElement settings = new XElement("settings");
        foreach (KeyValuePair<string, string> setting in m_values) {
            settings.Add(new XElement("setting", new XAttribute("name", setting.Key), setting.Value));
        }
        new XDocument(settings).Save(m_file);
    }

    /// <summary>The user's folder for the program, created when missing.</summary>
    public string VeeUserFolderPath() {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AgilentVee");
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>The folder the program runs from.</summary>
    public string GetCurrentVersionHomeDir() {
        return Path.GetDirectoryName(typeof(UserSettings).Assembly.Location);
    }
}
}
