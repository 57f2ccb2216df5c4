using System;

namespace Agilent.Vee.InstrumentSampleFinder {
/// <summary>Finds the instrument sample for an instrument's *IDN? answer.</summary>
internal class InstrSampleFinder {
    static internal InstrSampleFinder TryCreateInstrSampleFinder(string examplesInstallDir, int debugLevel) { throw new NotImplementedException("issue 15"); }
    internal InstrSampleXmlInfo InstrSampleFinderXmlFileInfoForIdn(string idn) { throw new NotImplementedException("issue 15"); }
    static internal void LoadInstrumentSample(InstrSampleXmlInfo info, string singleVeeioFullFileName, string examplesInstallDir, string veeProgramsDir) { throw new NotImplementedException("issue 15"); }
}
}
