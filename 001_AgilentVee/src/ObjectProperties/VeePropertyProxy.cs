using System;

namespace Agilent.Vee.ObjectProperties {
/// <summary>Shows the properties of the engine object it carries.</summary>
internal class VeePropertyProxy {
    internal VeePropertyProxy(IntPtr carrier) {
        throw new NotImplementedException("issue 11");
    }
}
}
