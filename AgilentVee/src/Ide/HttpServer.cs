/*
 * Exposes the engine's web-server activity as six events. Each Raise method passes its event to
 * Events.Raise with this object as sender, and the two request events also pass on the arguments
 * object the caller supplies. The class holds no state of its own, so events reach handlers in the
 * order the Raise methods are called.
 */
using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide {
/// <summary>The object-model face of the engine's web server: what it does, as events.</summary>
internal class HttpServer : IHttpServer, IHttpServerInternal {

    public event EventHandler Started;
    public event EventHandler Stopped;
    public event EventHandler ErrorOccurred;
    public event EventHandler<HttpProcessingWebRequestEventArgs> ProcessingWebRequest;
    public event EventHandler<HttpProcessingViewRequestEventArgs> ProcessingViewRequest;
    public event EventHandler ProcessedViewRequest;

    public void RaiseStartedEvent() {
        Events.Raise(Started, this);
    }

    public void RaiseStoppedEvent() {
        Events.Raise(Stopped, this);
    }

    public void RaiseErrorOccurredEvent() {
        Events.Raise(ErrorOccurred, this);
    }

    public void RaiseProcessingWebRequestEvent(HttpProcessingWebRequestEventArgs e) {
        Events.Raise(ProcessingWebRequest, this, e);
    }

    public void RaiseProcessingViewRequestEvent(HttpProcessingViewRequestEventArgs e) {
        Events.Raise(ProcessingViewRequest, this, e);
    }

    public void RaiseProcessedViewRequestEvent() {
        Events.Raise(ProcessedViewRequest, this);
    }
}
}
