/*
 * Provides one raise method for each IHttpServer event, passing along the same event data, so code
 * holding this interface can fire the server's events.
 */
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Services {
internal interface IHttpServerInternal {
    void RaiseStartedEvent();
    void RaiseStoppedEvent();
    void RaiseErrorOccurredEvent();
    void RaiseProcessingWebRequestEvent(HttpProcessingWebRequestEventArgs e);
    void RaiseProcessingViewRequestEvent(HttpProcessingViewRequestEventArgs e);
    void RaiseProcessedViewRequestEvent();
}
}
