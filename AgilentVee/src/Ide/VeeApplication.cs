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
        Events.Raise(SolutionOpening, this);
    }

    public void RaiseSolutionOpenedEvent() {
        Events.Raise(SolutionOpened, this);
    }

    public void RaiseSolutionClosingEvent() {
        Events.Raise(SolutionClosing, this);
    }

    public void RaiseSolutionClosedEvent() {
        Events.Raise(SolutionClosed, this);
        m_solution = null;
    }

    public void RaiseSolutionNameChangedEvent() {
        Events.Raise(SolutionNameChanged, this);
    }

    /// <summary>The text the handlers hand back to print, or null when none does.</summary>
    public string RaiseSolutionPrintRequestedEvent() {
        SolutionPrintRequestedEventArgs e = new SolutionPrintRequestedEventArgs();
        Events.Raise(SolutionPrintRequested, this, e);
        return e.Text;
    }
}
}
