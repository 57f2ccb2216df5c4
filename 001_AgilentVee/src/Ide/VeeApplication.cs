using System;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>
/// The application object of the object model. It holds the open solution from the engine's
/// solution-opening call to its solution-closed call.
/// </summary>
internal class VeeApplication : IApplication, IIdeApplicationInternal {

    private VeeSolution m_solution;

    public bool BatchMode { get; internal set; }

    public ISolution Solution {
        get { return m_solution; }
    }

    public event EventHandler SolutionOpening;
    public event EventHandler SolutionOpened;
    public event EventHandler SolutionClosing;
    public event EventHandler SolutionClosed;
    public event EventHandler SolutionNameChanged;
    public event EventHandler<SolutionPrintRequestedEventArgs> SolutionPrintRequested;

    public void RaiseSolutionOpeningEvent() {
        m_solution = new VeeSolution();
        Raise(SolutionOpening);
    }

    public void RaiseSolutionOpenedEvent() {
        Raise(SolutionOpened);
    }

    public void RaiseSolutionClosingEvent() {
        Raise(SolutionClosing);
    }

    public void RaiseSolutionClosedEvent() {
        Raise(SolutionClosed);
        m_solution = null;
    }

    public void RaiseSolutionNameChangedEvent() {
        Raise(SolutionNameChanged);
    }

    /// <summary>The text the handlers hand back to print, or null when none does.</summary>
    public string RaiseSolutionPrintRequestedEvent() {
        SolutionPrintRequestedEventArgs e = new SolutionPrintRequestedEventArgs();
        EventHandler<SolutionPrintRequestedEventArgs> handler = SolutionPrintRequested;
        if (handler != null) {
            handler(this, e);
        }
        return e.Text;
    }

    private void Raise(EventHandler handler) {
        if (handler != null) {
            handler(this, EventArgs.Empty);
        }
    }
}
}
