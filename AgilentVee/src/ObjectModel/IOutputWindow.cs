/*
 * Panes are fetched by name or as the active one, and each can write, clear and report its name.
 */
namespace Agilent.Vee.ObjectModel {
internal interface IOutputWindowPane {
    string Name { get; }
    void Write(string text);
    void WriteLine(string text);
    void Clear();
}

internal interface IOutputWindow {
    IOutputWindowPane GetPane(string name);
    IOutputWindowPane GetActivePane();
    void ShowPane(string name);
    void ClearAllPanes();
}
}
