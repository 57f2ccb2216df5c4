/*
 * Hands out one local user-function library and passes each new execution mode to
 * ExecutionModeChanged subscribers inside ExecutionModeChangedEventArgs.
 */
using System;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>The solution's project, which is also its own code model.</summary>
internal class VeeProject : ICodeProject, ICodeProjectInternal, ICodeModel {

    /// <summary>
    /// It is readonly and made with the project, so every read of LocalUserFunctionLibrary yields
    /// the same instance.
    /// </summary>
    private readonly UserFunctionLibrary m_localLibrary = new UserFunctionLibrary();

    public ICodeModel CodeModel {
        get { return this; }
    }

    public IUserFunctionLibrary LocalUserFunctionLibrary {
        get { return m_localLibrary; }
    }

    public event EventHandler<ExecutionModeChangedEventArgs> ExecutionModeChanged;

    public void RaiseExecutionModeChangedEvent(ExecutionMode newMode) {
        Events.Raise(ExecutionModeChanged, this, new ExecutionModeChangedEventArgs(newMode));
    }
}
}
