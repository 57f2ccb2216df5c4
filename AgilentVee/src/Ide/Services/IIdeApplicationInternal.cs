/*
 * Declares raise methods for opening, closing and renaming the solution; only the print request
 * gives back a string.
 */
namespace Agilent.Vee.Ide.Services {
internal interface IIdeApplicationInternal {
    void RaiseSolutionOpeningEvent();
    void RaiseSolutionOpenedEvent();
    void RaiseSolutionClosingEvent();
    void RaiseSolutionClosedEvent();
    void RaiseSolutionNameChangedEvent();
    string RaiseSolutionPrintRequestedEvent();
}

internal interface ISolutionInternal {
}
}
