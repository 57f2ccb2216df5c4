using System;
using System.IO;
using System.Reflection;

namespace Agilent.Vee.Vee2NetInterop {
/// <summary>
/// Made in a new application domain, from the program's file: lets that domain find vee2net and
/// the program's other assemblies in the program's folder.
/// </summary>
internal class VeeResolver : MarshalByRefObject {

    private readonly string m_programDir;

    public VeeResolver(string programDir) {
        m_programDir = programDir;
        AppDomain.CurrentDomain.AssemblyResolve += Resolve;
    }

    private Assembly Resolve(object sender, ResolveEventArgs e) {
        string file = Path.Combine(m_programDir, new AssemblyName(e.Name).Name + ".dll");
        return File.Exists(file) ? Assembly.LoadFrom(file) : null;
    }
}
}
