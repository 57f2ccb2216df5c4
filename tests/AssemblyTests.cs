/*
 * Checks Module1's assembly-information functions against small libraries compiled when the class
 * loads. Records are read from files into native tagASSEMBLYINFO structures and chained through
 * pNext. They are then filled with types, members and symbols, copied, merged with type-library
 * data and freed. Strings go in as ANSI buffers through Gui.Ansi and come back as char pointers
 * that new string reads. Several tests write registry keys and files under Fixture.Dir, so they
 * depend on that shared machine state, and the last test covers IVI sessions, the toolkit
 * explorer, URLs and the SDK check.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using Agilent.Vee.Vee2NetInterop;
using Agilent.Vee.VeerunInterop;
using Microsoft.CSharp;
using Microsoft.Win32;
using Xunit;
using vee = Veemix85.VeeDefs.vee;

public unsafe class AssemblyTests
{
	/// <summary>
	/// LibI's assembly attribute gives it this GUID without braces; the tests expect it back in
	/// braces as the record's GUID and public key text, and use it as the TypeLib registry key.
	/// </summary>
	const string Guid = "{3F2504E0-4F89-11D3-9A0C-0305E82C3301}";
	/// <summary>
	/// Static initializers run in textual order, so LibB and LibI exist before LibA is compiled
	/// against them, and LibD exists before LibC.
	/// </summary>
	static readonly string LibB = Fixture.Compile("LibB.dll", "namespace Fixture.Base { public class Base { } }");
	static readonly string LibI = Fixture.Compile("LibI.dll", "[assembly: System.Runtime.InteropServices.ImportedFromTypeLib(\"LibI\")]"
		+ "[assembly: System.Runtime.InteropServices.Guid(\"3F2504E0-4F89-11D3-9A0C-0305E82C3301\")] namespace LibI { public interface IDevice { } }");
	/// <summary>
	/// Meter carries one member of each kind, and the assembly also holds a struct, an enum and a
	/// type with no namespace, which the advanced read sorts into separate lists.
	/// </summary>
	static readonly string LibA = Fixture.Compile("LibA.dll", "[assembly: System.Reflection.AssemblyDescription(\"Test devices\")]"
		+ "namespace Fixture.Devices { public class Meter : Fixture.Base.Base, LibI.IDevice { public int Range; public readonly int Id;"
		+ " public static double Scale { get; set; } public string Name { get { return null; } } public void Reset() { }"
		+ " public event System.EventHandler Changed; } public struct Point { public int X; } }"
		+ " namespace Fixture { public enum Mode { Slow, Fast } } public class Toplevel { }", LibB, LibI);
	static readonly string LibD = Fixture.Compile("LibD.dll", "namespace Fixture.Gone { public class Gone { } }");
	static readonly string LibC = Fixture.Compile("LibC.dll", "public class Orphan : Fixture.Gone.Gone { }", LibD);

	/// <summary>
	/// The static constructor runs after every initializer, so LibC is left referencing an assembly
	/// file that no longer exists; the orphan checks rely on this.
	/// </summary>
	static AssemblyTests()
	{
		File.Delete(LibD);
	}

	static vee.tagASSEMBLYINFO* Basic(string file)
	{
		return Module1.getBasicAssemblyInfoFromFile(file);
	}

	/// <summary>
	/// Walks a type list through pNext and collects each assembly-qualified name; a null list gives
	/// an empty list.
	/// </summary>
	static List<string> Names(vee.tagASSEMTYPEINFO* list)
	{
		List<string> names = new List<string>();
		for (; list != null; list = list->pNext)
			names.Add(new string(list->pszTypeAQN));
		return names;
	}

	[Fact]
	public void RecordsAreReadFromFiles()
	{
		// A .dll holding plain text and the native runtime library beside the module are the two
		// inputs that are not assemblies.
		string notAssembly = Path.Combine(Fixture.Dir, "Text.dll");
		File.WriteAllText(notAssembly, "not an assembly");
		string native = Path.Combine(Path.GetDirectoryName(typeof(Module1).Assembly.Location), "libveecrt.so");
		Assert.True(Module1.isManaged(LibA));
		Assert.False(Module1.isManaged(native));
		// An x64 image is built and patched so that isManaged and the basic reader are also
		// checked on such an image, whose name must still read back as Lib64.
		CompilerParameters x64 = new CompilerParameters { OutputAssembly = Path.Combine(Fixture.Dir, "Lib64.dll"), CompilerOptions = "/platform:x64" };
		new CSharpCodeProvider().CompileAssemblyFromSource(x64, "public class Wide { }");
		byte[] image = File.ReadAllBytes(x64.OutputAssembly);
		Array.Clear(image, BitConverter.ToInt32(image, 0x3c) + 0xe8, 8);  // no import address table, as csc writes for x64
		File.WriteAllBytes(x64.OutputAssembly, image);
		Assert.True(Module1.isManaged(x64.OutputAssembly));
		Assert.Equal("Lib64", new string(Basic(x64.OutputAssembly)->pszName));
		Assert.True(Basic(native) == null);
		Assert.True(Basic(notAssembly) == null);

		vee.tagASSEMBLYINFO* record = Basic(LibA);
		Assert.Equal("LibA", new string(record->pszName));
		Assert.StartsWith("LibA, Version=0.0.0.0", new string(record->pszDisplayName));
		Assert.Equal(LibA, new string(record->pszAsmyLocation));
		Module1.freeAssemblyInfo(record);

		// The getnLoad variant takes an ANSI path and also fills the GUID and full location, which
		// the basic read is not checked for.
		Gui.Ansi(LibI, f => record = Module1.getnLoadBasicAssemblyInfoFromFile((sbyte*)f));
		Assert.Equal(Guid, new string(record->pszGuid));
		Assert.Equal(LibI, new string(record->pszFullAsmyLocation));
		Module1.freeAssemblyInfo(record);
		Gui.Ansi(notAssembly, f => Assert.True(Module1.getnLoadBasicAssemblyInfoFromFile((sbyte*)f) == null));
		Gui.Ansi(native, f => Assert.True(Module1.getnLoadBasicAssemblyInfoFromFile((sbyte*)f) == null));
	}

	[Fact]
	public void AdvancedInformationFillsTypesMembersAndSymbols()
	{
		vee.tagASSEMBLYINFO* record = Basic(LibA);
		// Chaining LibB after LibA lets one getAdvancedAssemblyInfos call fill both records.
		record->pNext = Basic(LibB);
		// Namespace presence is false before the advanced pass and true after it, so it depends on
		// data that pass fills.
		Assert.False(Module1.isAnyAssemblyNamespacePresent(record));
		Assert.True(Module1.getAdvancedAssemblyInfos(record));
		Assert.Equal(new[] { "Fixture.Devices.Meter", "Toplevel" }, Names(record->pTypes).OrderBy(n => n).ToArray());
		Assert.Equal(new[] { "Fixture.Devices.Point" }, Names(record->pStructs));
		Assert.Equal(new[] { "Fixture.Mode" }, Names(record->pEnums));
		Assert.Equal("Test devices", new string(record->szDescription));
		Assert.Equal(2u, record->uTotalNamespaces);
		Assert.True(Module1.isAnyAssemblyNamespacePresent(record));
		VeerunNativeMethods.SymbolTable symbols = VeerunNativeMethods.SymbolTables[(IntPtr)record->pSymbolTable];
		Assert.Equal(new[] { "Fixture" }, symbols.Namespaces);

		// Maps each member name of Meter to its kind bits, with the constructor listed as .ctor;
		// Scale's 0x190 is Name's 0x80 plus 0x100 and 0x10.
		Dictionary<string, int> kinds = new Dictionary<string, int>();
		vee.tagASSEMTYPEINFO* meter = record->pTypes;
		// The type list is in no fixed order, as the sort above shows, so Meter is searched for by
		// name.
		while (new string(meter->pszTypeAQN) != "Fixture.Devices.Meter")
			meter = meter->pNext;
		for (vee.tagASSEMBROWSEINFO* member = meter->BITable; member != null; member = member->pNext)
			kinds[new string(member->pszMemberName)] = member->uTypeKinds;
		Assert.Equal(0x04, kinds["Range"]);
		Assert.Equal(0x08, kinds["Id"]);
		Assert.Equal(0x190, kinds["Scale"]);
		Assert.Equal(0x80, kinds["Name"]);
		Assert.Equal(0x40, kinds["Reset"]);
		Assert.Equal(0x20, kinds[".ctor"]);
		Assert.Equal(0x01, kinds["Changed"]);
		// The GC handle stored on a type record resolves back to the type's full name.
		Assert.Equal("Fixture.Devices.Meter", new string(Module1.getTypeNameFromTypeIntPtr(meter->GcHandle)));

		// Passing true adds namespaceless types such as Toplevel to the shared symbol table, and
		// passing false takes them out again.
		Module1.updateSymbolTablesForNamespacelessTypes(record, true);
		Assert.True(symbols.Types.ContainsKey("Toplevel"));
		Module1.updateSymbolTablesForNamespacelessTypes(record, false);
		Assert.False(symbols.Types.ContainsKey("Toplevel"));

		// The help file is looked for beside the assembly with a .hlp extension, and the result
		// stays null while no such file exists.
		Assert.True(Module1.getAssemblyHelpFile(record) == null);
		File.WriteAllText(Path.ChangeExtension(LibA, ".hlp"), "");
		Assert.Equal(Path.ChangeExtension(LibA, ".hlp"), new string(Module1.getAssemblyHelpFile(record)));
		Module1.loadAssemblyInfos(record);
		// Freeing a whole list returns null, so a caller can clear its pointer in the same
		// statement.
		Assert.True(Module1.freeAssemblyInfoList(record) == null);

		// The static constructor deleted LibD, on which LibC depends, so the advanced read of LibC
		// fails.
		vee.tagASSEMBLYINFO* orphan = Basic(LibC);
		// The second argument decides whether the missing dependencies are reported on stderr;
		// with false the read stays silent, while the list form reports them.
		string caution = Gui.Stderr(() => Assert.False(Module1.getAdvancedAssemblyInfo(orphan, true)));
		Assert.Contains("Could not find the following dependent assemblies:", caution);
		Assert.Contains("LibD", caution);
		Assert.Equal("", Gui.Stderr(() => Module1.getAdvancedAssemblyInfo(orphan, false)));
		Assert.Contains("LibD", Gui.Stderr(() => Module1.getAdvancedAssemblyInfos(orphan)));
		Module1.freeAssemblyInfo(orphan);
	}

	/// <summary>
	/// Deleting first puts the TypeLib key in a known state; with present set, a version key 1.a is
	/// written holding the library name, the win32 path under 409, and HELPDIR.
	/// </summary>
	static void TypeLibKey(bool present)
	{
		Registry.ClassesRoot.DeleteSubKeyTree(@"TypeLib\" + Guid, false);
		if (present)
		{
			using (RegistryKey version = Registry.ClassesRoot.CreateSubKey(@"TypeLib\" + Guid + @"\1.a"))
			{
				version.SetValue("", "LibI Type Library");
				version.CreateSubKey(@"409\win32").SetValue("", "/lib/LibI.tlb");
				version.CreateSubKey("HELPDIR").SetValue("", "/help");
			}
		}
	}

	[Fact]
	public void ListsAreCopiedMergedAndFreed()
	{
		vee.tagASSEMBLYINFO* libA = Basic(LibA);
		// The copy gets its own string buffers holding the same text, so freeing it leaves libA
		// intact.
		vee.tagASSEMBLYINFO* copy = Module1.copyAssemblyInfo(libA);
		Assert.Equal(new string(libA->szDisplayName), new string(copy->szDisplayName));
		Assert.True(copy->szDisplayName != libA->szDisplayName);
		Module1.freeAssemblyInfo(copy);

		TypeLibKey(true);
		// With the TypeLib key present, the interop record for LibI takes its path from the
		// registry and its minor version from the key name: the key 1.a gives 10.
		vee.tagASSEMBLYINFO* interop = Module1.getIndirectlyReferencedAssemblyInfos(libA, true);
		Assert.True(interop->pNext == null);
		Assert.Equal(Guid, new string(interop->szPublicKey));
		Assert.Equal("/lib/LibI.tlb", new string(interop->szFullPath));
		Assert.Equal(10, interop->wMinorVersion);
		Assert.Equal("LibI", new string(interop->szName));
		// The help path is built from HELPDIR and the library name, so /help plus LibI.chm gives
		// /help/LibI.chm.
		VeerunNativeMethods.getInteropAssemblyHelpDir((IntPtr)interop);
		Assert.Equal("/help/LibI.chm", new string(interop->pszFullHelpFilename));
		TypeLibKey(false);
		// Without the key, the record is built from the LibI assembly itself, keeping the GUID as
		// public key and the file path as originator key name.
		vee.tagASSEMBLYINFO* bare = Module1.getIndirectlyReferencedAssemblyInfos(libA, true);
		Assert.Equal("LibI", new string(bare->szName));
		Assert.StartsWith("LibI, Version=0.0.0.0", new string(bare->szDisplayName));
		Assert.Equal(Guid, new string(bare->szPublicKey));
		Assert.Equal(LibI, new string(bare->szOriginatorRegKeyName));
		Module1.freeAssemblyInfoList(bare);

		// A hand-built type-library record; its dateWritten of 7 is expected to reappear as the
		// build number of the converted record.
		vee.tagTYPELIBINFO tlb = new vee.tagTYPELIBINFO { szGuid = interop->szPublicKey, szName = interop->szName, wMajorVersion = 1, dateWritten = 7 };
		vee.tagASSEMBLYINFO* fromTlb = Module1.copyTypeLibInfoToAssemblyInfo(&tlb);
		Assert.Equal(7, fromTlb->wBuildNumber);
		// A zeroed record takes the type-library fields first and LibA's afterwards, ending up
		// with LibI's GUID and LibA's name.
		vee.tagASSEMBLYINFO* target = (vee.tagASSEMBLYINFO*)Module1.calloc(1, (ulong)sizeof(vee.tagASSEMBLYINFO));
		Module1.addTlbInfoToAssemblyInfo(target, fromTlb);
		Module1.addAssemblyInfoToTlbInfo(target, libA);
		Assert.Equal(Guid, new string(target->szPublicKey));
		Assert.Equal("LibA", new string(target->szName));
		Module1.freeAssemblyInfo(target);
		Module1.freeAssemblyInfo(fromTlb);

		// Merging twice must still leave one entry per assembly: LibA, its reference LibB and the
		// interop LibI, in that order.
		Module1.mergeIndirectlyReferencedAssemblyInfo(libA);
		Module1.mergeIndirectlyReferencedAssemblyInfo(libA);
		List<string> names = new List<string>();
		for (vee.tagASSEMBLYINFO* p = libA; p != null; p = p->pNext)
			names.Add(new string(p->pszName));
		Assert.Equal(new[] { "LibA", "LibB", "LibI" }, names);

		// copyAssembliesToAppBase copies each chained record's file into the directory set here;
		// LibB.dll appearing there shows that records past the first are copied too.
		string appBase = Path.Combine(Fixture.Dir, "appbase");
		Directory.CreateDirectory(appBase);
		Gui.Ansi(appBase, d => Module1.Vee2NetWrapperSetAppBaseDir((sbyte*)d));
		Module1.copyAssembliesToAppBase(libA);
		Assert.True(File.Exists(Path.Combine(appBase, "LibB.dll")));
		// Pointing a lone record at a file that does not exist makes the copy report the failed
		// path on stderr, and the call still returns.
		interop->pszFullAsmyLocation = Module1.MarshalAndCopyStringToAnsi("/no/such/LibZ.dll");
		interop->pNext = null;
		Assert.Contains("Could not copy /no/such/LibZ.dll", Gui.Stderr(() => Module1.copyAssembliesToAppBase(interop)));
		// Restores the app base to the test assembly's directory, so later tests see the usual
		// location.
		Gui.Ansi(Path.GetDirectoryName(typeof(Module1).Assembly.Location), d => Module1.Vee2NetWrapperSetAppBaseDir((sbyte*)d));

		// Display names are looked up by short name in the chain published here; an unknown name
		// gives null, and the chain is unpublished afterwards.
		VeerunNativeMethods.ReferencedAssemblies = (IntPtr)libA;
		Assert.StartsWith("LibB, Version=0.0.0.0", Module1.getReferencedAssemblyDisplayName("LibB"));
		Assert.Null(Module1.getReferencedAssemblyDisplayName("LibQ"));
		VeerunNativeMethods.ReferencedAssemblies = IntPtr.Zero;

		// Builds a two-node name tree whose texts are separate copies, so freeNameTreeNode can
		// free each node and its text.
		vee.tagNameTreeNode* tree = (vee.tagNameTreeNode*)Module1.calloc(1, (ulong)sizeof(vee.tagNameTreeNode));
		tree->textName = Module1.strcopy(libA->pszName);
		tree->szRightName = (vee.tagNameTreeNode*)Module1.calloc(1, (ulong)sizeof(vee.tagNameTreeNode));
		tree->szRightName->textName = Module1.strcopy(libA->pszName);
		Module1.freeNameTreeNode(tree);
		vee.tagASSEMBROWSEINFO* member = (vee.tagASSEMBROWSEINFO*)Module1.calloc(1, (ulong)sizeof(vee.tagASSEMBROWSEINFO));
		// The member info holds a GCHandle, which freeAssemblyBrowseInfo releases together with
		// the record.
		member->pMemberInfo = GCHandle.ToIntPtr(GCHandle.Alloc(names)).ToPointer();
		Module1.freeAssemblyBrowseInfo(member);
		// The free functions accept null inputs.
		Assert.True(Module1.freeGCHandle(null) == null);
		Module1.freeAssemblyTypeInfo(null);
		// Freeing libA's list also frees the LibB and LibI records that were merged onto it.
		Assert.True(Module1.freeAssemblyInfoList(libA) == null);
	}

	[Fact]
	public void NamesAreFoundByTypeAssemblyAndMember()
	{
		vee.tagASSEMBLYINFO* libA = Basic(LibA);
		// Loading registers LibA so the name lookups below can find its types.
		Module1.loadAssemblyInfos(libA);
		string display = new string(libA->pszDisplayName);
		// A qualified name is the type name, a comma and a space, then the assembly's display
		// name; a type the assembly lacks gives null.
		Assert.Equal("Fixture.Devices.Meter, " + display, new string(Module1.GetAssemblyQualifiedTypeName("Fixture.Devices.Meter", display)));
		Assert.True(Module1.GetAssemblyQualifiedTypeName("Fixture.Nothing", display) == null);
		// vee2NetGetAssemblyQualifiedName finds the owning assembly among the loaded ones.
		Assert.Equal("Fixture.Mode, " + display, Module1.vee2NetGetAssemblyQualifiedName("Fixture.Mode"));
		// Member lookups take ANSI assembly, type and member names; Range resolves to its field
		// type name when both flags are false, and to null when the first flag is true.
		Gui.Ansi("LibA", a => Gui.Ansi("Fixture.Devices.Meter", t => Gui.Ansi("Range", m =>
			Assert.Equal("System.Int32", new string(Module1.getAssemblyTypeMember((sbyte*)a, (sbyte*)t, (sbyte*)m, false, false))))));
		Gui.Ansi("LibA", a => Gui.Ansi("Fixture.Devices.Meter", t => Gui.Ansi("Range", m =>
			Assert.True(Module1.getAssemblyTypeMember((sbyte*)a, (sbyte*)t, (sbyte*)m, true, false) == null))));
		// After the Vee2Net object is released, the wrapper creates a new one on the next request.
		Vee2Net before = Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject();
		Module1.Vee2NetWrapperReleaseVee2NetObject();
		Assert.NotSame(before, Vee2NetWrapper.g_vee2NetWrapper.GetVee2NetObject());
		Module1.freeAssemblyInfo(libA);
	}

	[Fact]
	public void TheEnvironmentIsAskedAboutIviSessionsToolsAndTheNetwork()
	{
		// A session prefix is a name, a space-dash-space separator and a description; the part
		// before the separator is the session name.
		Gui.Ansi("Dmm1 - Session Name", p => Assert.True(Module1.IsPrefixIviSession((sbyte*)p)));
		Gui.Ansi("Dmm1", p => Assert.False(Module1.IsPrefixIviSession((sbyte*)p)));
		Gui.Ansi("Dmm1 - Session Name", p => Assert.Equal("Dmm1", new string(Module1.GetIviSessionNameFromPrefix((sbyte*)p))));
		// SampleDmm resolves while no master store is registered; once MasterStore points at a
		// store file, addresses come from its Session entries and SampleDmm no longer resolves.
		Gui.Ansi("SampleDmm - Session Name", p => Assert.Equal("GPIB0::22::INSTR", new string(Module1.GetAddressFromIviConfigStore((sbyte*)p))));
		string store = Path.Combine(Fixture.Dir, "store.xml");
		File.WriteAllText(store, "<IviConfigurationStore><Session name=\"Scope2\" ioResourceDescriptor=\"TCPIP0::1.2.3.4::INSTR\"/></IviConfigurationStore>");
		Registry.LocalMachine.CreateSubKey(@"SOFTWARE\IVI\ConfigurationServer").SetValue("MasterStore", store);
		Gui.Ansi("Scope2", p => Assert.Equal("TCPIP0::1.2.3.4::INSTR", new string(Module1.GetAddressFromIviConfigStore((sbyte*)p))));
		Gui.Ansi("SampleDmm", p => Assert.True(Module1.GetAddressFromIviConfigStore((sbyte*)p) == null));
		Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\IVI", false);

		// With no toolkit key the launch fails, and the failure is reported on stderr.
		Registry.LocalMachine.DeleteSubKeyTree(@"Software\Agilent", false);
		Assert.Contains("Failed to launch", Gui.Stderr(Module1.OpenToolkitInstrumentExplorer));
		string installDir = Path.Combine(Fixture.Dir, "toolkit");
		string marker = Path.Combine(Fixture.Dir, "explorer-ran");
		Directory.CreateDirectory(Path.Combine(installDir, "bin"));
		// This InstrumentExplorer.exe under bin writes a marker file when it runs, so the launch
		// can be observed.
		Fixture.Compile(Path.Combine("toolkit", "bin", "InstrumentExplorer.exe"),
			"class P { static void Main() { System.IO.File.WriteAllText(@\"" + marker + "\", \"ran\"); } }");
		Registry.LocalMachine.CreateSubKey(@"Software\Agilent\TMToolkit\2.1").SetValue("InstallDir", installDir);
		Assert.Equal("", Gui.Stderr(Module1.OpenToolkitInstrumentExplorer));
		// The launch does not wait for the program, so the marker is polled up to 100 times at 100
		// ms, ten seconds in all.
		for (int i = 0; i < 100 && !File.Exists(marker); i++)
			Thread.Sleep(100);
		Assert.True(File.Exists(marker));
		Registry.LocalMachine.DeleteSubKeyTree(@"Software\Agilent", false);

		// The page is asked for; opening it afterwards is up to the runtime's URL handler.
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:18765/");
		listener.Start();
		string requested = null;
		// Only one request is accepted; the callback records its path and answers it.
		listener.BeginGetContext(r => { HttpListenerContext c = listener.EndGetContext(r); requested = c.Request.Url.AbsolutePath; c.Response.Close(); }, null);
		Gui.Ansi("http://127.0.0.1:18765/page", u => Module1.TestAndOpenURL((sbyte*)u));
		listener.Stop();
		Assert.Equal("/page", requested);
		// Nothing listens on this port, so the test request fails and the call returns false.
		Gui.Ansi("http://127.0.0.1:18766/", u => Assert.False(Module1.TestAndOpenURL((sbyte*)u)));
		// Checked only for returning without an exception.
		Module1.IsConnectedOnline();

		Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\VisualStudio\SxS", false);
		// The SDK counts as installed once a FRAMEWORKSDK value exists under SxS; the key is
		// deleted before and after, so the machine is left as it was found.
		Assert.False(Module1.IsFrameworkSDKInstalled());
		Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\VisualStudio\SxS\FRAMEWORKSDK").SetValue("8.0", "/sdk");
		Assert.True(Module1.IsFrameworkSDKInstalled());
		Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\VisualStudio\SxS", false);
	}
}
