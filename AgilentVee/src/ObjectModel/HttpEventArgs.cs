/*
 * Declares the event set through which the program's web server reports starting, stopping,
 * errors, and each web or view request it handles. Both argument classes take their values once in
 * the constructor and keep them in readonly fields, so every handler of one raise sees the same
 * values.
 */
using System;

namespace Agilent.Vee.ObjectModel {
/// <summary>A web request the program's web server is processing.</summary>
internal class HttpProcessingWebRequestEventArgs : EventArgs {
    /// <summary>
    /// The time comes as text, not as a DateTime, and is passed on unparsed.
    /// </summary>
    internal readonly string Timestamp;
    internal readonly string ClientName;
    internal readonly string ClientIp;
    internal readonly string Url;

    public HttpProcessingWebRequestEventArgs(string timestamp, string clientName, string clientIp, string url) {
        Timestamp = timestamp;
        ClientName = clientName;
        ClientIp = clientIp;
        Url = url;
    }
}

/// <summary>A request for the view of the named program part.</summary>
internal class HttpProcessingViewRequestEventArgs : EventArgs {
    internal readonly string Name;

    public HttpProcessingViewRequestEventArgs(string name) {
        Name = name;
    }
}

internal interface IHttpServer {
    event EventHandler Started;
    event EventHandler Stopped;
    event EventHandler ErrorOccurred;
    event EventHandler<HttpProcessingWebRequestEventArgs> ProcessingWebRequest;
    event EventHandler<HttpProcessingViewRequestEventArgs> ProcessingViewRequest;
    event EventHandler ProcessedViewRequest;
}
}
