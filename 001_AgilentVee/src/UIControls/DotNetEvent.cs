using System;

namespace Agilent.Vee.UIControls {
/// <summary>Connects the events of a .NET object to the program's handler functions.</summary>
internal class DotNetEvent : IDisposable {
    internal DotNetEvent(string varName, IntPtr nport, IntPtr type, IntPtr unknown, int nEventHandlers, string[] eventHandlerNames) {
        throw new NotImplementedException("issue 14");
    }

    internal void Connect() { throw new NotImplementedException("issue 14"); }
    internal void Disconnect(string varName) { throw new NotImplementedException("issue 14"); }
    internal void AddEventHandlers(string varName, int nEventHandlers, string[] eventHandlerNames) { throw new NotImplementedException("issue 14"); }
    public void Dispose() { throw new NotImplementedException("issue 14"); }
}
}
