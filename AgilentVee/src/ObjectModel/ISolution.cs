/*
 * Models the chain from the solution's active project down to its code model and the local user
 * function library, whose add and delete events name each function by its native pointer. A code
 * project also reports execution mode changes. Each engine object exposes its native pointer, with
 * events for description, title and highlight changes.
 */
using System;

namespace Agilent.Vee.ObjectModel {
internal class ExecutionModeChangedEventArgs : EventArgs {
    internal readonly ExecutionMode ExecutionMode;

    internal ExecutionModeChangedEventArgs(ExecutionMode executionMode) {
        ExecutionMode = executionMode;
    }
}

/// <summary>Names a user function by the engine's pointer to it.</summary>
internal class UserFunctionEventArgs : EventArgs {
    internal readonly IntPtr UserFunction;

    internal UserFunctionEventArgs(IntPtr userFunction) {
        UserFunction = userFunction;
    }
}

internal interface ISolution {
    IProject ActiveProject { get; }
}

/// <summary>
/// IProject declares no members, so reaching the code model takes an ICodeProject.
/// </summary>
internal interface IProject {
}

internal interface ICodeProject : IProject {
    ICodeModel CodeModel { get; }
    event EventHandler<ExecutionModeChangedEventArgs> ExecutionModeChanged;
}

internal interface ICodeModel {
    IUserFunctionLibrary LocalUserFunctionLibrary { get; }
}

internal interface IUserFunctionLibrary {
    event EventHandler<UserFunctionEventArgs> LocalUserFunctionAdded;
    event EventHandler<UserFunctionEventArgs> LocalUserFunctionDeleted;
}

/// <summary>A device or context of the engine.</summary>
internal interface IVeeObject {
    IntPtr NativeObject { get; }
    event EventHandler DescriptionChanged;
    event EventHandler TitleChanged;
    event EventHandler HighlightRequested;
}
}
