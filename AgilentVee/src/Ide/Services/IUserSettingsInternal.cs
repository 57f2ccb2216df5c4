/*
 * Declares two folder-path queries and a first-launch flag.
 */
namespace Agilent.Vee.Ide.Services {
internal interface IUserSettingsInternal {
    string VeeUserFolderPath();
    string GetCurrentVersionHomeDir();
    bool IsFirstTimeLaunching { get; }
}
}
