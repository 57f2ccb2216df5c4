// Stand-in for the native engine's exports: only the members this program calls, each doing the
// least real work. Cautions and errors collect their info lines and are written to stderr when
// reported. Opening a program does, through Module1's entry points, what the engine does then.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;

namespace Agilent.Vee.VeerunInterop {
internal static class VeerunNativeMethods {

    // The C runtime's number for a file that does not exist.
    private const short s_errorNoFile = 2;

    // The engine's error numbers for the two .NET failures the program reports.
    private const short s_errorGetVee2Net = 758;
    private const short s_errorOpBuilderFailed = 759;

    static private readonly List<string> s_cautionInfo = new List<string>();
    static private readonly List<string> s_errorInfo = new List<string>();

    static internal void addCautionInfo(string info) {
        s_cautionInfo.Add(info);
    }

    static internal void disableCautionCancel() {
    }

    static internal void reportCaution(string message) {
        Report("Caution", message, s_cautionInfo);
    }

    static internal void addErrorInfo(string info) {
        s_errorInfo.Add(info);
    }

    static internal void reportError(short errorNumber) {
        Report("Error " + errorNumber, null, s_errorInfo);
    }

    /// <summary>Sets the engine's error number for a failure to reach vee2net, as errno.</summary>
    static internal unsafe void veeErrorNumberForeDotNetGetVee2Net() {
        *Module1._errno() = s_errorGetVee2Net;
    }

    static internal short veeErrorNumberForeDotNetOpBuilderFailed() {
        return s_errorOpBuilderFailed;
    }

    static internal void veerunWriteErrorEventLog(string message) {
        Console.Error.WriteLine("Event log: " + message);
    }

    /// <summary>
    /// Sets an interop assembly record's help file: the help folder its type library registers
    /// (HKCR\TypeLib\{GUID}\version\HELPDIR), with the library's name and ".chm".
    /// </summary>
    static internal unsafe void getInteropAssemblyHelpDir(IntPtr assemblyInfo) {
        Veemix85.VeeDefs.vee.tagASSEMBLYINFO* record = (Veemix85.VeeDefs.vee.tagASSEMBLYINFO*)assemblyInfo;
        using (Microsoft.Win32.RegistryKey typelib = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("TypeLib\\" + new string(record->pszGuid))) {
            if (typelib == null) {
                return;
            }
            foreach (string version in typelib.GetSubKeyNames()) {
                using (Microsoft.Win32.RegistryKey helpDir = typelib.OpenSubKey(version + "\\HELPDIR")) {
                    if (helpDir != null && record->pszFullHelpFilename == null) {
                        string file = Path.Combine((string)helpDir.GetValue(""), new string(record->pszName) + ".chm");
                        record->pszFullHelpFilename = Module1.MarshalAndCopyStringToAnsi(file);
                    }
                }
            }
        }
    }

    /// <summary>A symbol table: the namespaces and the types without one of an assembly.</summary>
    internal class SymbolTable {
        internal readonly List<string> Namespaces = new List<string>();
        internal readonly Dictionary<string, IntPtr> Types = new Dictionary<string, IntPtr>();
    }

    /// <summary>The symbol tables, by their handle.</summary>
    static internal readonly Dictionary<IntPtr, SymbolTable> SymbolTables = new Dictionary<IntPtr, SymbolTable>();

    static internal IntPtr createAssemblySymbolTable() {
        IntPtr handle = new IntPtr(SymbolTables.Count + 1);
        SymbolTables.Add(handle, new SymbolTable());
        return handle;
    }

    static internal void addNamespaceSymbolToAssemblySymbolTable(IntPtr symbolTable, string name) {
        SymbolTables[symbolTable].Namespaces.Add(name);
    }

    static internal void addTypeSymbolToAssemblySymbolTable(IntPtr symbolTable, string name, IntPtr browseInfo) {
        SymbolTables[symbolTable].Types[name] = browseInfo;
    }

    static internal void removeTypeSymbolFromAssemblySymbolTable(IntPtr symbolTable, string name) {
        SymbolTables[symbolTable].Types.Remove(name);
    }

    /// <summary>The program's referenced assemblies: the first record of their list.</summary>
    static internal IntPtr ReferencedAssemblies { get; set; }

    /// <summary>The record of the referenced assembly with that simple name, or zero.</summary>
    static internal unsafe IntPtr getReferencedAssemblyBySimpleName(string simpleName) {
        for (Veemix85.VeeDefs.vee.tagASSEMBLYINFO* record = (Veemix85.VeeDefs.vee.tagASSEMBLYINFO*)ReferencedAssemblies; record != null; record = record->pNext) {
            if (new string(record->pszName) == simpleName) {
                return (IntPtr)record;
            }
        }
        return IntPtr.Zero;
    }

    /// <summary>The program the engine has open.</summary>
    static internal string ProgramPath { get; private set; }

    /// <summary>
    /// Opens a program: the solution opens, and the window's title, a status message and the
    /// recent files show it. A file that does not exist is reported as an error.
    /// </summary>
    static internal unsafe void veerunOpenProgram(string path) {
        if (!File.Exists(path)) {
            addErrorInfo("File not found: " + path);
            reportError(s_errorNoFile);
            return;
        }
        veerunCloseProgram();
        ProgramPath = path;
        Module1.SApplication_RaiseSolutionOpeningEvent();
        Module1.SApplication_RaiseSolutionOpenedEvent();
        CallWithNativeString(Path.GetFileName(path), p => Module1.SWindowManager_UpdateWindowsTitleFromPP(p));
        CallWithNativeString("Opened " + path, p => Module1.SStatusBar_WriteStatus(p));
        CallWithNativeString(path, p => Module1.SMruFiles_Add(p, 0));
    }

    /// <summary>Closes the open program, if any: the solution closes.</summary>
    static internal void veerunCloseProgram() {
        if (ProgramPath != null) {
            Module1.SApplication_RaiseSolutionClosingEvent();
            Module1.SApplication_RaiseSolutionClosedEvent();
            ProgramPath = null;
        }
    }

    /// <summary>The watch-window node the user last gave a value, and that value.</summary>
    static internal IntPtr EditedWatchNode { get; private set; }
    static internal string EditedWatchValue { get; private set; }

    static internal void veerunSetWatchValue(IntPtr node, string value) {
        EditedWatchNode = node;
        EditedWatchValue = value;
    }

    /// <summary>The watch-window node the user last expanded while it had only a placeholder.</summary>
    static internal IntPtr ExpandedWatchNode { get; private set; }

    static internal void veerunExpandWatchNode(IntPtr node) {
        ExpandedWatchNode = node;
    }

    /// <summary>The instrument manager's command the user last chose, numbered as its buttons.</summary>
    static internal int InstrumentManagerCommand { get; private set; }

    static internal void veerunInstrumentManagerCommand(int command) {
        InstrumentManagerCommand = command;
    }

    static private readonly Dictionary<IntPtr, string> s_textModels = new Dictionary<IntPtr, string>();

    /// <summary>The text the engine keeps for a view's text box.</summary>
    static internal string TextModel(IntPtr view) {
        string text;
        s_textModels.TryGetValue(view, out text);
        return text;
    }

    static internal void veerunUpdateTextModel(IntPtr view, string text) {
        s_textModels[view] = text;
    }

    /// <summary>A property of an engine object.</summary>
    internal class ObjectProperty {
        internal string Name;
        internal string Type;
        internal string Value;
    }

    /// <summary>The properties of the engine's objects, by the pointer to their carrier.</summary>
    static internal readonly Dictionary<IntPtr, List<ObjectProperty>> ObjectProperties = new Dictionary<IntPtr, List<ObjectProperty>>();

    static internal List<ObjectProperty> veerunGetObjectProperties(IntPtr carrier) {
        List<ObjectProperty> properties;
        return ObjectProperties.TryGetValue(carrier, out properties) ? properties : new List<ObjectProperty>();
    }

    static internal void veerunSetObjectProperty(IntPtr carrier, string name, string value) {
        veerunGetObjectProperties(carrier).Find(p => p.Name == name).Value = value;
    }

    /// <summary>A trace of an XY display.</summary>
    internal class Trace {
        internal string Name;
        internal System.Drawing.Color Color;
        internal int LineType;
        internal int PointType;
    }

    /// <summary>The engine's traces, by their pointer.</summary>
    static internal readonly Dictionary<IntPtr, Trace> Traces = new Dictionary<IntPtr, Trace>();

    static internal Trace veerunGetTrace(IntPtr trace) {
        return Traces[trace];
    }

    static internal void veerunSetTrace(IntPtr trace, Trace properties) {
        Traces[trace] = properties;
    }

    /// <summary>A picture of the window the view stands for.</summary>
    static internal System.Drawing.Bitmap veerunGetViewBitmap(IntPtr view) {
        System.Windows.Forms.Control window = System.Windows.Forms.Control.FromHandle(view);
        System.Drawing.Bitmap picture = new System.Drawing.Bitmap(Math.Max(1, window.Width), Math.Max(1, window.Height));
        window.DrawToBitmap(picture, new System.Drawing.Rectangle(0, 0, picture.Width, picture.Height));
        return picture;
    }

    /// <summary>A call of one of the program's event handler functions.</summary>
    internal class EventCall {
        internal IntPtr NPort;
        internal string Handler;
        internal object Sender;
        internal EventArgs Args;
    }

    /// <summary>The event handler functions the engine was asked to call, in order.</summary>
    static internal readonly List<EventCall> EventCalls = new List<EventCall>();

    static internal void veerunCallEventHandler(IntPtr nport, string handler, object sender, EventArgs e) {
        EventCalls.Add(new EventCall { NPort = nport, Handler = handler, Sender = sender, Args = e });
    }

    /// <summary>The recent control the user chose: its name, selector and arguments.</summary>
    static internal string[] SelectedMruControl { get; private set; }

    static internal void veerunSelectMruControl(string[] control) {
        SelectedMruControl = control;
    }

    /// <summary>The engine window the user chose.</summary>
    static internal IntPtr ActiveWindow { get; private set; }

    static internal void veerunActivateWindow(IntPtr window) {
        ActiveWindow = window;
    }

    private unsafe delegate void NativeStringCall(sbyte* text);

    static private unsafe void CallWithNativeString(string text, NativeStringCall call) {
        IntPtr native = Marshal.StringToHGlobalAnsi(text);
        try {
            call((sbyte*)native);
        }
        finally {
            Marshal.FreeHGlobal(native);
        }
    }

    static private void Report(string kind, string message, List<string> info) {
        StringBuilder text = new StringBuilder(kind + ":");
        if (message != null) {
            text.Append(" " + message);
        }
        foreach (string line in info) {
            text.Append(Environment.NewLine + "    " + line);
        }
        info.Clear();
        Console.Error.WriteLine(text.ToString());
    }
}
}
