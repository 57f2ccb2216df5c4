using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>
/// The profiler window: a table whose cells the engine sets by row and column; each row has an
/// image and the tag of what it measures.
/// </summary>
internal class ProfilerWindow : IProfilerInternal {

    // The columns of the table.
    static private readonly string[] s_columns = { "Name", "Calls", "Total", "Average", "Minimum", "Maximum" };

    private readonly WindowManager m_windowManager;
    private int m_lastSelected = -1;

    internal readonly ListView Table = new ListView();

    internal ProfilerWindow(WindowManager windowManager) {
        m_windowManager = windowManager;
        Table.View = View.Details;
        Table.FullRowSelect = true;
        Table.HideSelection = false;
        Table.SmallImageList = new ImageList();
        foreach (string column in s_columns) {
            Table.Columns.Add(column, 100);
        }
        Table.SelectedIndexChanged += delegate {
            if (Table.SelectedIndices.Count > 0) {
                m_lastSelected = Table.SelectedIndices[0];
            }
        };
        windowManager.RegisterToolWindow(ToolWindowId.ProfilerWindow, "Profiler", () => Table);
    }

    /// <summary>Sets one cell; rows are added up to the row given.</summary>
    public void SetProfilerData(string data, int row, int column, int image, IntPtr tag) {
        while (Table.Items.Count <= row) {
            ListViewItem added = Table.Items.Add(String.Empty);
            while (added.SubItems.Count < s_columns.Length) {
                added.SubItems.Add(String.Empty);
            }
        }
        ListViewItem item = Table.Items[row];
        item.SubItems[column].Text = data;
        while (Table.SmallImageList.Images.Count <= image) {
            Table.SmallImageList.Images.Add(new Bitmap(16, 16));
        }
        item.ImageIndex = image;
        item.Tag = tag;
    }

    /// <summary>Removes the rows of that tag; rows added only to reach a later one have none.</summary>
    public void RemoveProfilerData(int tag) {
        for (int i = Table.Items.Count - 1; i >= 0; i--) {
            if (Table.Items[i].Tag != null && ((IntPtr)Table.Items[i].Tag).ToInt64() == tag) {
                Table.Items.RemoveAt(i);
            }
        }
    }

    /// <summary>Shows the window with the table as it now stands.</summary>
    public void UpdateProfilerState() {
        m_windowManager.GetToolWindow(ToolWindowId.ProfilerWindow).Activate();
        Table.Refresh();
    }

    public void ProfilerClosed() {
        if (m_windowManager.ToolWindowExists(ToolWindowId.ProfilerWindow)) {
            m_windowManager.GetToolWindow(ToolWindowId.ProfilerWindow).Close();
        }
    }

    public void ProfilerEnable(bool enable) {
        Table.Enabled = enable;
    }

    public void HighlightProfilerLastSelectedItem() {
        if (m_lastSelected >= 0 && m_lastSelected < Table.Items.Count) {
            Table.Items[m_lastSelected].Selected = true;
            Table.Items[m_lastSelected].EnsureVisible();
        }
    }
}
}
