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
        Raise(Started, EventArgs.Empty);
    }

    public void RaiseStoppedEvent() {
        Raise(Stopped, EventArgs.Empty);
    }

    public void RaiseErrorOccurredEvent() {
        Raise(ErrorOccurred, EventArgs.Empty);
    }

    public void RaiseProcessingWebRequestEvent(HttpProcessingWebRequestEventArgs e) {
        Raise(ProcessingWebRequest, e);
    }

    public void RaiseProcessingViewRequestEvent(HttpProcessingViewRequestEventArgs e) {
        Raise(ProcessingViewRequest, e);
    }

    public void RaiseProcessedViewRequestEvent() {
        Raise(ProcessedViewRequest, EventArgs.Empty);
    }

    private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs {
        if (handler != null) {
            handler(this, e);
        }
    }

    private void Raise(EventHandler handler, EventArgs e) {
        if (handler != null) {
            handler(this, e);
        }
    }
}
}
