using System;
using System.Windows.Forms;
using System.Threading;
using System.Security;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Ide;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Properties;

namespace Agilent.Vee {
/// <summary>
/// This class provides the Main entry point and handlers for exceptions and events of the VEE Pro Runtime.
/// </summary>
internal class AppEntry {

    private const string s_productName = "Agilent VEE Pro Runtime";

    /// <summary>
    /// The main entry point for the VEE Pro Runtime.
    /// </summary>
    [STAThread]
    static internal int Main(string[] args) {
        // Stays -1 when a SecurityException is caught, so the caller sees a failure exit code
        // after the message box.
        int returnCode = -1;
        try {
            returnCode = MainImpl(args);
        }
        catch (SecurityException ex) {
            string caption = String.Format(Resources.SecurityExDialogTitle_Fmt1, s_productName);
            string body = String.Format(Resources.SecurityExDialogBody_Fmt2, s_productName, ex.Message);
            MessageBox.Show(body, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception ex) {
            // Reuses the AppDomain handler so errors caught here are reported the same way; it
            // ends in Environment.Exit(-2), so the return below is not reached on this path.
            HandleException(null, new UnhandledExceptionEventArgs(ex, true));
        }
        return returnCode;
    }

    static private int MainImpl(string[] args) {
        // Registered before anything else so exceptions on other threads are also logged and
        // dumped, not only those reaching Main.
        AppDomain.CurrentDomain.UnhandledException += HandleException;

        // Make it easier to find VEE in the process viewer.
        Thread.CurrentThread.Name = "VEE GUI";

        // Use GDI+ text engine.
        Application.SetCompatibleTextRenderingDefault(false);

        int flavor = Flavor.VeeRunOnly;
        AppController appController = AppController.CreateController(flavor);
        int returnCode = appController.Run(flavor, args);
        return returnCode;
    }

    static void HandleException(object sender, UnhandledExceptionEventArgs e) {
        Exception ex = (Exception) e.ExceptionObject;

        // Always write something to stderr so it is captured by the log files used by XSP.
        Console.Error.WriteLine(s_productName + " FATAL ERROR: " + ex.ToString());

        // Preseve info for debugging purposes.
        WriteMiniDumpWrapper.WriteMiniDump();

        IApplication app = ServiceManager.Instance.GetService(typeof(SApplication)) as IApplication;
        // The dialog would block unattended runs, so it is shown only when an application service
        // exists and is not in batch mode.
        if ( app != null && !app.BatchMode ) {
            DateTime dt = DateTime.Now;

            string dateString = dt.ToString("yyMMdd");

            // Minutes are shown with a fixed "xx" suffix in place of seconds.
            string timeString = dt.ToString("HHmm") + "xx";

            string caption = String.Format(Resources.UnhandledExDialogTitle_Fmt1, s_productName);
            string body = String.Format(Resources.UnhandledExDialogBody_Fmt4, s_productName, dateString, timeString, ex.ToString());
            MessageBox.Show(body, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        VeerunNativeMethods.veerunWriteErrorEventLog(ex.ToString());
        // Exits with -2 to tell unhandled errors apart from the -1 security failure.
        System.Environment.Exit(-2);
    }
}
}
