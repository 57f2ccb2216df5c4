/*
 * Declares the calls that fill and refresh the browser. Category nodes are added, found by name or
 * key, and deleted. Functions are listed and described, and some dialog outcomes come back as bool
 * results. ICategoryNode has no members, so a node is only a reference handed back into these
 * calls.
 */
namespace Agilent.Vee.Ide.Services {
/// <summary>A node of the Function and Object Browser's category tree.</summary>
internal interface ICategoryNode {
}

internal interface IFOBInternal {
    void AddRootToCategory(string name, string key, string imageKey, bool shouldHaveGrandson);
    ICategoryNode GetRootInCategoryByName(string name);
    ICategoryNode GetRootInCategoryByKey(string key);
    ICategoryNode GetChildInCategoryByKey(ICategoryNode parent, string key);
    void AddChildToCategory(ICategoryNode parent, string name, string key, string imageKey, bool shouldHaveGrandson);
    void DeleteChildNode(ICategoryNode parent, string key);
    void AddToFunctionList(string key, string name, string imageKey);
    void BeginAddAllToFunctionList();
    void EndAddAllToFunctionList();
    void EndUpdateDescription(string functionName, string description);
    /// <summary>
    /// The state of all the buttons comes packed into one 16-bit word.
    /// </summary>
    void SetStatusOfButtons(ushort controlWord);
    void BeginModifyFunctionList();
    void EndAddToFunctionList(string categoryKey);
    void EndRemoveInFunctionList(string categoryKey);
    void EndRenameInFunctionList(string categoryKey);
    bool IsActivated();
    void BeginModifyCategoryTree(int modifyType);
    void EndModifyCategoryTree(ICategoryNode node);
    void RefreshFob();
    void SetTitle(string title);
    void RaiseContextMenuEvent();
    bool RaiseContextMenuIsClicked();
    bool ShowEventHandlerMessageEvent();
    void ShowAlreadyExistsMessageEvent(string name);
    bool IsFirstTime();
}
}
