using System;
using System.Windows.Forms;

namespace Agilent.Vee.Ide {
/// <summary>The dialog of an I/O interface: its bus type, board number and gateway.</summary>
internal class InterfaceDialog : FieldsDialog {

    internal readonly ComboBox BusType;
    internal readonly NumericUpDown BoardNumber;
    internal readonly TextBox Gateway;

    internal InterfaceDialog() : base("Interface") {
        BusType = Add("Bus type", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
        BoardNumber = Add("Board number", new NumericUpDown { Maximum = 1000 });
        Gateway = Add("Gateway", new TextBox());
    }

    /// <summary>Whether the dialog was last confirmed with a changed field.</summary>
    internal bool IsEdited { get; private set; }

    /// <summary>Shows the dialog and gives its result.</summary>
    internal DialogResult Edit() {
        object busType = BusType.SelectedItem;
        decimal board = BoardNumber.Value;
        string gateway = Gateway.Text;
        DialogResult result = ShowDialog();
        IsEdited = result == DialogResult.OK && (busType != BusType.SelectedItem || board != BoardNumber.Value || gateway != Gateway.Text);
        return result;
    }
}
}
