/*
 * Files are added with a merge flag, and controls with one or two exec arguments.
 */
namespace Agilent.Vee.ObjectModel {
internal interface IMruFiles {
    void Add(string fileName, bool isMerge);
}

internal interface IMruControls {
    void Add(string name, string selectorName, string execArg1, string execArg2);
    void Add(string name, string selectorName, string execArg1);
    void RemoveAll();
}
}
