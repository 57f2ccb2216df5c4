using System;

namespace Agilent.Vee.Vee2NetInterop {
/// <summary>Creates and keeps the one Vee2Net object, and the folder .NET assemblies load from.</summary>
internal class Vee2NetWrapper {
    static internal readonly Vee2NetWrapper g_vee2NetWrapper = new Vee2NetWrapper();

    internal Vee2Net GetVee2NetObject() { throw new NotImplementedException("issue 12"); }
    internal void ReleaseVee2NetObject() { throw new NotImplementedException("issue 12"); }
    internal string GetAppBaseDir() { throw new NotImplementedException("issue 12"); }
    internal void SetAppBaseDir(string appBaseDir) { throw new NotImplementedException("issue 12"); }
    internal void IntializeVeeResolver(AppDomain domain) { throw new NotImplementedException("issue 12"); }
}
}
