using System;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>The application object of the object model.</summary>
internal class VeeApplication : IApplication, IIdeApplicationInternal {

    public bool BatchMode { get; internal set; }

    public ISolution Solution {
        get { throw new NotImplementedException("issue 6"); }
    }

    public void RaiseSolutionOpeningEvent() { throw new NotImplementedException("issue 6"); }
    public void RaiseSolutionOpenedEvent() { throw new NotImplementedException("issue 6"); }
    public void RaiseSolutionClosingEvent() { throw new NotImplementedException("issue 6"); }
    public void RaiseSolutionClosedEvent() { throw new NotImplementedException("issue 6"); }
    public void RaiseSolutionNameChangedEvent() { throw new NotImplementedException("issue 6"); }
    public string RaiseSolutionPrintRequestedEvent() { throw new NotImplementedException("issue 6"); }
}
}
