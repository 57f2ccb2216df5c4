/*
 * Compiles a small fixture assembly with XML documentation, loads it through the native
 * assembly-info routines and checks how its members are labelled, described and typed, then drives
 * the type and member picker dialogs on the GUI thread. Record builds the native info from the
 * compiled file, and Members maps the linked browse list of one type by member name. Each test
 * frees its record with freeAssemblyInfo when done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using vee = Veemix85.VeeDefs.vee;

public unsafe class MemberTests
{
	/// <summary>
	/// Static fields are set in textual order, so Xml must stay above LibM: Compile passes it as
	/// the /doc target and would otherwise see null.
	/// </summary>
	static readonly string Xml = Path.Combine(Fixture.Dir, "LibM.xml");
	static readonly string LibM = Compile();

	static string Compile()
	{
		Directory.CreateDirectory(Fixture.Dir);
		System.CodeDom.Compiler.CompilerParameters parameters = new System.CodeDom.Compiler.CompilerParameters();
		parameters.OutputAssembly = Path.Combine(Fixture.Dir, "LibM.dll");
		parameters.CompilerOptions = "/doc:" + Xml;
		// The fixture covers a constructor, a method whose doc comment uses paramref, see cref and
		// see langword, an object pass-through, read-only, write-only and static properties, an
		// event, a field and an enum.
		System.CodeDom.Compiler.CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(parameters,
			"namespace Fixture.Members { public class Counter { /// <summary>Makes a counter.</summary>\n public Counter(int start) { }"
			+ " /// <summary>Adds <paramref name=\"b\"/> to\n /// the <see cref=\"Value\"/> count, or <see langword=\"null\"/>.</summary>\n public int Add(int a, int b) { return a + b; }"
			+ " public object Pass(object value) { return value; } public string Name { get { return null; } }"
			+ " public int Sink { set { } } public static double Scale { get; set; } public event System.EventHandler Changed; public int Value; }"
			+ " public enum Speed { Slow, Fast } }");
		Assert.False(results.Errors.HasErrors);
		return parameters.OutputAssembly;
	}

	static vee.tagASSEMBLYINFO* Record()
	{
		vee.tagASSEMBLYINFO* record = Module1.getBasicAssemblyInfoFromFile(LibM);
		// The advanced pass must succeed before pTypes, pEnums and BITable are read.
		Assert.True(Module1.getAdvancedAssemblyInfo(record, true));
		return record;
	}

	static Dictionary<string, IntPtr> Members(vee.tagASSEMTYPEINFO* type)
	{
		Dictionary<string, IntPtr> members = new Dictionary<string, IntPtr>();
		// Walks the pNext chain from BITable; if two members share a name, the later one replaces
		// the earlier in the map.
		for (vee.tagASSEMBROWSEINFO* member = type->BITable; member != null; member = member->pNext)
			members[new string(member->pszMemberName)] = (IntPtr)member;
		return members;
	}

	static string Label(vee.tagASSEMTYPEINFO* type, string name)
	{
		// Throws KeyNotFoundException when the type has no member of that name.
		return new string(Module1.decoratedStringForAssemblyMember(type, (vee.tagASSEMBROWSEINFO*)Members(type)[name]));
	}

	[Fact]
	public void MembersAreLabelledByTheirKind()
	{
		vee.tagASSEMBLYINFO* record = Record();
		Dictionary<string, IntPtr> counter = Members(record->pTypes);
		Assert.Equal("METHOD Add(Int32 a, Int32 b)", Label(record->pTypes, "Add"));
		Assert.Equal("CONSTRUCTOR Counter(Int32 start)", Label(record->pTypes, ".ctor"));
		Assert.Equal("PROPERTY Name\nread-only", Label(record->pTypes, "Name"));
		Assert.Equal("PROPERTY Sink\nwrite-only", Label(record->pTypes, "Sink"));
		Assert.Equal("STATIC PROPERTY Scale", Label(record->pTypes, "Scale"));
		Assert.Equal("EVENT Changed", Label(record->pTypes, "Changed"));
		// A field gets no kind prefix, only its name.
		Assert.Equal("Value", Label(record->pTypes, "Value"));
		// pEnums holds the enum's values as members, so Slow is looked up there rather than in
		// pTypes.
		Assert.Equal("ENUM Slow", Label(record->pEnums, "Slow"));
		Assert.True(Module1.decoratedStringForAssemblyMember(null, null) == null);

		// Pass, which takes and returns object, gets the VARIANT prefix; Add and Name get the
		// label back unchanged.
		Func<string, string> variant = name => new string(Module1.addVariantSupportFunctionsForDotNet(
			Module1.MarshalAndCopyStringToAnsi("label"), record->pTypes, (vee.tagASSEMBROWSEINFO*)counter[name]));
		Assert.Equal("VARIANT label", variant("Pass"));
		Assert.Equal("label", variant("Add"));
		Assert.Equal("label", variant("Name"));
		Module1.freeAssemblyInfo(record);
	}

	[Fact]
	public void MembersAreDescribedAndTyped()
	{
		vee.tagASSEMBLYINFO* record = Record();
		vee.tagASSEMBROWSEINFO* add = (vee.tagASSEMBROWSEINFO*)Members(record->pTypes)["Add"];
		vee.tagASSEMBROWSEINFO* changed = (vee.tagASSEMBROWSEINFO*)Members(record->pTypes)["Changed"];
		// The summary is flattened: the paramref and see elements are replaced by their names, and
		// the line break becomes one space.
		Assert.Equal("Adds b to the Value count, or null.", new string(Module1.descriptionForAssemblyMember(record, record->pTypes, add)));
		// Changed has no documentation comment, so it has no description.
		Assert.True(Module1.descriptionForAssemblyMember(record, record->pTypes, changed) == null);
		Assert.Equal("Add", new string(Module1.getAssemblyMemberByMI(add->pMemberInfo, tagBROWSEKIND.BK_NAME)));
		Assert.Equal("Add(Int32 a, Int32 b)", new string(Module1.getAssemblyMemberByMI(add->pMemberInfo, tagBROWSEKIND.BK_SIGNATURE)));
		Assert.True(Module1.getAssemblyMemberByMI(null, tagBROWSEKIND.BK_NAME) == null);
		Assert.Equal("Fixture.Members.Counter", new string(Module1.getDeclaringTypeByMI(add->pMemberInfo)));
		Assert.Equal("System.Int32", new string(Module1.getAssemblyMemberType(add)));
		// For an event the handler type is reported; for a method, its return type.
		Assert.Equal("System.EventHandler", new string(Module1.getAssemblyMemberType(changed)));
		string moved = Xml + ".moved";
		// With the XML file moved away the description is null, so it is read from the file on
		// each call and not kept from the earlier one; moving the file back leaves it in place for
		// the other tests.
		File.Move(Xml, moved);
		Assert.True(Module1.descriptionForAssemblyMember(record, record->pTypes, add) == null);
		File.Move(moved, Xml);
		Module1.freeAssemblyInfo(record);
	}

	[Fact]
	public void TypesAndMembersArePicked()
	{
		Gui.Run(Pick);
	}

	static sbyte* Ansi(string text)
	{
		return (sbyte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(text);
	}

	static void Pick()
	{
		{
			vee.tagASSEMBLYINFO* record = Record();
			sbyte* aqn = null, file = null;
			// Each InDialog action acts on the next dialog the following call opens, and its flag
			// matches what that call is expected to return.
			Gui.InDialog(d => { TreeView types = ((SelectTypeDialog)d).Types; types.SelectedNode = types.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Counter"); }, true);
			// The dialog opens with Speed as the start type, but the action selects Counter two
			// levels down the tree, so the returned name and file are Counter's.
			Assert.True(Module1.ShowDotNetSelectTypeDlg(record, Ansi("Fixture.Members.Speed"), &aqn, &file));
			Assert.StartsWith("Fixture.Members.Counter, LibM", new string(aqn));
			Assert.Equal(LibM, new string(file));

			void* handle = null;
			sbyte* member = null, prefix = null;
			bool isSet = false, isStatic = false;
			Gui.InDialog(d =>
			{
				SelectMemberDialog dialog = (SelectMemberDialog)d;
				dialog.Members.SelectedIndex = dialog.Members.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Scale");
				dialog.IsSet.Checked = true;
				dialog.Prefix.Text = "Dmm1 - Session Name";
			}, true);
			// handle receives the chosen member, which getDeclaringTypeByMI can then read; Scale
			// is static, and the checked IsSet box comes back through isSet.
			Assert.True(Module1.ShowDotNetSelectMemberDlg(&handle, aqn, file, false, &member, &prefix, &isSet, &isStatic));
			Assert.Equal("Scale", new string(member));
			Assert.True(Module1.IsPrefixIviSession(prefix));
			Assert.True(isSet && isStatic);
			Assert.Equal("Fixture.Members.Counter", new string(Module1.getDeclaringTypeByMI(handle)));
			// Opened again with the same handle, the dialog starts with Scale already selected;
			// cancelled, the call returns false.
			Gui.InDialog(d => Assert.Equal("Scale", ((SelectMemberDialog)d).Members.SelectedItem.ToString()), false);
			Assert.False(Module1.ShowDotNetSelectMemberDlg(&handle, aqn, file, true, &member, &prefix, &isSet, &isStatic));

			bool picked = true;
			// The addresses are taken here, outside the lambda, because locals a lambda captures
			// move into a closure object whose fields cannot have their address taken.
			void** pHandle = &handle;
			sbyte** pMember = &member, pPrefix = &prefix;
			bool* pIsSet = &isSet, pIsStatic = &isStatic;
			sbyte* missing = Ansi("Nowhere.Gone, Missing, Version=1.0.0.0");
			// The assembly cannot be loaded, so the call writes the exception and the failing name
			// to standard error and returns false instead of throwing.
			string stderr = Gui.Stderr(() => picked = Module1.ShowDotNetSelectMemberDlg(pHandle, missing, null, false, pMember, pPrefix, pIsSet, pIsStatic));
			Assert.False(picked);
			Assert.Contains("System.IO.FileNotFoundException", stderr);
			Assert.Contains("Failed to select a member from: Nowhere.Gone, Missing", stderr);
			Gui.InDialog(d => { }, false);
			// The cancelled type dialog also writes null into aqn, which until now still held
			// Counter's name.
			Assert.False(Module1.ShowDotNetSelectTypeDlg(record, Ansi(""), &aqn, &file));
			Assert.True(aqn == null);
			Module1.freeAssemblyInfo(record);
		}
	}
}
