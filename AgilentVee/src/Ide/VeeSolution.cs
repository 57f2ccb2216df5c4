using System;
using System.Collections.Generic;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide {
/// <summary>
/// The open solution: its one active project, and one object per engine device it is asked
/// for.
/// </summary>
internal class VeeSolution : ISolution, ISolutionInternal, ICodeModelGetVeeObjectInternal {

    private readonly VeeProject m_project = new VeeProject();
    private readonly Dictionary<IntPtr, VeeObject> m_objects = new Dictionary<IntPtr, VeeObject>();

    public IProject ActiveProject {
        get { return m_project; }
    }

    /// <summary>The object of that device, made the first time it is asked for; none for null.</summary>
    public IVeeObject GetVeeObjectForIntPtr(IntPtr nativeObject) {
        if (nativeObject == IntPtr.Zero) {
            return null;
        }
        VeeObject veeObject;
        if (!m_objects.TryGetValue(nativeObject, out veeObject)) {
            veeObject = new VeeObject(nativeObject);
            m_objects.Add(nativeObject, veeObject);
        }
        return veeObject;
    }
}
}
