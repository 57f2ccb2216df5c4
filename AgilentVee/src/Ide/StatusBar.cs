/*
 * Drives the four items of the status strip from the IStatusBar calls. Every message goes through
 * Show, which sets its text, weight and colour. One shared timer clears the message when a display
 * time is given. While StatusMessageUpdatesEnabled is false, messages and their timeouts are
 * dropped, but a clear timer that is already running still blanks the message when it ticks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>
/// The main window's status bar: a message, a progress bar, and the location and size panels. An
/// important message is shown in bold, an unimportant one in grey.
/// </summary>
internal class StatusBar : IStatusBar {

    private readonly ToolStripStatusLabel m_message = new ToolStripStatusLabel();
    private readonly ToolStripProgressBar m_progress = new ToolStripProgressBar();
    private readonly ToolStripStatusLabel m_location = new ToolStripStatusLabel();
    private readonly ToolStripStatusLabel m_size = new ToolStripStatusLabel();
    /// <summary>
    /// Shared by all timed messages; each timed write restarts it with its own interval, because
    /// WriteStatus stops it first.
    /// </summary>
    private readonly Timer m_clearTimer = new Timer();

    internal StatusBar(StatusStrip statusStrip) {
        // Spring lets the message take the strip's spare width, leaving the other items at their
        // natural size.
        m_message.Spring = true;
        m_message.TextAlign = ContentAlignment.MiddleLeft;
        // The progress, location and size items start hidden; their Visible properties switch
        // them.
        m_progress.Available = false;
        m_location.Available = false;
        m_size.Available = false;
        statusStrip.Items.AddRange(new ToolStripItem[] { m_message, m_progress, m_location, m_size });
        // Messages are written from the start, until a caller turns this off.
        StatusMessageUpdatesEnabled = true;
        m_clearTimer.Tick += delegate {
            m_clearTimer.Stop();
            Show(String.Empty, StatusBarMessageImportance.Normal);
        };
    }

    public string CurrentStatusMessage {
        get { return m_message.Text; }
    }

    public bool ProgressBarVisible {
        get { return m_progress.Available; }
        set { m_progress.Available = value; }
    }

    public bool LocationPanelVisible {
        get { return m_location.Available; }
        set { m_location.Available = value; }
    }

    public bool SizePanelVisible {
        get { return m_size.Available; }
        set { m_size.Available = value; }
    }

    public bool StatusMessageUpdatesEnabled { get; set; }

    public void UpdateProgress(int percentComplete) {
        // Clamped to 0 to 100, the progress bar's default range: for example, 130 shows as 100 and
        // -5 as 0.
        m_progress.Value = Math.Max(0, Math.Min(100, percentComplete));
    }

    public void UpdateLocationPanel(int left, int top) {
        m_location.Text = left + ", " + top;
    }

    public void UpdateSizePanel(int width, int height) {
        m_size.Text = width + " x " + height;
    }

    public void WriteStatus(string message) {
        WriteStatus(message, StatusBarMessageImportance.Normal);
    }

    public void WriteStatus(string message, StatusBarMessageImportance importance) {
        if (StatusMessageUpdatesEnabled) {
            // Stopping first keeps a clear that is still pending from erasing this newer message.
            m_clearTimer.Stop();
            Show(message, importance);
        }
    }

    /// <summary>Shows the message, and clears it after the given time.</summary>
    public void WriteStatus(string message, StatusBarMessageImportance importance, int millisecondsToDisplay) {
        WriteStatus(message, importance);
        // A time of zero or less leaves the message up until the next write.
        if (StatusMessageUpdatesEnabled && millisecondsToDisplay > 0) {
            m_clearTimer.Interval = millisecondsToDisplay;
            m_clearTimer.Start();
        }
    }

    public void WriteStatusAfterDelay(string message, StatusBarMessageImportance importance, int millisecondsToDelay) {
        // Each delayed write gets its own timer, disposed on its first tick, so several delays can
        // run at once. The write still checks StatusMessageUpdatesEnabled when it fires, not when
        // it is scheduled.
        Timer delay = new Timer();
        // A WinForms timer interval must be positive, so a delay of zero or less fires after 1 ms.
        delay.Interval = Math.Max(1, millisecondsToDelay);
        delay.Tick += delegate {
            delay.Stop();
            delay.Dispose();
            WriteStatus(message, importance);
        };
        delay.Start();
    }

    private void Show(string message, StatusBarMessageImportance importance) {
        m_message.Text = message;
        // Builds a new font on each call, bold only for High. Low differs from Normal by its grey
        // colour alone.
        m_message.Font = new Font(m_message.Font, importance == StatusBarMessageImportance.High ? FontStyle.Bold : FontStyle.Regular);
        m_message.ForeColor = importance == StatusBarMessageImportance.Low ? SystemColors.GrayText : SystemColors.ControlText;
    }
}
}
