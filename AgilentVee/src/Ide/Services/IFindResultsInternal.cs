/*
 * Declares how find results are filled in: summary, name and scope text, cells by row and column,
 * and the find button's state.
 */
namespace Agilent.Vee.Ide.Services {
internal interface IFindResultsInternal {
    void SetSummary(string summary);
    void SetName(string name);
    void SetScope(string scope);
    void SetAdvance(bool isAdvance);
    void ClearFindData();
    void SetFindData(string data, int row, int column);
    void DisplayFindData();
    void FindButtonState(bool enable);
}
}
