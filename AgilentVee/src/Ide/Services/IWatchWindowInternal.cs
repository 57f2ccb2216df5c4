/*
 * Declares how the engine builds and edits the watch trees. Adding a root node by view and name
 * returns its handle, and later calls reach that node and its children through the handle. Arrays
 * and .NET objects have their own fill calls. A node can also carry fake children and a
 * need-update flag, each with its own set, test and clear calls.
 */
using System;
using System.Collections;

namespace Agilent.Vee.Ide.Services {
/// <summary>
/// The watch window's two tree-grid views (the int names the view). Nodes are GC handles.
/// </summary>
internal interface IWatchWindowInternal {
    IntPtr AddRootNode(int treeGridView, string name, string value, string type, bool readOnly);
    void DeleteAllValuesFromTreeView(int treeGridView);
    void ExpandNode(int treeGridView, IntPtr node);
    void DeleteRootNodeNamed(int treeGridView, string name);
    /// <summary>
    /// Calls that take only a node handle have no view argument, so the handle alone picks the
    /// node.
    /// </summary>
    int GetNumberChildNodes(IntPtr node);
    void ModifyTreeNode(IntPtr node, string newValue, string newType, bool newReadOnly);
    void ModifyChildNodeValueByIndex(IntPtr node, string newValue, int index);
    void ModifyTreeNodeName(IntPtr node, string newName);
    void TreeGridViewRefresh(int treeGridView);
    void DeleteNodesByNames(int treeGridView, string rootNodeName, string childNodeName);
    void ModifyDotNetObject(int treeGridView, IntPtr node, ArrayList properties);
    bool SetValueLimitsOfEnum(string[] enumNames, int treeGridView);
    /// <summary>
    /// The array's shape comes as a size, one length per dimension and a dimension count, along
    /// with the element data type.
    /// </summary>
    void AddChildOfArray(IntPtr parent, string type, int arraySize, int[] dimSizes, int dimension, bool readOnly, int dataType);
    bool NeedUpdateChildNode(IntPtr node);
    void SetNeedUpdateChildNodeFlag(IntPtr node, bool flag);
    void HighLightItem(int treeGridView, string rootNodeName, string childNodeName);
    void SetNodeIconType(IntPtr node, int iconType);
    void DeleteChildNodes(IntPtr node);
    void SetNodeDataType(IntPtr node, int dataType);
    void AddFakeChild(int treeGridView, IntPtr parent, int numChildNodes);
    bool HasFakeChild(IntPtr parent);
    void ClearFakeChildFlag(IntPtr parent);
    void DisableWhenRunning(int treeGridView);
}
}
