/*
 * Declares the calls through which the engine drives the instrument tree and the I/O dialogs. Tree
 * items are IntPtr handles: insert returns one, and the child, sibling and parent getters step
 * from one handle to another. The I/O dialog fields come as groups of set, get and add calls, and
 * dialog outcomes come back as bool or int results.
 */
using System;

namespace Agilent.Vee.Ide.Services {
/// <summary>One tree item as the engine reads it.</summary>
internal class InstrumentManagerDataInfo {
    /// <summary>
    /// An item's name, image, parameter and handle in one object: RaiseGetItemEvent takes one along
    /// with the item handle, and RaiseGetSelectedItemEvent returns one.
    /// </summary>
    internal string Name;
    internal int ImageIndex;
    internal IntPtr Parameter;
    internal IntPtr Handle;
}

internal interface IInstrumentManagerInternal {
    string RaiseIOPrintRequestedEvent();
    /// <summary>
    /// Returns the new item's handle, the kind the delete, select, set and sibling calls take.
    /// </summary>
    IntPtr RaiseInsertItemEvent(string name, IntPtr param, IntPtr parent, int imageIndex);
    void RaiseClearAllEvent();
    IntPtr RaiseGetChildItemEvent(IntPtr parent);
    IntPtr RaiseGetNextSiblingItemEvent(IntPtr item);
    IntPtr RaiseGetPrevSiblingItemEvent(IntPtr item);
    IntPtr RaiseGetParentItemEvent(IntPtr item);
    void RaiseDeleteItemEvent(IntPtr item);
    void RaiseSelectItemEvent(IntPtr item);
    /// <summary>
    /// Returns nothing, so any data for the caller can only come back through the info object it
    /// passes in.
    /// </summary>
    void RaiseGetItemEvent(IntPtr item, InstrumentManagerDataInfo info);
    InstrumentManagerDataInfo RaiseGetSelectedItemEvent();
    void RaiseSetItemEvent(string name, IntPtr param, IntPtr item, int imageIndex);
    void RaiseEnableButtonEvent(int button, bool enable);
    bool RaiseShowAutoConfig(bool checkIDN, bool multiDetect);
    bool RaiseGetAutoConfigCheckIDNResultEvent();
    bool RaiseGetAutoConfigMultiDetectResultEvent();
    void RaiseIOIntfDisableEvent();
    /// <summary>
    /// The interface dialog's outcome is an int, while the instrument dialog's is a bool.
    /// </summary>
    int RaiseIOIntfEditDlgEvent();
    void RaiseIOIntfInitialBusTypeEvent(int value);
    void RaiseIOIntAddBusTypeEvent(string type, int value);
    void RaiseIOInstrPropDisableEvent();
    bool RaiseIOInstrPropEditDlgEvent();
    void RaiseIOInstrAddBusTypeEvent(string type, int value);
    int RaiseIOInstrGetBusTypeValueEvent();
    void RaiseIOInstrInitialBusTypeEvent(int value);
    void RaiseIOInstrSetSiclAddressEvent(int value);
    int RaiseIOInstrGetSiclAddressEvent();
    void RaiseIOInstrSetGatewayEvent(string value);
    void RaiseIOInstrSetSiclAddrSampleEvent(string value);
    void RaiseIOInstrAddGatewayEvent(string value);
    void RaiseIOInstrSetGatewaySelectionEvent(string value);
    string RaiseIOInstrGetGatewayEvent();
    string RaiseIOInstrGetGatewaySelectionEvent();
    void RaiseIOInstrSetVisaAddressEvent(string value);
    string RaiseIOInstrGetVisaAddressEvent();
    void RaiseIOInstrSetVisaAddrSampleEvent(string value);
    void RaiseIOInstrAddNidaqDriverTypeEvent(string type, int value);
    void RaiseIOInstrSetNidaqDriverTypeEvent(int value);
    int RaiseIOInstrGetNidaqDriverTypeEvent();
    string RaiseIOInstrGetNidaqDriverTypeStringEvent();
    void RaiseIOInstrSetInstrNameEvent(string value);
    void RaiseIOInstrAddInstrNameEvent(string value);
    void RaiseIOInstrClearDeviceListViewEvent();
    string RaiseIOInstrGetInstrNameEvent();
    void RaiseIOInstrSetVisaAliasEvent(string value);
    string RaiseIOInstrGetVisaAliasEvent();
    void RaiseIOInstrSetBoardNumberEvent(int value);
    int RaiseIOInstrGetBoardNumberEvent();
    void RaiseIOInstrSetNidaqAddressEvent(string value);
    string RaiseIOInstrGetNidaqAddressEvent();
    void RaiseIOInstrSetNidaqDescEvent(string value);
    string RaiseIOInstrGetNidaqDescEvent();
    void RaiseIOInstrSetNidaqLiveModeEvent(bool value);
    void RaiseIOInstrSetDeviceViewEvent(bool value);
    bool RaiseIOInstrGetNidaqLiveModeEvent();
    /// <summary>
    /// The buttons, icon and default button are passed as ints, and the result comes back as an
    /// int.
    /// </summary>
    int RaiseShowMessageBoxEvent(string message, string title, int buttons, int icon, int defaultButton);
    void RaiseIOInstrEnableFieldControlEvent(int control, bool enable);
    bool RaiseShowGatewaySelectionDialogEvent();
    /// <summary>
    /// These interface-edit calls name the same three fields that InterfaceDialog holds (bus type,
    /// board number and gateway), plus an is-edited query like its IsEdited.
    /// </summary>
    void RaiseIOInterfaceEditEvent(string type, int value);
    void RaiseIOInterfaceEditShowDialogEvent();
    bool RaiseIOInterfaceEditIsEditedEvent();
    int RaiseIOInterfaceEditGetBusTypeEvent();
    int RaiseIOInterfaceEditGetBoardNumberEvent();
    void RaiseIOInterfaceEditSetBoardNumberEvent(int boardNumber);
    string RaiseIOInterfaceEditGetGatewayEvent();
    void RaiseIOInterfaceEditSetGatewayEvent(string value);
    void RaiseDestroyInstrumentManagerEvent(bool exitVee);
    void RaiseSaveIOSettingsEvent();
    void RequestIOContextMenuEvent();
    bool RequestIOContextMenuIsClickedEvent();
}
}
