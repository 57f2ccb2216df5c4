/*
 * Sets up a formula editor from the engine's flags, with both scroll bars or only the vertical
 * one, Tab kept unless modal, and read-only when input is ignored, then places it.
 */
using System;
using ActiproSoftware.SyntaxEditor;

namespace Agilent.Vee.UIControls {
/// <summary>The formula editor the engine places on one of its panels.</summary>
internal class DotNetFormulaBox : SyntaxEditor {

    internal readonly IntPtr ViewId;

    internal DotNetFormulaBox(IntPtr viewId, IntPtr parentHandle, int a, int b, int c, int d, bool showHScrollBar, bool textOnly, bool isModal, bool ignoreInput) {
        ViewId = viewId;
        ScrollBarType = showHScrollBar ? ScrollBarType.Both : ScrollBarType.VerticalWithoutSplitter;
        AcceptsTab = !isModal;
        ReadOnly = ignoreInput;
        EngineControl.Place(this, parentHandle, a, b, c, d);
    }
}
}
