using System;

namespace Agilent.Vee.InstrumentSampleFinder {
/// <summary>One instrument sample entry of the sample index.</summary>
internal class InstrSampleXmlInfo {
    internal string LogicalInstrName { get { throw new NotImplementedException("issue 15"); } }
}
}
