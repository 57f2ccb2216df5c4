using System;
using System.Collections.Generic;

namespace Agilent.Vee.Services {
/// <summary>
/// Holds one object per service key. The keys are empty interfaces; the object registered under
/// a key implements the interfaces its users cast it to.
/// </summary>
internal class ServiceManager {

    static private readonly ServiceManager s_instance = new ServiceManager();

    private readonly Dictionary<Type, object> m_services = new Dictionary<Type, object>();

    static internal ServiceManager Instance {
        get { return s_instance; }
    }

    internal object GetService(Type serviceKey) {
        object service;
        lock (m_services) {
            m_services.TryGetValue(serviceKey, out service);
        }
        return service;
    }

    internal void AddService(Type serviceKey, object service) {
        lock (m_services) {
            m_services[serviceKey] = service;
        }
    }

    internal void RemoveService(Type serviceKey) {
        lock (m_services) {
            m_services.Remove(serviceKey);
        }
    }
}
}
