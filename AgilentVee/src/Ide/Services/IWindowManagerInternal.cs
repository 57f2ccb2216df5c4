/*
 * Declares a client-view change raise, a title update, and the application window's handle.
 */
using System;

namespace Agilent.Vee.Ide.Services {
internal interface IWindowManagerInternal {
    void RaiseClientViewChangedEvent();
    void UpdateWindowsTitleFromPP(string newTitle);
    IntPtr ApplicationWindowHandle { get; }
}
}
