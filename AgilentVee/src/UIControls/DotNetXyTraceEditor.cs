/*
 * Loads one trace from the engine, shows its name, palette colour, line type and point type as
 * fields, and writes a new trace record back only when the dialog closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.Ide;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.UIControls {
/// <summary>A dialog editing one trace of an XY display: its name, colour, line type and point type.</summary>
internal class DotNetXyTraceEditor : FieldsDialog {

    static private readonly string[] s_lineTypes = { "Solid", "Dashed", "Dotted", "None" };
    static private readonly string[] s_pointTypes = { "None", "Dot", "Circle", "Square", "Cross" };

    /// <summary>
    /// The engine's trace pointer, read in the constructor and written back on OK.
    /// </summary>
    private readonly IntPtr m_trace;
    // The trace's own colour, kept when none of the list's is chosen.
    private readonly Color m_color;

    internal readonly TextBox TraceName;
    internal readonly ComboBox TraceColor;
    internal readonly ComboBox LineType;
    internal readonly ComboBox PointType;

    internal DotNetXyTraceEditor(IntPtr trace, IntPtr xyDisplay) : base("Trace") {
        m_trace = trace;
        VeerunNativeMethods.Trace current = VeerunNativeMethods.veerunGetTrace(trace);
        m_color = current.Color;
        TraceName = Add("Name", new TextBox { Text = current.Name });
        TraceColor = Add("Color", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
        foreach (Color color in EngineControl.Palette) {
            TraceColor.Items.Add(color.Name);
        }
        // A colour whose name is not in the palette list leaves no item selected, so OK then keeps
        // m_color.
        TraceColor.SelectedItem = current.Color.Name;
        LineType = Add("Line type", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
        LineType.Items.AddRange(s_lineTypes);
        // The engine's number is the index into s_lineTypes, so 0 is Solid and 3 is None; a number
        // past the list's end throws.
        LineType.SelectedIndex = current.LineType;
        PointType = Add("Point type", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
        PointType.Items.AddRange(s_pointTypes);
        // In the same way, 0 is None and 4 is Cross in s_pointTypes.
        PointType.SelectedIndex = current.PointType;
    }

    /// <summary>On OK, the trace takes the dialog's values.</summary>
    protected override void OnFormClosed(FormClosedEventArgs e) {
        // Cancel or any other close leaves the trace unchanged.
        if (DialogResult == DialogResult.OK) {
            VeerunNativeMethods.veerunSetTrace(m_trace, new VeerunNativeMethods.Trace {
                Name = TraceName.Text,
                Color = TraceColor.SelectedItem == null ? m_color : Color.FromName((string)TraceColor.SelectedItem),
                LineType = LineType.SelectedIndex,
                PointType = PointType.SelectedIndex });
        }
        base.OnFormClosed(e);
    }
}
}
