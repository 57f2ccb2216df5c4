using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>
/// Opens the tool windows in the main window, each the first time it is asked for, and sets the
/// main window's title.
/// </summary>
internal class WindowManager : IWindowManager, IWindowManagerInternal {

    private readonly MainForm m_mainForm;
    private readonly Dictionary<ToolWindowId, ToolWindow> m_open = new Dictionary<ToolWindowId, ToolWindow>();
    private readonly Dictionary<ToolWindowId, KeyValuePair<string, Func<Control>>> m_contents = new Dictionary<ToolWindowId, KeyValuePair<string, Func<Control>>>();

    internal WindowManager(MainForm mainForm) {
        m_mainForm = mainForm;
    }

    public event EventHandler ClientViewChanged;

    /// <summary>A copy, so a window may be closed while the caller walks the list.</summary>
    public IEnumerable<IToolWindow> ToolWindows {
        get { return new List<IToolWindow>(m_open.Values); }
    }

    public IntPtr ApplicationWindowHandle {
        get { return m_mainForm.Handle; }
    }

    /// <summary>Gives the title and the content a tool window is created with.</summary>
    internal void RegisterToolWindow(ToolWindowId id, string title, Func<Control> createContent) {
        m_contents[id] = new KeyValuePair<string, Func<Control>>(title, createContent);
    }

    public bool ToolWindowExists(ToolWindowId id) {
        return m_open.ContainsKey(id);
    }

    public IToolWindow GetToolWindow(ToolWindowId id) {
        ToolWindow window;
        if (!m_open.TryGetValue(id, out window)) {
            KeyValuePair<string, Func<Control>> registered;
            string title = id.ToString();
            Control content = null;
            if (m_contents.TryGetValue(id, out registered)) {
                title = registered.Key;
                content = registered.Value();
            }
            window = new ToolWindow(id, title, content, m_mainForm.ToolWindowArea, closed => m_open.Remove(closed.Id));
            m_open.Add(id, window);
        }
        return window;
    }

    public void RaiseClientViewChangedEvent() {
        Events.Raise(ClientViewChanged, this);
    }

    public void UpdateWindowsTitleFromPP(string newTitle) {
        m_mainForm.Text = newTitle;
    }
}
}
