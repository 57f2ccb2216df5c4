/*
 * Declares a status bar whose progress, location and size panels can be shown, hidden and fed
 * numbers. Messages can be written with an optional importance and display time, or after a delay.
 */
namespace Agilent.Vee.ObjectModel {
/// <summary>
/// The values run 0, 1 and 2 in the order listed.
/// </summary>
internal enum StatusBarMessageImportance {
    Low,
    Normal,
    High
}

internal interface IStatusBar {
    string CurrentStatusMessage { get; }
    bool ProgressBarVisible { get; set; }
    bool LocationPanelVisible { get; set; }
    bool SizePanelVisible { get; set; }
    bool StatusMessageUpdatesEnabled { get; set; }
    void UpdateProgress(int percentComplete);
    void UpdateLocationPanel(int left, int top);
    void UpdateSizePanel(int width, int height);
    void WriteStatus(string message);
    void WriteStatus(string message, StatusBarMessageImportance importance);
    void WriteStatus(string message, StatusBarMessageImportance importance, int millisecondsToDisplay);
    void WriteStatusAfterDelay(string message, StatusBarMessageImportance importance, int millisecondsToDelay);
}
}
