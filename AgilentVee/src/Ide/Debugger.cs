using System;
using System.Diagnostics;
using System.IO;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide {
/// <summary>The debugger: the engine's run state, and room for a dump of the process.</summary>
internal class Debugger : IDebugger, IDebuggerInternal {

    public RunState RunState { get; private set; }

    public event EventHandler<RunStateChangedEventArgs> RunStateChanged;

    public void RaiseRunStateChangedEvent(RunState newRunState) {
        RunState = newRunState;
        Events.Raise(RunStateChanged, this, new RunStateChangedEventArgs(newRunState));
    }

    /// <summary>
    /// Reports a caution when the disk the dump is written to has less free space than a dump of
    /// this process's memory needs.
    /// </summary>
    public void CheckDiskSpaceForMinidump() {
        string dumpFile = WriteMiniDumpWrapper.DumpFilePath;
        long needed = Process.GetCurrentProcess().PrivateMemorySize64;
        DriveInfo dumpDrive = null;
        foreach (DriveInfo drive in DriveInfo.GetDrives()) {
            string root = drive.RootDirectory.FullName;
            if (dumpFile.StartsWith(root) && (dumpDrive == null || root.Length > dumpDrive.RootDirectory.FullName.Length)) {
                dumpDrive = drive;
            }
        }
        if (dumpDrive != null && dumpDrive.AvailableFreeSpace < needed) {
            VeerunNativeMethods.addCautionInfo("A dump of this process needs " + needed + " bytes; " + dumpDrive.RootDirectory.FullName + " has " + dumpDrive.AvailableFreeSpace + " free.");
            VeerunNativeMethods.reportCaution("Not enough disk space to save a dump if the program fails.");
        }
    }
}
}
