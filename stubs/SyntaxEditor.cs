// Stand-in for the ActiproSoftware SyntaxEditor control: a small Windows Forms text editor with
// only the members this program calls.
using System;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor {
public enum ScrollBarType {
    Both,
    VerticalWithoutSplitter
}

public class SyntaxEditor : Control {
    public IntelliPrompt IntelliPrompt { get { throw new NotImplementedException("issue 10"); } }
    public EditorView SelectedView { get { throw new NotImplementedException("issue 10"); } }
    public Document Document { get { throw new NotImplementedException("issue 10"); } }
    public ScrollBarType ScrollBarType { get { throw new NotImplementedException("issue 10"); } set { throw new NotImplementedException("issue 10"); } }
    public bool BracketHighlightingVisible { get { throw new NotImplementedException("issue 10"); } set { throw new NotImplementedException("issue 10"); } }
    public bool ReadOnly { get { throw new NotImplementedException("issue 10"); } set { throw new NotImplementedException("issue 10"); } }
    public bool CanUndo { get { throw new NotImplementedException("issue 10"); } }
    public bool CanRedo { get { throw new NotImplementedException("issue 10"); } }
    public void Undo() { throw new NotImplementedException("issue 10"); }
    public void Redo() { throw new NotImplementedException("issue 10"); }
}

public class EditorView {
    public void InsertSurroundingText(string before, string after) { throw new NotImplementedException("issue 10"); }
}

public class Document {
    public System.Collections.IList LineIndicators { get { throw new NotImplementedException("issue 10"); } }
}

public class IntelliPrompt {
    public static string EscapeMarkupText(string text) { throw new NotImplementedException("issue 10"); }
    public MemberListPopup MemberList { get { throw new NotImplementedException("issue 10"); } }
    public ParameterInfoPopup ParameterInfo { get { throw new NotImplementedException("issue 10"); } }
}

public class MemberListPopup {
    public IntelliPromptMemberListItem SelectedItem { get { throw new NotImplementedException("issue 10"); } }
    public void AddRange(IntelliPromptMemberListItem[] items) { throw new NotImplementedException("issue 10"); }
    public void Abort() { throw new NotImplementedException("issue 10"); }
}

public class ParameterInfoPopup {
    public System.Collections.Generic.List<string> Info { get { throw new NotImplementedException("issue 10"); } }
    public void Hide() { throw new NotImplementedException("issue 10"); }
}

public class IntelliPromptMemberListItem {
    public IntelliPromptMemberListItem(string text, int imageIndex, string description) {
        throw new NotImplementedException("issue 10");
    }

    public IntelliPromptMemberListItem(string text, int imageIndex, string description, string autoCompletePreText, object tag) {
        throw new NotImplementedException("issue 10");
    }

    public string Text { get { throw new NotImplementedException("issue 10"); } }
    public int ImageIndex { get { throw new NotImplementedException("issue 10"); } }
    public string Description { get { throw new NotImplementedException("issue 10"); } set { throw new NotImplementedException("issue 10"); } }
}
}
