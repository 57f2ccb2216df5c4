/*
 * Lets a caller add one text item, with its device pointer, to the call stack.
 */
using System;

namespace Agilent.Vee.ObjectModel {
internal interface ICallStackWindow {
    void RequestAddOneItem(string item, IntPtr device);
}
}
