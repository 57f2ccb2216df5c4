using System;
using System.Windows.Forms;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Ide {
/// <summary>The recent program files; choosing one opens it as the command line does.</summary>
internal class MruFiles : MruMenu, IMruFiles {

    internal MruFiles(ToolStripMenuItem parent)
        : base(parent, "Recent &Files", file => VeerunNativeMethods.veerunOpenProgram((string)file)) {
    }

    /// <summary>A file merged into the open program is marked so.</summary>
    public void Add(string fileName, bool isMerge) {
        Add(0, fileName, isMerge ? fileName + " (merged)" : fileName, fileName);
    }
}

/// <summary>The recent controls of one kind; choosing one hands it to the engine.</summary>
internal class MruControls : MruMenu, IMruControls {

    internal MruControls(ToolStripMenuItem parent, string text)
        : base(parent, text, control => VeerunNativeMethods.veerunSelectMruControl((string[])control)) {
    }

    public void Add(string name, string selectorName, string execArg1, string execArg2) {
        Add(0, name, name, new[] { name, selectorName, execArg1, execArg2 });
    }

    public void Add(string name, string selectorName, string execArg1) {
        Add(0, name, name, new[] { name, selectorName, execArg1 });
    }
}

/// <summary>The engine's windows in the order it gives; choosing one hands it to the engine.</summary>
internal class MruWindows : MruMenu, IMruWindowsInternal {

    internal MruWindows(ToolStripMenuItem parent)
        : base(parent, "&Recent Windows", window => VeerunNativeMethods.veerunActivateWindow((IntPtr)window)) {
    }

    /// <summary>Each label tells the place its item has after the insert.</summary>
    public void Add(int index, IntPtr veeWindow) {
        Add(index, veeWindow.ToString(), null, veeWindow);
        for (int i = 0; i < Menu.DropDownItems.Count; i++) {
            Menu.DropDownItems[i].Text = "Window " + (i + 1);
        }
    }
}
}
