// Stand-in for dbghelp's minidump: writes a small dump file of what the process can say about
// itself (its identity, memory, threads and modules) into the temporary folder.
using System;
using System.Diagnostics;
using System.IO;

namespace Agilent.Vee {
internal static class WriteMiniDumpWrapper {

    /// <summary>The file the dump of this process goes to.</summary>
    static internal string DumpFilePath {
        get { return Path.Combine(Path.GetTempPath(), "AgilentVee-" + Process.GetCurrentProcess().Id + ".dmp"); }
    }

    static internal void WriteMiniDump() {
        Process process = Process.GetCurrentProcess();
        using (StreamWriter dump = new StreamWriter(DumpFilePath)) {
            dump.WriteLine("Process: {0} ({1})", process.ProcessName, process.Id);
            dump.WriteLine("Time: {0:u}", DateTime.UtcNow);
            dump.WriteLine("Command line: {0}", Environment.CommandLine);
            dump.WriteLine("Working set: {0}", process.WorkingSet64);
            dump.WriteLine("Private memory: {0}", process.PrivateMemorySize64);
            dump.WriteLine("Threads: {0}", process.Threads.Count);
            dump.WriteLine("Stack: {0}", Environment.StackTrace);
            foreach (ProcessModule module in process.Modules) {
                dump.WriteLine("Module: {0}", module.FileName);
            }
        }
    }
}
}
