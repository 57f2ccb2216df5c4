/*
 * Declares the color coding settings: a tree of named nodes with parents, and per-device colors
 * given by name, index and RGB parts, whose changes can be counted and read back by index.
 * Settings can also be reset, imported and exported.
 */
namespace Agilent.Vee.ObjectModel {
internal interface IColorCodingSettings {
    bool IsCCTreeViewInitialized();
    bool Change();
    int GetChangedCount();
    void SetInitialized(bool initialized);
    void AddNode(string name, string parentName, string colorName, int colorIndex, int r, int g, int b);
    void SetSelectedColor(string name, int colorIndex, int r, int g, int b);
    void SetDeviceColor(string name, string colorName, int colorIndex, int r, int g, int b);
    void Clear();
    int GetChangedDeviceColorIndexAt(int index);
    string GetChangedDeviceNameAt(int index);
    void Reset();
    void Export();
    void Import();
    void WriteColorCoding(string name, string value);
}
}
