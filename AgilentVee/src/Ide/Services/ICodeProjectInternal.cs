/*
 * Declares how a change of execution mode is reported, passing the new mode.
 */
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services {
internal interface ICodeProjectInternal {
    void RaiseExecutionModeChangedEvent(ExecutionMode newMode);
}
}
