/*
 * Internal side of the public model: it raises user function add and delete events, maps a native
 * pointer to its IVeeObject, and fires an object's change and highlight notices.
 */
using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Services {
internal interface IUserFunctionLibraryInternal {
    void RaiseLocalUserFunctionAddedEvent(IntPtr userFunction);
    void RaiseLocalUserFunctionDeletedEvent(IntPtr userFunction);
}

internal interface ICodeModelGetVeeObjectInternal {
    IVeeObject GetVeeObjectForIntPtr(IntPtr nativeObject);
}

internal interface IVeeObjectInternal {
    void DescriptionChanged();
    void OnTitleChanged();
    void NPortDeviceHightlight();
}
}
