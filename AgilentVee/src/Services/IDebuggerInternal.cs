/*
 * Lets holders raise RunStateChanged and check disk space for a minidump.
 */
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Services {
internal interface IDebuggerInternal {
    void RaiseRunStateChangedEvent(RunState newRunState);
    void CheckDiskSpaceForMinidump();
}
}
