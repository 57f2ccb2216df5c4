/*
 * Builds the main window, then creates the IDE's services and registers each with
 * ServiceManager.Instance under its key type, all inside the constructor, so no service exists
 * until CreateController has run. Most tool windows are built on the same WindowManager and
 * CommandBarManager, and the recent-item lists attach to menus the CommandBarManager has already
 * built. Run then reads the arguments, shows the window, has the engine open a named program and
 * blocks in the message loop; once the window closes it has the engine close the program.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide {
/// <summary>
/// Creates the main window and the services, and runs the program. Creating the controller
/// already builds the window and registers the services.
/// </summary>
internal class AppController {

    // The command-line switch that runs the program unattended.
    private const string s_batchSwitch = "-batch";

    private readonly MainForm m_mainForm;
    private readonly VeeApplication m_application;

    private AppController(int flavor) {
        // The window comes first: without a display it throws before any service exists.
        m_mainForm = new MainForm();
        m_application = new VeeApplication();

        // Every service below goes into the same ServiceManager.Instance that ErrorReporter reads
        // the user settings from.
        ServiceManager services = ServiceManager.Instance;
        services.AddService(typeof(SApplication), m_application);
        services.AddService(typeof(SStatusBar), new StatusBar(m_mainForm.StatusStrip));
        WindowManager windowManager = new WindowManager(m_mainForm);
        services.AddService(typeof(SWindowManager), windowManager);
        // The command bars must exist before the tool windows below, since their constructors look
        // their View commands up by name and GetCommand throws for a name not yet added.
        CommandBarManager commandBars = new CommandBarManager(m_mainForm);
        services.AddService(typeof(SCommandBarManager), commandBars);

        services.AddService(typeof(SOutputWindow), new OutputWindow(windowManager));
        services.AddService(typeof(SFindResultsInternal), new FindResultsWindow(windowManager, commandBars));
        services.AddService(typeof(SCallStackWindow), new CallStackWindow(windowManager, commandBars));
        services.AddService(typeof(SProfilerInternal), new ProfilerWindow(windowManager));
        services.AddService(typeof(SModalBehavior), new ModalBehavior());
        // Created before the services that take it as a constructor argument; ColorCodingSettings
        // reads the user folder from it at once.
        UserSettings userSettings = new UserSettings();
        services.AddService(typeof(SUserSettings), userSettings);
        services.AddService(typeof(SColorCodingSettings), new ColorCodingSettings(userSettings));
        services.AddService(typeof(SFOBInternal), new FunctionBrowser(windowManager, commandBars));
        services.AddService(typeof(SPropertiesWindowInternal), new PropertiesWindow(windowManager));
        services.AddService(typeof(SDockableMiniMapInternal), new DockableMiniMap(m_mainForm, windowManager, commandBars));
        services.AddService(typeof(SInstrumentManagerInternal), new InstrumentManager(windowManager, commandBars, userSettings));
        Debugger debugger = new Debugger();
        services.AddService(typeof(SDebugger), debugger);
        services.AddService(typeof(SWatchWindowInternal), new WatchWindow(windowManager, commandBars, debugger));
        services.AddService(typeof(SHttpServer), new HttpServer());
        services.AddService(typeof(STrackSelection), new TrackSelection());
        // GetMenu finds menus by the text without ampersands, so "File", "Device" and "Window"
        // must match menus the CommandBarManager constructor added.
        services.AddService(typeof(SMruFiles), new MruFiles(commandBars.GetMenu("File")));
        ToolStripMenuItem device = commandBars.GetMenu("Device");
        // The three control lists share the Device menu, each under its own caption.
        services.AddService(typeof(SMruBuiltInDotNetControls), new MruControls(device, "Recent &Built-in .NET Controls"));
        services.AddService(typeof(SMruDotNetControls), new MruControls(device, "Recent .&NET Controls"));
        services.AddService(typeof(SMruActiveXControls), new MruControls(device, "Recent &ActiveX Controls"));
        services.AddService(typeof(SMruWindowsInternal), new MruWindows(commandBars.GetMenu("Window")));
    }

    internal MainForm MainForm {
        get { return m_mainForm; }
    }

    static internal AppController CreateController(int flavor) {
        return new AppController(flavor);
    }

    /// <summary>
    /// Reads the command line (a program file to open, and the batch switch), hands the program
    /// to the engine to open, and runs the message loop until the main window closes.
    /// </summary>
    internal int Run(int flavor, string[] args) {
        // Every argument other than the switch is taken as the program, so the last one wins:
        // "a.vee -batch b.vee" turns batch mode on and opens b.vee.
        string program = null;
        foreach (string arg in args) {
            if (String.Equals(arg, s_batchSwitch, StringComparison.OrdinalIgnoreCase)) {
                m_application.BatchMode = true;
            }
            else {
                program = arg;
            }
        }

        m_mainForm.Show();
        if (program != null) {
            // The path is made absolute against the current directory before the engine gets it.
            VeerunNativeMethods.veerunOpenProgram(Path.GetFullPath(program));
        }
        Application.Run(m_mainForm);
        // Reached only after Application.Run returns, that is, once the main window has closed.
        VeerunNativeMethods.veerunCloseProgram();
        return 0;
    }
}
}
