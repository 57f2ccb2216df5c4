/*
 * Maps the engine's short codes onto RunState and ExecutionMode by their numeric value, and
 * refuses any code the enum does not define.
 */
using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.VeerunInterop {
/// <summary>Turns the engine's numbers into the object model's values.</summary>
internal static class VeeConstants {
    static internal RunState ConvertShortToRunState(short veeRunState) {
        return Convert<RunState>(veeRunState);
    }

    static internal ExecutionMode ConvertShortToExecutionMode(short veeExecutionMode) {
        return Convert<ExecutionMode>(veeExecutionMode);
    }

    static private T Convert<T>(short value) {
        // The short is widened to int to match the enum's underlying type, as IsDefined requires.
        if (!Enum.IsDefined(typeof(T), (int)value)) {
            throw new ArgumentOutOfRangeException("value", value, "The engine has no " + typeof(T).Name + " numbered so.");
        }
        return (T)(object)(int)value;
    }
}
}
