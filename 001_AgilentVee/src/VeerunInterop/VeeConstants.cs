using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.VeerunInterop {
internal static class VeeConstants {
    static internal RunState ConvertShortToRunState(short veeRunState) { throw new NotImplementedException("issue 6"); }
    static internal ExecutionMode ConvertShortToExecutionMode(short veeExecutionMode) { throw new NotImplementedException("issue 6"); }
}
}
