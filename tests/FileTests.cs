/*
 * Checks the compressed file format, relative path computation, error report folders and the
 * instrument sample finder through Module1 entry points. Compressed files are opened from raw file
 * handles taken over from FileStream objects. The GUI-dependent tests run inside Gui.Run after
 * Gui.Start. Those tests change user settings, check results on disk or in captured stderr, and
 * then write the settings back.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Agilent.Vee.InstrumentSampleFinder;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Xunit;

public unsafe class FileTests
{
	/// <summary>
	/// One folder, unique to each run, is created once when the class is first used and is shared
	/// by all its tests.
	/// </summary>
	static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "vee-files-" + Guid.NewGuid().ToString("N"))).FullName;

	/// <summary>A descriptor of the runtime's own file layer for the file, given up by its stream.</summary>
	static int Descriptor(string file, FileMode mode, FileAccess access)
	{
		FileStream stream = new FileStream(file, mode, access, FileShare.ReadWrite);
		int descriptor = stream.SafeFileHandle.DangerousGetHandle().ToInt32();
		// Marking the handle invalid stops the FileStream from closing it when collected, so
		// ownership passes to veezipOpen.
		stream.SafeFileHandle.SetHandleAsInvalid();
		return descriptor;
	}

	static void* Open(string file, FileMode fileMode, FileAccess access, string mode)
	{
		IntPtr native = Marshal.StringToHGlobalAnsi(mode);
		void* stream = Module1.veezipOpen(Descriptor(file, fileMode, access), (sbyte*)native);
		Marshal.FreeHGlobal(native);
		return stream;
	}

	[Fact]
	public void CompressedFilesAreWrittenAndReadBack()
	{
		string file = Path.Combine(Dir, "program.vee");
		byte[] data = System.Text.Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("(device Formula) ", 200)));
		void* writer = Open(file, FileMode.Create, FileAccess.Write, "wb");
		fixed (byte* bytes = data)
			Module1.veezipWrite(writer, bytes, (uint)data.Length);
		Module1.veezipClose(writer);
		byte[] written = File.ReadAllBytes(file);
		// 200 repeats of one phrase compress to well under a quarter of their 3400 bytes.
		Assert.True(written.Length < data.Length / 4);
		fixed (byte* header = written)
			Assert.Equal(1, Module1.veezipValidateHeader(header, 5));
		fixed (byte* other = data)
			Assert.Equal(0, Module1.veezipValidateHeader(other, 5));

		void* reader = Open(file, FileMode.Open, FileAccess.Read, "RB");
		// Each read fills the whole count it is given, past the bytes it reports.
		byte[] read = new byte[data.Length + 1000];
		int total = 0, count;
		fixed (byte* bytes = read)
			while ((count = Module1.veezipRead(reader, bytes + total, 1000)) > 0)
				total += count;
		Module1.veezipClose(reader);
		Assert.Equal(data, read.Take(total).ToArray());
		// Mode "ab" is refused, and a null stream comes back.
		Assert.True(Open(file, FileMode.Open, FileAccess.Read, "ab") == null);
	}

	[Fact]
	public void RelativePathsStepUpOrStayWhole()
	{
		Func<string, string, string> relative = (dir, file) =>
		{
			IntPtr d = Marshal.StringToHGlobalAnsi(dir), f = Marshal.StringToHGlobalAnsi(file);
			return new string(Module1.SModernFileDialogInternal_ComputeRelativePath((sbyte*)d, (sbyte*)f));
		};
		// A path under the directory becomes a subpath, a sibling steps up with "../" whether or
		// not the directory ends in a slash, and a path sharing only the root stays whole.
		Assert.Equal("sub/a.vee", relative("/work/progs", "/work/progs/sub/a.vee"));
		Assert.Equal("../lib/b.vee", relative("/work/progs/", "/work/lib/b.vee"));
		Assert.Equal("/other/c.vee", relative("/work/progs", "/other/c.vee"));
	}

	[Fact]
	public void ErrorReportsAreKeptInTheReportFolder()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			string folder = Path.Combine(Dir, "reports");
			IUserSettings settings = (IUserSettings)ServiceManager.Instance.GetService(typeof(SUserSettings));
			settings.Write("ErrorReportFolder", folder);
			string dump = Path.Combine(Dir, "vee.dmp");
			File.WriteAllText(dump, "dump");
			// The nested Ansi calls keep all three native strings alive until the report call
			// returns.
			Gui.Ansi(dump, d => Gui.Ansi("Error 758", i => Gui.Ansi("9.3", v => Module1.excptnSendErrorReport((sbyte*)d, (sbyte*)i, (sbyte*)v))));
			string report = Directory.GetDirectories(folder).Single();
			Assert.Contains("Error 758", File.ReadAllText(Path.Combine(report, "Report.txt")));
			Assert.Equal("dump", File.ReadAllText(Path.Combine(report, "vee.dmp")));
			// Many reports in quick succession: several fall within one millisecond.
			for (int i = 0; i < 100; i++)
				Gui.Ansi(dump, d => Module1.excptnSendErrorReport((sbyte*)d, null, null));
			Module1.excptnSendErrorReport(null, null, null);
			// 102 = the first report + 100 in the loop + the one with null arguments; each gets
			// its own folder, even when several fall in one millisecond.
			Assert.Equal(102, Directory.GetDirectories(folder).Length);
			// Clearing the setting stops later reports from landing in this test's temporary
			// folder.
			settings.Write("ErrorReportFolder", "");
		});
	}

	[Fact]
	public void SamplesAreFoundByIdnAndLoaded()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			string examples = Path.Combine(Path.GetDirectoryName(typeof(Module1).Assembly.Location), "examples");
			StringWriter stderr = new StringWriter();
			TextWriter saved = Console.Error;
			Console.SetError(stderr);
			void* finder = null;
			// Dir holds no samples, so the finder made with the second argument 0 comes back null.
			Gui.Ansi(examples, e => finder = Module1.CreateInstrSampleFinder((sbyte*)e, 1));
			Gui.Ansi(Dir, e => Assert.True(Module1.CreateInstrSampleFinder((sbyte*)e, 0) == null));
			void* info = null;
			// Matching uses the IDN response string; an unknown one yields null.
			Gui.Ansi("ACME,DMM100,SN42,1.0", i => info = Module1.InstrSampleFinderXmlFileInfoForIdn(finder, (sbyte*)i, null));
			Gui.Ansi("OTHER,X1,1,1", i => Assert.True(Module1.InstrSampleFinderXmlFileInfoForIdn(finder, (sbyte*)i, null) == null));
			sbyte* name = Module1.InstrSampleXmlInfoLogicalInstrumentName(info);
			Assert.Equal("Dmm", new string(name));
			Module1.ReleaseStringToHGlobalAnsiPointer(name);

			string veio = Path.Combine(Dir, "single.veio");
			// The info pointer is a GC handle, so the managed sample behind it can be inspected
			// and changed.
			InstrSampleXmlInfo sample = (InstrSampleXmlInfo)GCHandle.FromIntPtr((IntPtr)info).Target;
			Gui.Ansi(veio, v => Gui.Ansi(examples, e => Gui.Ansi(Dir, p => Module1.LoadInstrumentSample(info, (sbyte*)v, (sbyte*)e, (sbyte*)p))));
			Assert.Equal(LoadResults.LOAD_OK, sample.LoadResult);
			Assert.Equal(sample.SampleProgram, VeerunNativeMethods.ProgramPath);
			// The third path given to LoadInstrumentSample is where change.xml is written.
			Assert.Contains("logicalName=\"Dmm\"", File.ReadAllText(Path.Combine(Dir, "change.xml")));

			// A missing sample program turns the load into an error. With the prompt setting off,
			// the same failure is silently ignored.
			sample.SampleProgram = Path.Combine(Dir, "Gone.vee");
			Gui.Ansi(veio, v => Gui.Ansi(examples, e => Gui.Ansi(Dir, p => Module1.LoadInstrumentSample(info, (sbyte*)v, (sbyte*)e, (sbyte*)p))));
			Assert.Equal(LoadResults.LOAD_ERR, sample.LoadResult);
			((IUserSettings)ServiceManager.Instance.GetService(typeof(SUserSettings))).Write(InstrSampleFinder.PromptSetting, false);
			Gui.Ansi(veio, v => Gui.Ansi(examples, e => Gui.Ansi(Dir, p => Module1.LoadInstrumentSample(info, (sbyte*)v, (sbyte*)e, (sbyte*)p))));
			Assert.Equal(LoadResults.LOAD_ERR_SILENTLY_IGNORED, sample.LoadResult);
			Console.SetError(saved);
			Assert.Contains("Instrument samples: found Dmm", stderr.ToString());
			Assert.Contains("Instrument sample not found", stderr.ToString());
			((IUserSettings)ServiceManager.Instance.GetService(typeof(SUserSettings))).Write(InstrSampleFinder.PromptSetting, true);
		});
	}
}
