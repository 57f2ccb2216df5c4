/*
 * Shows a search and its results in a tool window. SetName, SetScope and SetAdvance each store one
 * part of the search and rebuild the one-line description of it. SetSummary sets the summary
 * label. Places found are collected by SetFindData and appear only when DisplayFindData adds them
 * all at once and empties the collection. ClearFindData empties both the collection and the list,
 * so calling it before collecting keeps an earlier search's places out of the list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>
/// The find-results window: what was searched for, where and how, and the places found, each a
/// text with its row and column.
/// </summary>
internal class FindResultsWindow : IFindResultsInternal {

    /// <summary>
    /// Places collected by SetFindData and not yet shown; DisplayFindData moves them into Results.
    /// </summary>
    private readonly List<ListViewItem> m_found = new List<ListViewItem>();
    private readonly Panel m_view = new Panel();
    private readonly Label m_summary = new Label();
    private readonly Label m_search = new Label();

    internal readonly ListView Results = new ListView();
    internal readonly Button FindButton = new Button();
    internal string SearchName { get; private set; }
    internal string Scope { get; private set; }
    internal bool IsAdvanced { get; private set; }

    internal FindResultsWindow(WindowManager windowManager, CommandBarManager commandBars) {
        Results.View = View.Details;
        Results.FullRowSelect = true;
        Results.Columns.Add("Found", 400);
        Results.Columns.Add("Row", 60);
        Results.Columns.Add("Column", 60);
        Results.Dock = DockStyle.Fill;
        m_summary.Dock = DockStyle.Top;
        m_search.Dock = DockStyle.Top;
        FindButton.Text = "Find";
        FindButton.Dock = DockStyle.Right;
        // Docking is laid out from the last control in the collection to the first, so the summary
        // takes the very top, the search line sits under it, the button takes the right edge and
        // the list fills the rest; reordering this array moves them.
        m_view.Controls.AddRange(new Control[] { Results, FindButton, m_search, m_summary });
        // The window manager gets a function returning the panel, and every call of that function
        // returns the same panel.
        windowManager.RegisterToolWindow(ToolWindowId.FindResultsWindow, "Find Results", () => m_view);
        commandBars.GetCommand("Edit.FindResults").Executed += delegate {
            windowManager.GetToolWindow(ToolWindowId.FindResultsWindow).Activate();
        };
    }

    internal string Summary {
        get { return m_summary.Text; }
    }

    public void SetSummary(string summary) {
        m_summary.Text = summary;
    }

    public void SetName(string name) {
        SearchName = name;
        ShowSearch();
    }

    public void SetScope(string scope) {
        Scope = scope;
        ShowSearch();
    }

    public void SetAdvance(bool isAdvance) {
        IsAdvanced = isAdvance;
        ShowSearch();
    }

    public void ClearFindData() {
        m_found.Clear();
        Results.Items.Clear();
    }

    /// <summary>Collects a place found; DisplayFindData shows what was collected.</summary>
    public void SetFindData(string data, int row, int column) {
        // Row and column are stored as decimal text in the second and third columns, e.g. row 12,
        // column 5 become "12" and "5".
        m_found.Add(new ListViewItem(new[] { data, row.ToString(), column.ToString() }));
    }

    public void DisplayFindData() {
        // Appends, so places displayed by an earlier call stay unless ClearFindData ran in
        // between; emptying m_found afterwards stops the same places being added again by the next
        // call.
        Results.Items.AddRange(m_found.ToArray());
        m_found.Clear();
    }

    public void FindButtonState(bool enable) {
        FindButton.Enabled = enable;
    }

    private void ShowSearch() {
        // For name "x", scope "Main" and advanced set, this reads: Find "x" in Main (advanced). A
        // null part is joined as empty text.
        m_search.Text = "Find \"" + SearchName + "\" in " + Scope + (IsAdvanced ? " (advanced)" : "");
    }
}
}
