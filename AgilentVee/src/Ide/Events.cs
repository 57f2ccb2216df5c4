using System;

namespace Agilent.Vee.Ide {
/// <summary>Raises an event for its subscribers, when it has any.</summary>
internal static class Events {
    static internal void Raise(EventHandler handler, object sender) {
        if (handler != null) {
            handler(sender, EventArgs.Empty);
        }
    }

    static internal void Raise<T>(EventHandler<T> handler, object sender, T e) where T : EventArgs {
        if (handler != null) {
            handler(sender, e);
        }
    }
}
}
