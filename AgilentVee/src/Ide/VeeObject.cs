/*
 * Gives one native engine pointer a managed object: three notifications, reachable only through
 * IVeeObjectInternal, become the public DescriptionChanged, TitleChanged and HighlightRequested
 * events, each raised with this object as sender.
 */
using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide {
/// <summary>The object of one engine device or context.</summary>
internal class VeeObject : IVeeObject, IVeeObjectInternal {

    internal VeeObject(IntPtr nativeObject) {
        NativeObject = nativeObject;
    }

    public IntPtr NativeObject { get; private set; }

    public event EventHandler DescriptionChanged;
    public event EventHandler TitleChanged;
    public event EventHandler HighlightRequested;

    /// <summary>
    /// This is implemented explicitly because a public method could not share the
    /// DescriptionChanged event's name.
    /// </summary>
    void IVeeObjectInternal.DescriptionChanged() {
        Events.Raise(DescriptionChanged, this);
    }

    void IVeeObjectInternal.OnTitleChanged() {
        Events.Raise(TitleChanged, this);
    }

    void IVeeObjectInternal.NPortDeviceHightlight() {
        Events.Raise(HighlightRequested, this);
    }
}
}
