/*
 * Declares the profiler and recent-window calls, which ProfilerWindow and MruWindows implement; a
 * row's tag is set as an IntPtr but removed by an int.
 */
using System;

namespace Agilent.Vee.Ide.Services {
internal interface IProfilerInternal {
    void SetProfilerData(string data, int row, int column, int image, IntPtr tag);
    void RemoveProfilerData(int tag);
    void UpdateProfilerState();
    void ProfilerClosed();
    void ProfilerEnable(bool enable);
    void HighlightProfilerLastSelectedItem();
}

internal interface IMruWindowsInternal {
    void Add(int index, IntPtr veeWindow);
    void RemoveAll();
}
}
