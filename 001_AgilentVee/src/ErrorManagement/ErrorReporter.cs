using System;

namespace Agilent.Vee.ErrorManagement {
internal static class ErrorReporter {
    static internal void SendReport(string pathToMinidump, string errorInfo, string versionInfo) { throw new NotImplementedException("issue 15"); }
}
}
