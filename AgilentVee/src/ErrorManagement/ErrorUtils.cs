using System;
using System.Text;

namespace Agilent.Vee.ErrorManagement {
internal static class ErrorUtils {
    /// <summary>The exception's type and message, then those of each inner exception, a line each.</summary>
    static internal string GetVeeErrorInfoFromDotNetException(Exception e) {
        StringBuilder info = new StringBuilder();
        for (; e != null; e = e.InnerException) {
            if (info.Length > 0) {
                info.AppendLine();
            }
            info.Append(e.GetType().FullName + ": " + e.Message);
        }
        return info.ToString();
    }
}
}
