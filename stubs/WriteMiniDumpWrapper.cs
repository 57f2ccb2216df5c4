// Stand-in for dbghelp's minidump: writes a small dump file of what the process can say about
// itself.
using System;

namespace Agilent.Vee {
internal static class WriteMiniDumpWrapper {
    static internal void WriteMiniDump() { throw new NotImplementedException("issue 3"); }
}
}
