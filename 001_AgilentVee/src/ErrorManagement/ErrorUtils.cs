using System;

namespace Agilent.Vee.ErrorManagement {
internal static class ErrorUtils {
    static internal string GetVeeErrorInfoFromDotNetException(Exception e) { throw new NotImplementedException("issue 13"); }
}
}
