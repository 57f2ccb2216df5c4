using System;

namespace Agilent.Vee.ProcessStatistics {
/// <summary>Writes this process's statistics to stderr now and then.</summary>
internal static class ProcessStatsLogger {
    static internal int ForceOutputEveryNIterations {
        get { throw new NotImplementedException("issue 11"); }
        set { throw new NotImplementedException("issue 11"); }
    }

    static internal int ForceOutputOnInterval {
        get { throw new NotImplementedException("issue 11"); }
        set { throw new NotImplementedException("issue 11"); }
    }

    static internal void LogStats(int iteration) { throw new NotImplementedException("issue 11"); }
    static internal void LogStats(int iteration, bool forceOutput) { throw new NotImplementedException("issue 11"); }
}
}
