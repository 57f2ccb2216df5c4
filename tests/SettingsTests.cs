/*
 * Checks the user-settings and colour-coding entry points of Module1, passing names and values as
 * byte-string pointers made by Gui.Ansi inside Gui.Run. Each test first points XDG_CONFIG_HOME at
 * a fresh temporary folder, so no settings exist yet and a first launch can be detected. The
 * persistence test starts the application twice in one folder: the first run writes values and the
 * second reads them back and checks the folder and file made. The colour-coding test builds a node
 * tree, changes one node through its dialog, then exports, resets, edits and imports it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.Vee.Ide;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Xunit;

public unsafe class SettingsTests
{
	/// <summary>
	/// A GUID in the name keeps each test's folder distinct, and the folder is not created here, so
	/// the application finds no settings in it.
	/// </summary>
	static string NewUserFolder()
	{
		string home = Path.Combine(Path.GetTempPath(), "vee-settings-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
		return home;
	}

	static string ReadString(string name, int bufferLength, out int length)
	{
		// At least one byte is reserved so the pointer is real storage even for a length of zero.
		// A zero length passes null instead of the buffer, and the call's return value, the stored
		// length, goes back through length.
		sbyte* buffer = stackalloc sbyte[Math.Max(1, bufferLength)];
		int found = 0;
		Gui.Ansi(name, p => found = Module1.SUserSettings_ReadString((sbyte*)p, bufferLength == 0 ? null : buffer, bufferLength));
		length = found;
		return bufferLength == 0 ? null : new string(buffer);
	}

	[Fact]
	public void SettingsAreKeptFromOneStartToTheNext()
	{
		// The suffix puts non-ASCII characters into the path. The variable must be set again
		// because NewUserFolder stored the path without the suffix.
		string home = NewUserFolder() + "-Grüße";
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
		Gui.Run(() =>
		{
			Gui.Start();
			Assert.True(Module1.SUserSettings_IsFirstTimeLaunching());
			// True is written as -1 and is read back below as 1.
			Gui.Ansi("Flag", p => Module1.SUserSettings_WriteBool((sbyte*)p, -1));
			Gui.Ansi("Count", p => Module1.SUserSettings_WriteInt((sbyte*)p, 42));
			Gui.Ansi("Name", p => Gui.Ansi("Scope 1", v => Module1.SUserSettings_WriteString((sbyte*)p, (sbyte*)v)));
			Gui.Ansi("Word", p => Gui.Ansi("Grüße", v => Module1.SUserSettings_WriteString((sbyte*)p, (sbyte*)v)));
		});
		Gui.Run(() =>
		{
			Gui.Start();
			Assert.False(Module1.SUserSettings_IsFirstTimeLaunching());
			Gui.Ansi("Flag", p => Assert.Equal(1, Module1.SUserSettings_ReadBool((sbyte*)p)));
			Gui.Ansi("Flag", p => Assert.Equal(1, Module1.SUserSettings_SettingExists((sbyte*)p)));
			Gui.Ansi("Count", p => Assert.Equal(42, Module1.SUserSettings_ReadInt((sbyte*)p)));
			// 'Scope 1' has seven characters. A null buffer gives null text with length 7, a
			// buffer of 8 fits the seven characters and the terminator, and a buffer of 5 keeps
			// 'Scop' while still reporting 7.
			int length;
			Assert.Null(ReadString("Name", 0, out length));
			Assert.Equal(7, length);
			Assert.Equal("Scope 1", ReadString("Name", 8, out length));
			Assert.Equal("Scop", ReadString("Name", 5, out length));
			Assert.Equal(7, length);
			// 'Grüße' is five characters but seven bytes in UTF-8, because ü and ß take two bytes
			// each, so the reported length counts bytes.
			ReadString("Word", 0, out length);
			Assert.Equal(7, length);
			Assert.Equal("Grüße", ReadString("Word", length + 1, out length));

			// A name that was never written reads as 0 for each kind, and as an empty string of
			// length 0.
			Gui.Ansi("Missing", p => Assert.Equal(0, Module1.SUserSettings_SettingExists((sbyte*)p)));
			Gui.Ansi("Missing", p => Assert.Equal(0, Module1.SUserSettings_ReadBool((sbyte*)p)));
			Gui.Ansi("Missing", p => Assert.Equal(0, Module1.SUserSettings_ReadInt((sbyte*)p)));
			Assert.Equal("", ReadString("Missing", 8, out length));
			Assert.Equal(0, length);

			// The folder path holds 'Grüße' from the test's home, whose UTF-8 bytes outnumber its
			// characters by two.
			string folder = Path.Combine(home, "AgilentVee");
			Assert.Equal(folder.Length + 2, Module1.SUserSettings_VeeUserFolderPath(null, 0));
			sbyte* path = stackalloc sbyte[256];
			Module1.SUserSettings_VeeUserFolderPath(path, 256);
			Assert.Equal(folder, new string(path));
			Assert.True(File.Exists(Path.Combine(folder, "Settings.xml")));
			Module1.SUserSettings_GetCurrentHomeDir(path, 256);
			// The home directory reported is the folder of the assembly holding AppController, not
			// the user folder.
			Assert.Equal(Path.GetDirectoryName(typeof(AppController).Assembly.Location), new string(path));
		});
	}

	[Fact]
	public void ColourCodingIsChangedResetExportedAndImported()
	{
		NewUserFolder();
		Gui.Run(() =>
		{
			Gui.Start();
			ColorCodingSettings colorCoding = (ColorCodingSettings)ServiceManager.Instance.GetService(typeof(SColorCodingSettings));
			Assert.False(Module1.SColorCodingSettings_IsCCTreeViewInitialized());
			// Devices is added with an empty parent name. Formula (index 4, red) and Counter
			// (index 9, blue) go under it.
			Gui.Ansi("Devices", n => Gui.Ansi("", p => Gui.Ansi("Black", c => Module1.SColorCodingSettings_AddNode((sbyte*)n, (sbyte*)p, (sbyte*)c, 0, 0, 0, 0))));
			Gui.Ansi("Formula", n => Gui.Ansi("Devices", p => Gui.Ansi("Red", c => Module1.SColorCodingSettings_AddNode((sbyte*)n, (sbyte*)p, (sbyte*)c, 4, 255, 0, 0))));
			Gui.Ansi("Counter", n => Gui.Ansi("Devices", p => Gui.Ansi("Blue", c => Module1.SColorCodingSettings_AddNode((sbyte*)n, (sbyte*)p, (sbyte*)c, 9, 0, 0, 255))));
			Module1.SColorCodingSettings_SetInitialized(true);
			Assert.True(Module1.SColorCodingSettings_IsCCTreeViewInitialized());

			// The queued action finds the open ColorCodingDialog, selects Devices' second child,
			// Counter, and accepts Red (4). Change then reports one change: Counter to index 4.
			Gui.Later(() =>
			{
				ColorCodingDialog dialog = Application.OpenForms.OfType<ColorCodingDialog>().Single();
				dialog.Tree.SelectedNode = dialog.Tree.Nodes[0].Nodes[1];
				dialog.Colors.SelectedItem = "Red (4)";
				dialog.AcceptButton.PerformClick();
			});
			Assert.True(Module1.SColorCodingSettings_Change());
			Assert.Equal(1, Module1.SColorCodingSettings_GetChangedCount());
			Assert.Equal(4, Module1.GetChangedDeviceColorIndexAt(0));
			Assert.Equal("Counter", new string(Module1.GetChangedDeviceNameAt(0)));

			Gui.InDialog(d => { }, true);
			// Export saves Counter at 4, and Reset brings it back to its added 9. After Counter
			// turns green and Formula goes to index 5, Import restores the exported 4 for both.
			Module1.SColorCodingSettings_Export();
			Module1.SColorCodingSettings_Reset();
			Assert.Equal(9, colorCoding.Nodes[2].ColorIndex);
			Gui.Ansi("Counter", n => Gui.Ansi("Green", c => Module1.SColorCodingSettings_SetDeviceColor((sbyte*)n, (sbyte*)c, 2, 0, 255, 0)));
			Gui.Ansi("Formula", n => Module1.SColorCodingSettings_SetSelectedColor((sbyte*)n, 5, 1, 2, 3));
			Assert.Equal("Green", colorCoding.Nodes[2].ColorName);
			Gui.InDialog(d => { }, true);
			Module1.SColorCodingSettings_Import();
			Assert.Equal(4, colorCoding.Nodes[2].ColorIndex);
			Assert.Equal(4, colorCoding.Nodes[1].ColorIndex);

			Gui.Ansi("Coding", n => Gui.Ansi("On", v => Module1.SColorCodingSettings_WriteColorCoding((sbyte*)n, (sbyte*)v)));
			Gui.Ansi("Coding", n => Assert.Equal(1, Module1.SUserSettings_SettingExists((sbyte*)n)));
			Module1.SColorCodingSettings_Clear();
			Assert.Empty(colorCoding.Nodes);
		});
	}
}
