using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Vee.Ide {
/// <summary>A text with the engine's value for it, as a list offers it.</summary>
internal class ValueItem {
    internal readonly string Text;
    internal readonly int Value;

    internal ValueItem(string text, int value) {
        Text = text;
        Value = value;
    }

    public override string ToString() {
        return Text;
    }
}

/// <summary>A dialog of labelled fields, one per row, with OK and Cancel.</summary>
internal class FieldsDialog : Form {

    private readonly TableLayoutPanel m_fields = new TableLayoutPanel();

    internal FieldsDialog(string title) {
        Text = title;
        Size = new Size(460, 480);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        m_fields.Dock = DockStyle.Fill;
        m_fields.ColumnCount = 2;
        m_fields.AutoScroll = true;
        Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
        Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
        Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
        buttons.Controls.AddRange(new Control[] { ok, cancel });
        AcceptButton = ok;
        CancelButton = cancel;
        Controls.Add(m_fields);
        Controls.Add(buttons);
    }

    /// <summary>The fields in the order they were added.</summary>
    internal Control[] Fields {
        get {
            Control[] fields = new Control[m_fields.RowCount];
            for (int row = 0; row < fields.Length; row++) {
                fields[row] = m_fields.GetControlFromPosition(1, row);
            }
            return fields;
        }
    }

    /// <summary>Adds a field named by its label, or by its own text when it has no label.</summary>
    internal T Add<T>(string label, T field) where T : Control {
        field.Name = label.Length > 0 ? label : field.Text;
        field.Dock = DockStyle.Fill;
        m_fields.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, m_fields.RowCount);
        m_fields.Controls.Add(field, 1, m_fields.RowCount);
        m_fields.RowCount++;
        return field;
    }

    /// <summary>Shows the dialog over the main window; true when the user confirms it.</summary>
    internal bool Confirm() {
        return ShowDialog() == DialogResult.OK;
    }

    /// <summary>Takes or gives back input for every field.</summary>
    internal void EnableFields(bool enable) {
        foreach (Control field in Fields) {
            field.Enabled = enable;
        }
    }

    /// <summary>Selects the item with that value.</summary>
    static internal void Select(ComboBox list, int value) {
        foreach (object item in list.Items) {
            if (((ValueItem)item).Value == value) {
                list.SelectedItem = item;
            }
        }
    }

    static internal int Selected(ComboBox list) {
        return list.SelectedItem == null ? -1 : ((ValueItem)list.SelectedItem).Value;
    }
}
}
