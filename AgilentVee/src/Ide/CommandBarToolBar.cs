using Agilent.Vee.ObjectModel;
using System.Windows.Forms;

namespace Agilent.Vee.Ide {
/// <summary>A toolbar of the main window.</summary>
internal class CommandBarToolBar : ICommandBarToolBar {

    private readonly FlowLayoutPanel m_panel;
    private readonly ICommandLinkCollection m_links;
    private bool m_visible = true;

    internal readonly ToolStrip Strip = new ToolStrip();

    internal CommandBarToolBar(string name, FlowLayoutPanel panel) {
        Strip.Name = name;
        Strip.Text = name;
        m_panel = panel;
        m_links = new CommandLinks(Strip);
        Strip.Dock = DockStyle.None;
        m_panel.Controls.Add(Strip);
    }

    public string Name {
        get { return Strip.Name; }
    }

    public ICommandLinkCollection CommandLinks {
        get { return m_links; }
    }

    /// <summary>Whether the toolbar's overflow button offers the buttons that do not fit.</summary>
    public bool HasOptionsButton {
        get { return Strip.CanOverflow; }
        set { Strip.CanOverflow = value; }
    }

    /// <summary>Its own setting, which holds while the window is hidden too.</summary>
    public bool Visible {
        get { return m_visible; }
        set {
            m_visible = value;
            Strip.Visible = value;
        }
    }

    /// <summary>Shows the toolbar docked at the top, after the others, on a new row when asked.</summary>
    public void DockTo(ToolBarDockPosition position, int row, int column, bool newRow) {
        Visible = true;
        int last = m_panel.Controls.Count - 1;
        m_panel.Controls.SetChildIndex(Strip, last);
        if (newRow && last > 0) {
            m_panel.SetFlowBreak(m_panel.Controls[last - 1], true);
        }
    }
}
}
