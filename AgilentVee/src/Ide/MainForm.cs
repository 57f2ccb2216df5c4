using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Vee.Ide {
/// <summary>
/// The main window: the menu bar and toolbars at the top, the status bar at the bottom, the
/// engine's view in the middle and the tool windows in a tabbed area below it.
/// </summary>
internal class MainForm : Form {

    internal readonly MenuStrip MainMenu = new MenuStrip();
    internal readonly FlowLayoutPanel ToolBarPanel = new FlowLayoutPanel();
    internal readonly StatusStrip StatusStrip = new StatusStrip();
    internal readonly Panel ClientView = new Panel();
    internal readonly TabControl ToolWindowArea = new TabControl();

    internal MainForm() {
        Size = new Size(1000, 700);
        ClientView.Dock = DockStyle.Fill;
        ClientView.BackColor = SystemColors.Window;
        ToolWindowArea.Dock = DockStyle.Bottom;
        ToolWindowArea.Height = 220;
        ToolWindowArea.Visible = false;
        ToolBarPanel.Dock = DockStyle.Top;
        ToolBarPanel.AutoSize = true;
        MainMenu.Dock = DockStyle.Top;

        // Controls docked later sit further out, so the menu bar ends up on top.
        Controls.Add(ClientView);
        Controls.Add(ToolWindowArea);
        Controls.Add(ToolBarPanel);
        Controls.Add(MainMenu);
        Controls.Add(StatusStrip);
        MainMenuStrip = MainMenu;
    }
}
}
