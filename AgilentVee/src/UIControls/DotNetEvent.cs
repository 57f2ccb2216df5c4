using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Agilent.Vee.VeerunInterop;
using vee = Veemix85.VeeDefs.vee;

namespace Agilent.Vee.UIControls {
/// <summary>
/// Connects the events of a .NET object to the program's handler functions: the function named
/// "variable_Event" handles that event of the object the variable holds, and the engine is asked
/// to call it when the event fires.
/// </summary>
internal class DotNetEvent : IDisposable {

    /// <summary>One subscription: calls its handler function through the engine.</summary>
    private class Subscription {
        private readonly IntPtr m_nport;
        internal readonly string Handler;
        internal readonly EventInfo Event;
        internal readonly Delegate Delegate;

        internal Subscription(IntPtr nport, string handler, EventInfo eventInfo) {
            m_nport = nport;
            Handler = handler;
            Event = eventInfo;
            Delegate = System.Delegate.CreateDelegate(eventInfo.EventHandlerType, this, typeof(Subscription).GetMethod("Fire", BindingFlags.NonPublic | BindingFlags.Instance));
        }

        private void Fire(object sender, EventArgs e) {
            VeerunNativeMethods.veerunCallEventHandler(m_nport, Handler, sender, e);
        }
    }

    private readonly IntPtr m_nport;
    private readonly object m_target;
    private readonly Type m_type;
    private readonly List<string> m_handlers = new List<string>();
    private readonly List<Subscription> m_subscriptions = new List<Subscription>();
    private readonly string m_varName;
    private bool m_connected;

    /// <summary>The object's events are those of the declared type the type record holds, else of the object's own type.</summary>
    internal unsafe DotNetEvent(string varName, IntPtr nport, IntPtr type, IntPtr unknown, int nEventHandlers, string[] eventHandlerNames) {
        m_varName = varName;
        m_nport = nport;
        m_target = Marshal.GetObjectForIUnknown(unknown);
        vee.tagASSEMTYPEINFO* typeInfo = (vee.tagASSEMTYPEINFO*)type;
        m_type = typeInfo != null && typeInfo->GcHandle != null ? (Type)GCHandle.FromIntPtr((IntPtr)typeInfo->GcHandle).Target : m_target.GetType();
        m_handlers.AddRange(eventHandlerNames);
    }

    /// <summary>Subscribes to each event that one of the handler functions is named for.</summary>
    internal void Connect() {
        m_connected = true;
        foreach (string handler in m_handlers) {
            Subscribe(handler);
        }
    }

    /// <summary>Drops the subscriptions of the variable's handlers.</summary>
    internal void Disconnect(string varName) {
        foreach (Subscription subscription in m_subscriptions.FindAll(s => s.Handler.StartsWith(varName + "_"))) {
            subscription.Event.RemoveEventHandler(m_target, subscription.Delegate);
            m_subscriptions.Remove(subscription);
        }
        m_connected = false;
    }

    /// <summary>Adds handler functions; while connected, their events are subscribed to at once.</summary>
    internal void AddEventHandlers(string varName, int nEventHandlers, string[] eventHandlerNames) {
        foreach (string handler in eventHandlerNames) {
            if (!m_handlers.Contains(handler)) {
                m_handlers.Add(handler);
                if (m_connected) {
                    Subscribe(handler);
                }
            }
        }
    }

    public void Dispose() {
        Disconnect(m_varName);
        m_handlers.Clear();
    }

    private void Subscribe(string handler) {
        if (!handler.StartsWith(m_varName + "_") || m_subscriptions.Exists(s => s.Handler == handler)) {
            return;
        }
        EventInfo eventInfo = m_type.GetEvent(handler.Substring(m_varName.Length + 1));
        if (eventInfo != null) {
            Subscription subscription = new Subscription(m_nport, handler, eventInfo);
            eventInfo.AddEventHandler(m_target, subscription.Delegate);
            m_subscriptions.Add(subscription);
        }
    }
}
}
