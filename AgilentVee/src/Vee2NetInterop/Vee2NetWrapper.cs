using System;
using System.IO;
using System.Reflection;

namespace Agilent.Vee.Vee2NetInterop {
/// <summary>
/// Keeps the one Vee2Net object, made on first use, and the folder the program's .NET assemblies
/// are loaded from (the app base, by default the program's folder).
/// </summary>
internal class Vee2NetWrapper {
    static internal readonly Vee2NetWrapper g_vee2NetWrapper = new Vee2NetWrapper();

    private Vee2Net m_vee2Net;
    private string m_appBaseDir = ProgramDir;

    static private string ProgramDir {
        get { return Path.GetDirectoryName(typeof(Vee2NetWrapper).Assembly.Location); }
    }

    internal Vee2Net GetVee2NetObject() {
        if (m_vee2Net == null) {
            m_vee2Net = new Vee2Net();
        }
        return m_vee2Net;
    }

    internal void ReleaseVee2NetObject() {
        m_vee2Net = null;
    }

    internal string GetAppBaseDir() {
        return m_appBaseDir;
    }

    internal void SetAppBaseDir(string appBaseDir) {
        m_appBaseDir = appBaseDir;
    }

    /// <summary>Makes the domain find vee2net and the program's assemblies in the program's folder.</summary>
    internal void IntializeVeeResolver(AppDomain domain) {
        domain.CreateInstanceFromAndUnwrap(typeof(VeeResolver).Assembly.Location, typeof(VeeResolver).FullName, false,
            BindingFlags.Default, null, new object[] { ProgramDir }, null, null);
    }
}
}
