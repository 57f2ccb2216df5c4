namespace Agilent.Vee.InstrumentSampleFinder {
/// <summary>How loading an instrument sample went.</summary>
internal enum LoadResults {
    LOAD_OK,
    LOAD_ERR,
    LOAD_ERR_SILENTLY_IGNORED
}

/// <summary>One instrument sample of the sample index, and how loading it went.</summary>
internal class InstrSampleXmlInfo {
    internal string LogicalInstrName { get; set; }
    internal string SampleProgram { get; set; }
    internal string IOConfig { get; set; }
    internal LoadResults LoadResult { get; set; }
}
}
