// Stand-in for the ActiproSoftware SyntaxEditor control: a small Windows Forms text editor with
// only the members this program calls. The IntelliPrompt member list shows under the text and the
// parameter tip above it.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor {
public enum ScrollBarType {
    Both,
    VerticalWithoutSplitter
}

public class SyntaxEditor : TextBox {

    private readonly List<string> m_undo = new List<string>();
    private readonly List<string> m_redo = new List<string>();
    private string m_last = String.Empty;
    private bool m_restoring;

    public SyntaxEditor() {
        Multiline = true;
        IntelliPrompt = new IntelliPrompt(this);
        SelectedView = new EditorView(this);
        Document = new Document();
    }

    public IntelliPrompt IntelliPrompt { get; private set; }
    public EditorView SelectedView { get; private set; }
    public Document Document { get; private set; }
    public bool BracketHighlightingVisible { get; set; }

    public ScrollBarType ScrollBarType {
        get { return ScrollBars == ScrollBars.Both ? ScrollBarType.Both : ScrollBarType.VerticalWithoutSplitter; }
        set { ScrollBars = value == ScrollBarType.Both ? ScrollBars.Both : ScrollBars.Vertical; }
    }

    public new bool CanUndo {
        get { return m_undo.Count > 0; }
    }

    public bool CanRedo {
        get { return m_redo.Count > 0; }
    }

    public new void Undo() {
        Restore(m_undo, m_redo);
    }

    public void Redo() {
        Restore(m_redo, m_undo);
    }

    /// <summary>Each change of the text can be undone.</summary>
    protected override void OnTextChanged(EventArgs e) {
        if (!m_restoring) {
            m_undo.Add(m_last);
            m_redo.Clear();
        }
        m_last = Text;
        base.OnTextChanged(e);
    }

    private void Restore(List<string> from, List<string> to) {
        if (from.Count > 0) {
            to.Add(Text);
            m_restoring = true;
            Text = from[from.Count - 1];
            m_restoring = false;
            from.RemoveAt(from.Count - 1);
        }
    }
}

public class EditorView {
    private readonly SyntaxEditor m_editor;

    internal EditorView(SyntaxEditor editor) {
        m_editor = editor;
    }

    /// <summary>Puts the texts before and after the selection.</summary>
    public void InsertSurroundingText(string before, string after) {
        int start = m_editor.SelectionStart;
        string selected = m_editor.SelectedText;
        m_editor.SelectedText = before + selected + after;
        m_editor.Select(start + before.Length, selected.Length);
    }
}

public class Document {
    /// <summary>The lines marked, such as those with an error.</summary>
    public List<int> LineIndicators { get; private set; }

    internal Document() {
        LineIndicators = new List<int>();
    }
}

public class IntelliPrompt {
    internal IntelliPrompt(SyntaxEditor editor) {
        MemberList = new MemberListPopup(editor);
        ParameterInfo = new ParameterInfoPopup(editor);
    }

    /// <summary>The text with the markup characters escaped.</summary>
    public static string EscapeMarkupText(string text) {
        return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
    }

    public MemberListPopup MemberList { get; private set; }
    public ParameterInfoPopup ParameterInfo { get; private set; }
}

/// <summary>The member list: the items offered, shown under the text.</summary>
public class MemberListPopup {
    internal readonly ListBox List = new ListBox { Dock = DockStyle.Bottom, Visible = false };

    internal MemberListPopup(SyntaxEditor editor) {
        editor.Controls.Add(List);
    }

    public IntelliPromptMemberListItem SelectedItem {
        get { return (IntelliPromptMemberListItem)List.SelectedItem; }
    }

    /// <summary>Adds the items, in the order given, and shows the list with the first selected.</summary>
    public void AddRange(IntelliPromptMemberListItem[] items) {
        List.Items.AddRange(items);
        List.Visible = List.Items.Count > 0;
        if (List.SelectedIndex < 0 && List.Items.Count > 0) {
            List.SelectedIndex = 0;
        }
    }

    /// <summary>Closes the list.</summary>
    public void Abort() {
        List.Items.Clear();
        List.Visible = false;
    }
}

/// <summary>The parameter tip: its lines, shown above the text as they are added.</summary>
public class ParameterInfoPopup {
    internal readonly Label Tip = new Label { Dock = DockStyle.Top, Visible = false, AutoSize = true, UseMnemonic = false };

    public ParameterInfoPopup(SyntaxEditor editor) {
        Info = new InfoLines(this);
        editor.Controls.Add(Tip);
    }

    public InfoLines Info { get; private set; }

    public void Hide() {
        Tip.Visible = false;
        Info.Lines.Clear();
    }
}

public class InfoLines {
    private readonly ParameterInfoPopup m_popup;

    internal readonly List<string> Lines = new List<string>();

    internal InfoLines(ParameterInfoPopup popup) {
        m_popup = popup;
    }

    /// <summary>Adds a line of markup, and shows the tip with the lines as text.</summary>
    public void Add(string line) {
        Lines.Add(line);
        m_popup.Tip.Text = String.Join(Environment.NewLine, Lines.ToArray()).Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
        m_popup.Tip.Visible = true;
    }
}

public class IntelliPromptMemberListItem {
    public IntelliPromptMemberListItem(string text, int imageIndex, string description)
        : this(text, imageIndex, description, null, null) {
    }

    public IntelliPromptMemberListItem(string text, int imageIndex, string description, string autoCompletePreText, object tag) {
        Text = text;
        ImageIndex = imageIndex;
        Description = description;
        AutoCompletePreText = autoCompletePreText;
        Tag = tag;
    }

    public string Text { get; private set; }
    public int ImageIndex { get; private set; }
    public string Description { get; set; }
    public string AutoCompletePreText { get; private set; }
    public object Tag { get; private set; }

    public override string ToString() {
        return Text;
    }
}
}
