using System;
using System.Windows.Forms;

namespace Agilent.Vee.UIControls {
/// <summary>A dialog editing one trace of an XY display.</summary>
internal class DotNetXyTraceEditor : Form {
    internal DotNetXyTraceEditor(IntPtr trace, IntPtr xyDisplay) {
        throw new NotImplementedException("issue 11");
    }
}
}
