using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Vee.UIControls {
/// <summary>A list of lines the engine places on one of its panels, with a highlighted line.</summary>
internal class DotNetListView : ListBox {
    internal DotNetListView(IntPtr viewId, IntPtr parentHandle, int a, int b, int c, int d, bool showHScrollBar) {
        throw new NotImplementedException("issue 10");
    }

    internal int LastHighlightItem { get { throw new NotImplementedException("issue 10"); } }
    internal bool ReadOnly { get { throw new NotImplementedException("issue 10"); } set { throw new NotImplementedException("issue 10"); } }
    internal int DefaultItemIndex { get { throw new NotImplementedException("issue 10"); } }
    internal void HighlightAtLine(int index) { throw new NotImplementedException("issue 10"); }
    internal void MoveToTopLine() { throw new NotImplementedException("issue 10"); }
    internal void MoveToNextLine() { throw new NotImplementedException("issue 10"); }
    internal void MoveToPreLine() { throw new NotImplementedException("issue 10"); }
    internal void InsertItemAtPos(int index, string text) { throw new NotImplementedException("issue 10"); }
    internal void DeleteItemAtIndex(int index) { throw new NotImplementedException("issue 10"); }
    internal void EditItemContent(int index, string text) { throw new NotImplementedException("issue 10"); }
    internal string GetItemTextAt(int index) { throw new NotImplementedException("issue 10"); }
    internal void BuildColors() { throw new NotImplementedException("issue 10"); }
    internal void UpdateColors(int backColorIdx, int foreColorIdx, int hlBackColorIdx, int hlForeColorIdx, int runBackColorIdx, int runForeColorIdx) { throw new NotImplementedException("issue 10"); }
    internal void SetFocusToSelf() { throw new NotImplementedException("issue 10"); }
    internal bool IsMultiSelected() { throw new NotImplementedException("issue 10"); }
    internal Bitmap RenderToBitmap() { throw new NotImplementedException("issue 10"); }
}
}
