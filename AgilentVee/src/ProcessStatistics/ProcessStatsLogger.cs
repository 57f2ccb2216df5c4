using System;
using System.Diagnostics;

namespace Agilent.Vee.ProcessStatistics {
/// <summary>
/// Writes a line of this process's statistics to stderr every ForceOutputEveryNIterations
/// iterations, once ForceOutputOnInterval milliseconds have passed since the last line, or when
/// forced. Zero turns either trigger off.
/// </summary>
internal static class ProcessStatsLogger {

    static private int s_lastIteration;
    static private readonly Stopwatch s_sinceOutput = Stopwatch.StartNew();

    static internal int ForceOutputEveryNIterations { get; set; }

    static internal int ForceOutputOnInterval { get; set; }

    static internal void LogStats(int iteration) {
        LogStats(iteration, false);
    }

    static internal void LogStats(int iteration, bool forceOutput) {
        bool byCount = ForceOutputEveryNIterations > 0 && iteration - s_lastIteration >= ForceOutputEveryNIterations;
        bool byTime = ForceOutputOnInterval > 0 && s_sinceOutput.ElapsedMilliseconds >= ForceOutputOnInterval;
        if (forceOutput || byCount || byTime) {
            Process process = Process.GetCurrentProcess();
            Console.Error.WriteLine("Process statistics: iteration {0}, working set {1}, private memory {2}, handles {3}, threads {4}, processor time {5}",
                iteration, process.WorkingSet64, process.PrivateMemorySize64, process.HandleCount, process.Threads.Count, process.TotalProcessorTime);
            s_lastIteration = iteration;
            s_sinceOutput.Restart();
        }
    }
}
}
