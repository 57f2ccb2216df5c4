using System;

namespace Agilent.Vee.ObjectModel {
internal class HttpProcessingWebRequestEventArgs : EventArgs {
    public HttpProcessingWebRequestEventArgs(string timestamp, string clientName, string clientIp, string url) {
        throw new NotImplementedException("issue 6");
    }
}

internal class HttpProcessingViewRequestEventArgs : EventArgs {
    public HttpProcessingViewRequestEventArgs(string name) {
        throw new NotImplementedException("issue 6");
    }
}
}
