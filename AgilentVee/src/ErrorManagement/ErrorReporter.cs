using System;
using System.IO;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.ErrorManagement {
/// <summary>
/// Keeps error reports in the error-report folder, which stands in for the report server: the
/// user setting ErrorReportFolder, by default the ErrorReports folder in the user's folder.
/// Nothing is sent anywhere.
/// </summary>
internal static class ErrorReporter {

    internal const string FolderSetting = "ErrorReportFolder";

    /// <summary>Writes a report of the three values, with a copy of the dump file, into a folder of its own.</summary>
    static internal void SendReport(string pathToMinidump, string errorInfo, string versionInfo) {
        IUserSettings settings = (IUserSettings)ServiceManager.Instance.GetService(typeof(SUserSettings));
        string folder = settings.Read<string>(FolderSetting);
        if (folder.Length == 0) {
            folder = Path.Combine(((IUserSettingsInternal)settings).VeeUserFolderPath(), "ErrorReports");
        }
        string report = Path.Combine(folder, "Report-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Directory.CreateDirectory(report);
        File.WriteAllLines(Path.Combine(report, "Report.txt"), new[] {
            "Dump: " + pathToMinidump, "Version: " + versionInfo, "Error:", errorInfo });
        if (File.Exists(pathToMinidump)) {
            File.Copy(pathToMinidump, Path.Combine(report, Path.GetFileName(pathToMinidump)));
        }
    }
}
}
