using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Vee.UIControls {
/// <summary>
/// A list of lines the engine places on one of its panels, such as a transaction list: one line
/// is highlighted, the last line stands for "no transaction", and the colours come from the
/// engine's palette, with their own pair while read-only.
/// </summary>
internal class DotNetListView : ListBox {

    private int m_back = 15, m_fore = 0, m_highlightBack = 12, m_highlightFore = 15, m_runBack = 7, m_runFore = 0;

    internal readonly IntPtr ViewId;

    internal DotNetListView(IntPtr viewId, IntPtr parentHandle, int a, int b, int c, int d, bool showHScrollBar) {
        ViewId = viewId;
        LastHighlightItem = -1;
        SelectionMode = SelectionMode.MultiExtended;
        HorizontalScrollbar = showHScrollBar;
        IntegralHeight = false;
        DrawMode = DrawMode.OwnerDrawFixed;
        BuildColors();
        EngineControl.Place(this, parentHandle, a, b, c, d);
    }

    internal int LastHighlightItem { get; private set; }

    internal bool ReadOnly { get; set; }

    /// <summary>The line that stands for "no transaction": the last one.</summary>
    internal int DefaultItemIndex {
        get { return Items.Count - 1; }
    }

    internal void HighlightAtLine(int index) {
        LastHighlightItem = index;
        Invalidate();
    }

    internal void MoveToTopLine() {
        HighlightAtLine(0);
    }

    internal void MoveToNextLine() {
        HighlightAtLine(Math.Min(LastHighlightItem + 1, Items.Count - 1));
    }

    internal void MoveToPreLine() {
        HighlightAtLine(Math.Max(LastHighlightItem - 1, 0));
    }

    internal void InsertItemAtPos(int index, string text) {
        Items.Insert(index, text);
    }

    internal void DeleteItemAtIndex(int index) {
        Items.RemoveAt(index);
    }

    internal void EditItemContent(int index, string text) {
        Items[index] = text;
    }

    internal string GetItemTextAt(int index) {
        return (string)Items[index];
    }

    /// <summary>Colours the list from the palette indexes, read-only or not.</summary>
    internal void BuildColors() {
        BackColor = EngineControl.Palette[ReadOnly ? m_runBack : m_back];
        ForeColor = EngineControl.Palette[ReadOnly ? m_runFore : m_fore];
    }

    internal void UpdateColors(int backColorIdx, int foreColorIdx, int hlBackColorIdx, int hlForeColorIdx, int runBackColorIdx, int runForeColorIdx) {
        m_back = backColorIdx;
        m_fore = foreColorIdx;
        m_highlightBack = hlBackColorIdx;
        m_highlightFore = hlForeColorIdx;
        m_runBack = runBackColorIdx;
        m_runFore = runForeColorIdx;
        BuildColors();
        Invalidate();
    }

    internal void SetFocusToSelf() {
        Focus();
    }

    internal bool IsMultiSelected() {
        return SelectedItems.Count > 1;
    }

    /// <summary>The list as it is drawn.</summary>
    internal Bitmap RenderToBitmap() {
        Bitmap bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
        using (Graphics graphics = Graphics.FromImage(bitmap)) {
            graphics.Clear(BackColor);
            for (int i = 0; i < Items.Count; i++) {
                Draw(graphics, new Rectangle(0, i * ItemHeight, bitmap.Width, ItemHeight), i);
            }
        }
        return bitmap;
    }

    protected override void OnDrawItem(DrawItemEventArgs e) {
        if (e.Index >= 0) {
            Draw(e.Graphics, e.Bounds, e.Index);
        }
    }

    /// <summary>Draws a line, in the highlight colours when it is the highlighted one, else in the selection colours when it is selected.</summary>
    private void Draw(Graphics graphics, Rectangle bounds, int index) {
        bool highlighted = index == LastHighlightItem;
        bool selected = !highlighted && GetSelected(index);
        using (Brush back = new SolidBrush(highlighted ? EngineControl.Palette[m_highlightBack] : selected ? SystemColors.Highlight : BackColor)) {
            graphics.FillRectangle(back, bounds);
        }
        TextRenderer.DrawText(graphics, (string)Items[index], Font, bounds,
            highlighted ? EngineControl.Palette[m_highlightFore] : selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.Left);
    }
}
}
