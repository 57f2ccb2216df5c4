/*
 * Builds the instrument properties dialog on FieldsDialog, adding one labelled field per setting
 * and keeping each field for the instrument manager to set and read.
 * RaiseIOInstrEnableFieldControlEvent picks fields by their number in the dialog's Fields, so
 * reordering these Add calls changes which field a number reaches. Picking an entry in the device
 * list copies it into the name box.
 */
using System.Windows.Forms;

namespace Agilent.Vee.Ide {
/// <summary>
/// The dialog of an instrument: its name, bus and address for SICL, VISA or NI-DAQ, its gateway
/// and board, and the list of devices found.
/// </summary>
internal class InstrumentDialog : FieldsDialog {

    internal readonly ComboBox InstrumentName;
    internal readonly ComboBox BusType;
    internal readonly NumericUpDown SiclAddress;
    internal readonly Label SiclSample;
    internal readonly ComboBox Gateway;
    internal readonly TextBox VisaAddress;
    internal readonly TextBox VisaAlias;
    internal readonly Label VisaSample;
    internal readonly ComboBox NidaqDriverType;
    internal readonly TextBox NidaqAddress;
    internal readonly TextBox NidaqDescription;
    internal readonly CheckBox NidaqLiveMode;
    internal readonly NumericUpDown BoardNumber;
    internal readonly ListBox Devices;

    internal InstrumentDialog() : base("Instrument Properties") {
        InstrumentName = Add("Name", new ComboBox());
        BusType = Add("Bus type", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
        // Range 0 to 100000, 0 being the control's default minimum; setting Value outside it
        // throws ArgumentOutOfRangeException.
        SiclAddress = Add("SICL address", new NumericUpDown { Maximum = 100000 });
        // Has no caption; it holds the sample address the engine sets.
        SiclSample = Add("", new Label());
        Gateway = Add("Gateway", new ComboBox());
        VisaAddress = Add("VISA address", new TextBox());
        VisaAlias = Add("VISA alias", new TextBox());
        VisaSample = Add("", new Label());
        NidaqDriverType = Add("NI-DAQ driver", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
        NidaqAddress = Add("NI-DAQ address", new TextBox());
        NidaqDescription = Add("NI-DAQ description", new TextBox());
        NidaqLiveMode = Add("", new CheckBox { Text = "Live mode" });
        // Board numbers 0 to 1000.
        BoardNumber = Add("Board number", new NumericUpDown { Maximum = 1000 });
        Devices = Add("Devices", new ListBox { Height = 80 });
        Devices.SelectedIndexChanged += delegate {
            // Only an actual selection is copied; clearing the list's selection leaves the name as
            // it is.
            if (Devices.SelectedItem != null) {
                InstrumentName.Text = (string)Devices.SelectedItem;
            }
        };
    }
}
}
