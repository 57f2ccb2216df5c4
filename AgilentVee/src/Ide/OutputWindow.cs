using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>One pane of the output window: a text the program writes to.</summary>
internal class OutputWindowPane : IOutputWindowPane {

    internal readonly TextBox Text = new TextBox();

    internal OutputWindowPane(string name) {
        Text.Name = name;
        Text.Multiline = true;
        Text.ReadOnly = true;
        Text.ScrollBars = ScrollBars.Both;
        Text.Dock = DockStyle.Fill;
    }

    public string Name {
        get { return Text.Name; }
    }

    public void Write(string text) {
        Text.AppendText(text);
    }

    public void WriteLine(string text) {
        Text.AppendText(text + Environment.NewLine);
    }

    public void Clear() {
        Text.Clear();
    }
}

/// <summary>
/// The output window: the panes it creates itself, one of them shown at a time, chosen in a list
/// above it.
/// </summary>
internal class OutputWindow : IOutputWindow {

    // The panes the window has.
    static private readonly string[] s_paneNames = { "General", "Debug" };

    private readonly List<OutputWindowPane> m_panes = new List<OutputWindowPane>();
    private readonly Panel m_view = new Panel();
    private readonly ComboBox m_paneList = new ComboBox();
    private readonly WindowManager m_windowManager;
    private OutputWindowPane m_active;
    // What GetActivePane gives while the window is closed: no pane is visible then.
    private readonly OutputWindowPane m_noPane = new OutputWindowPane("");

    internal OutputWindow(WindowManager windowManager) {
        m_windowManager = windowManager;
        m_paneList.Dock = DockStyle.Top;
        m_paneList.DropDownStyle = ComboBoxStyle.DropDownList;
        foreach (string name in s_paneNames) {
            m_panes.Add(new OutputWindowPane(name));
            m_paneList.Items.Add(name);
        }
        m_paneList.SelectedIndexChanged += delegate { Show(m_panes[m_paneList.SelectedIndex]); };
        m_view.Controls.Add(m_paneList);
        m_paneList.SelectedIndex = 0;
        windowManager.RegisterToolWindow(ToolWindowId.OutputWindow, "Output", () => m_view);
    }

    /// <summary>The pane of that name, or null when the window has none.</summary>
    public IOutputWindowPane GetPane(string name) {
        return m_panes.Find(pane => pane.Name == name);
    }

    /// <summary>The pane shown while the window is open; while it is closed, none of the named panes.</summary>
    public IOutputWindowPane GetActivePane() {
        return m_windowManager.ToolWindowExists(ToolWindowId.OutputWindow) ? m_active : m_noPane;
    }

    /// <summary>Opens the output window on the pane of that name.</summary>
    public void ShowPane(string name) {
        m_paneList.SelectedIndex = m_panes.IndexOf((OutputWindowPane)GetPane(name));
        m_windowManager.GetToolWindow(ToolWindowId.OutputWindow).Activate();
    }

    public void ClearAllPanes() {
        foreach (OutputWindowPane pane in m_panes) {
            pane.Clear();
        }
    }

    private void Show(OutputWindowPane pane) {
        if (m_active != null) {
            m_view.Controls.Remove(m_active.Text);
        }
        m_active = pane;
        m_view.Controls.Add(pane.Text);
        pane.Text.BringToFront();
    }
}
}
