/*
 * Describes command bars as nested contracts: the manager holds a toolbar collection and a main
 * menu bar, both exposing command links, and each link points at a command with an enable flag and
 * a full name, which is what RaiseCommand takes.
 */
using System.Collections.Generic;

namespace Agilent.Vee.ObjectModel {
/// <summary>
/// Top is the only dock position declared.
/// </summary>
internal enum ToolBarDockPosition {
    Top
}

internal interface ICommand {
    bool Enabled { get; set; }
    string FullName { get; }
}

internal interface ICommandLink {
    ICommand Command { get; }
    bool Visible { get; set; }
}

internal interface ICommandLinkCollection : IEnumerable<ICommandLink> {
    void Remove(ICommandLink link);
}

internal interface ICommandBarToolBar {
    string Name { get; }
    ICommandLinkCollection CommandLinks { get; }
    bool HasOptionsButton { get; set; }
    bool Visible { get; set; }
    void DockTo(ToolBarDockPosition position, int row, int column, bool newRow);
}

internal interface ICommandBarToolBarCollection : IEnumerable<ICommandBarToolBar> {
    /// <summary>
    /// Toolbars are removed by name, while links are removed by reference.
    /// </summary>
    void RemoveToolBar(string name);
}

internal interface ICommandBarMenuBar {
    ICommandLinkCollection CommandLinks { get; }
}

internal interface ICommandBarManager {
    ICommandBarToolBarCollection Toolbars { get; }
    ICommandBarMenuBar MainMenuBar { get; }
    bool CustomizeEnabled { get; set; }
    void RaiseCommand(string fullName);
}
}
