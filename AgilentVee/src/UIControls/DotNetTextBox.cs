using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Win32Interop;

namespace Agilent.Vee.UIControls {
/// <summary>
/// A rich text box the engine places on one of its panels: plain text or formatted, and marked
/// old style when formatted text fell back to plain.
/// </summary>
internal class DotNetTextBox : RichTextBox {

    private Graphics m_formatGraphics;

    internal readonly IntPtr ViewId;

    internal DotNetTextBox(IntPtr viewId, IntPtr parentHandle, int a, int b, int c, int d, bool showHScrollBar, bool textOnly, bool isModal, bool ignoreInput) {
        ViewId = viewId;
        TextOnly = textOnly;
        ScrollBars = showHScrollBar ? RichTextBoxScrollBars.Both : RichTextBoxScrollBars.Vertical;
        WordWrap = !showHScrollBar;
        // In a modal dialog Tab moves to the next control.
        AcceptsTab = !isModal;
        ReadOnly = ignoreInput;
        EngineControl.Place(this, parentHandle, a, b, c, d);
    }

    internal bool TextOnly { get; private set; }

    internal bool IsOldStyle { get; set; }

    /// <summary>The formatted text; text that is not RTF is refused, as .NET's rich text box does.</summary>
    public new string Rtf {
        get { return base.Rtf; }
        set { base.Rtf = RtfOnly(value); }
    }

    /// <summary>
    /// The formatted text at the selection; text that is not RTF is refused, as by Rtf. The caret
    /// ends after the inserted text, as in .NET's rich text box (Mono's leaves it one short).
    /// </summary>
    public new string SelectedRtf {
        get { return base.SelectedRtf; }
        set {
            int after = TextLength - SelectionStart - SelectionLength;
            base.SelectedRtf = RtfOnly(value);
            Select(TextLength - after, 0);
        }
    }

    /// <summary>The text when it is RTF; other text is refused with an ArgumentException.</summary>
    static private string RtfOnly(string value) {
        if (!value.TrimStart().StartsWith(@"{\rtf")) {
            throw new ArgumentException("The text is not RTF.", "value");
        }
        return value;
    }

    /// <summary>
    /// Colours all the text in the new colour and keeps its fonts, as .NET's rich text box does.
    /// Mono's base would set every run to the box's font, and again whenever the window is
    /// re-created (as for a border change), which can throw after heavy editing.
    /// </summary>
    protected override void OnForeColorChanged(EventArgs e) {
        int start = SelectionStart, length = SelectionLength;
        Select(0, TextLength);
        SelectionColor = ForeColor;
        Select(start, length);
        Invalidate();
    }

    /// <summary>Hands the box's content to the engine, for the view it belongs to.</summary>
    internal void UpdateVEEModel() {
        VeerunNativeMethods.veerunUpdateTextModel(ViewId, TextOnly ? Text : Rtf);
    }

    /// <summary>Draws the text from charFrom to charTo into the rectangle of the device context.</summary>
    internal void FormatRange(RECT rect, IntPtr hdc, int charFrom, int charTo) {
        FormatRangeDone();
        m_formatGraphics = Graphics.FromHdc(hdc);
        Rectangle bounds = Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom);
        using (Brush back = new SolidBrush(BackColor)) {
            m_formatGraphics.FillRectangle(back, bounds);
        }
        string text = Text.Substring(charFrom, Math.Max(0, Math.Min(charTo, TextLength) - charFrom));
        TextRenderer.DrawText(m_formatGraphics, text, Font, bounds, ForeColor, TextFormatFlags.WordBreak);
    }

    /// <summary>Releases what the last FormatRange left.</summary>
    internal void FormatRangeDone() {
        if (m_formatGraphics != null) {
            m_formatGraphics.Dispose();
            m_formatGraphics = null;
        }
    }
}
}
