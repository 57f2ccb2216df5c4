/*
 * Typed settings by name: check whether one exists, then read or write it.
 */
namespace Agilent.Vee.ObjectModel {
internal interface IUserSettings {
    bool SettingExists(string name);
    T Read<T>(string name);
    void Write<T>(string name, T value);
}
}
