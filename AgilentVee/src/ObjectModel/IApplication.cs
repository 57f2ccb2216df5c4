using System;

namespace Agilent.Vee.ObjectModel {
/// <summary>Handlers of a print request put the text to print in Text.</summary>
internal class SolutionPrintRequestedEventArgs : EventArgs {
    internal string Text;
}

internal interface IApplication {
    bool BatchMode { get; }
    ISolution Solution { get; }
    event EventHandler SolutionOpening;
    event EventHandler SolutionOpened;
    event EventHandler SolutionClosing;
    event EventHandler SolutionClosed;
    event EventHandler SolutionNameChanged;
    event EventHandler<SolutionPrintRequestedEventArgs> SolutionPrintRequested;
}
}
