using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.InstrumentSampleFinder {
/// <summary>
/// Finds the instrument sample for an instrument's *IDN? answer in the sample index files
/// (InstrumentSamples.xml) under the examples folder, and loads it.
/// </summary>
internal class InstrSampleFinder {

    internal const string IndexFileName = "InstrumentSamples.xml";

    // The user setting that, when false, keeps a failed load from being reported.
    internal const string PromptSetting = "InstrumentSamplePrompt";

    private readonly List<XElement> m_samples = new List<XElement>();
    private readonly int m_debugLevel;

    private InstrSampleFinder(int debugLevel) {
        m_debugLevel = debugLevel;
    }

    /// <summary>A finder over the index files under the folder; null when there are none.</summary>
    static internal InstrSampleFinder TryCreateInstrSampleFinder(string examplesInstallDir, int debugLevel) {
        if (!Directory.Exists(examplesInstallDir)) {
            return null;
        }
        InstrSampleFinder finder = new InstrSampleFinder(debugLevel);
        foreach (string index in Directory.GetFiles(examplesInstallDir, IndexFileName, SearchOption.AllDirectories)) {
            finder.Debug("reading " + index);
            foreach (XElement sample in XDocument.Load(index).Root.Elements("Sample")) {
                sample.SetAttributeValue("dir", Path.GetDirectoryName(index));
                finder.m_samples.Add(sample);
            }
        }
        return finder.m_samples.Count > 0 ? finder : null;
    }

    /// <summary>The sample for the *IDN? answer (maker, model, serial, firmware), matched by maker and model; null for none.</summary>
    internal InstrSampleXmlInfo InstrSampleFinderXmlFileInfoForIdn(string idn) {
        string[] fields = idn.Split(',');
        foreach (XElement sample in m_samples) {
            if (fields.Length >= 2 && Matches(sample, "manufacturer", fields[0]) && Matches(sample, "model", fields[1])) {
                Debug("found " + (string)sample.Attribute("logicalName") + " for " + idn);
                string dir = (string)sample.Attribute("dir");
                return new InstrSampleXmlInfo {
                    LogicalInstrName = (string)sample.Attribute("logicalName"),
                    SampleProgram = Path.Combine(dir, (string)sample.Attribute("program")),
                    IOConfig = Path.Combine(dir, (string)sample.Attribute("ioConfig")) };
            }
        }
        Debug("no sample for " + idn);
        return null;
    }

    /// <summary>
    /// Asks the engine to open the sample program, found where the index names it or else in the
    /// programs folder, and writes change.xml beside the .veio file. A sample that is not there
    /// is reported, unless the user asked not to be prompted.
    /// </summary>
    static internal void LoadInstrumentSample(InstrSampleXmlInfo info, string singleVeeioFullFileName, string examplesInstallDir, string veeProgramsDir) {
        string program = File.Exists(info.SampleProgram) ? info.SampleProgram : Path.Combine(veeProgramsDir, Path.GetFileName(info.SampleProgram));
        if (!File.Exists(program)) {
            IUserSettings settings = (IUserSettings)ServiceManager.Instance.GetService(typeof(SUserSettings));
            if (settings.SettingExists(PromptSetting) && !settings.Read<bool>(PromptSetting)) {
                info.LoadResult = LoadResults.LOAD_ERR_SILENTLY_IGNORED;
                return;
            }
            VeerunNativeMethods.addErrorInfo("Instrument sample not found: " + info.SampleProgram);
            VeerunNativeMethods.reportError(2);
            info.LoadResult = LoadResults.LOAD_ERR;
            return;
        }
        VeerunNativeMethods.veerunOpenProgram(program);
        new XDocument(new XElement("change",
            new XAttribute("logicalName", info.LogicalInstrName),
            new XAttribute("program", program),
            new XAttribute("ioConfig", info.IOConfig))).Save(Path.Combine(Path.GetDirectoryName(singleVeeioFullFileName), "change.xml"));
        info.LoadResult = LoadResults.LOAD_OK;
    }

    static private bool Matches(XElement sample, string attribute, string field) {
        return String.Equals((string)sample.Attribute(attribute), field.Trim(), StringComparison.OrdinalIgnoreCase);
    }

    private void Debug(string message) {
        if (m_debugLevel != 0) {
            Console.Error.WriteLine("Instrument samples: " + message);
        }
    }
}
}
