using System;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>A tool window: a page of the main window's tool-window area.</summary>
internal class ToolWindow : IToolWindow {

    private readonly TabControl m_area;
    private readonly Action<ToolWindow> m_closed;

    internal readonly ToolWindowId Id;
    internal readonly TabPage Page;

    internal ToolWindow(ToolWindowId id, string title, Control content, TabControl area, Action<ToolWindow> closed) {
        Id = id;
        m_area = area;
        m_closed = closed;
        Page = new TabPage(title);
        if (content != null) {
            content.Dock = DockStyle.Fill;
            Page.Controls.Add(content);
        }
        m_area.TabPages.Add(Page);
        m_area.Visible = true;
    }

    public bool Active {
        get { return m_area.Visible && m_area.SelectedTab == Page; }
    }

    public void Activate() {
        m_area.Visible = true;
        m_area.SelectedTab = Page;
    }

    public void Close() {
        m_area.TabPages.Remove(Page);
        m_area.Visible = m_area.TabPages.Count > 0;
        // The content belongs to its service, which shows it again when the window reopens.
        Page.Controls.Clear();
        Page.Dispose();
        m_closed(this);
    }
}
}
