/*
 * Drives the combo box, list view, text box and formula box through their Module1 entry points,
 * always inside Gui.Run so each call runs on the one STA GUI thread. Each test creates its control
 * under the shown main form's client view and turns the returned GC handle back into the managed
 * control with Gui.Target. It then checks the control's properties after each entry-point call.
 * Native strings go through Gui.Ansi, which frees them once the call returns. Drawing is checked
 * by rendering into bitmaps and reading single pixels.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Agilent.Vee.Ide;
using Agilent.Vee.UIControls;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Win32Interop;
using Xunit;

public unsafe class ControlTests
{
	/// <summary>
	/// Gui.Start creates and shows a new controller on every call, so each control gets a fresh
	/// main form as its parent.
	/// </summary>
	static void* Parent()
	{
		return Gui.Start().MainForm.ClientView.Handle.ToPointer();
	}

	/// <summary>
	/// The font is italic so that a later Italic check shows the handle really reached the control;
	/// a plain font would match the default and prove nothing.
	/// </summary>
	static void* HFont(float size)
	{
		return new Font(FontFamily.GenericSansSerif, size, FontStyle.Italic).ToHfont().ToPointer();
	}

	[Fact]
	public void TheComboBoxIsPlacedFilledAndStyled()
	{
		Gui.Run(() =>
		{
			void* parent = Parent();
			void* window = null;
			// The window out-parameter receives the native window handle, which is compared with
			// DotNetComboBoxGetHandle below; the returned pointer is a GC handle to the managed
			// control.
			void* box = Module1.DotNetComboBoxCreate(&window, parent, (void*)5, 10, 20, 120, 25);
			DotNetComboBox combo = Gui.Target<DotNetComboBox>(box);
			Assert.Same(Control.FromHandle((IntPtr)parent), combo.Parent);
			Assert.True(Module1.DotNetComboBoxGetHandle(box) == window);
			Module1.DotNetComboBoxSetBounds(box, 1, 2, 130, 26);
			Assert.Equal(new Point(1, 2), combo.Location);
			Assert.Equal(130, combo.Width);
			Gui.Ansi("GPIB", v => Module1.DotNetComboBoxAddValue(box, (sbyte*)v));
			Gui.Ansi("LAN", v => Module1.DotNetComboBoxAddValue(box, (sbyte*)v));
			// Setting the current value to a string already added selects that item, as the
			// SelectedItem check shows.
			Gui.Ansi("LAN", v => Module1.DotNetComboBoxSetCurrentValue(box, (sbyte*)v));
			Assert.Equal("LAN", combo.SelectedItem);
			Module1.DotNetComboBoxSetFont(box, HFont(14));
			Assert.True(combo.Font.Italic);
			// Read-only is carried out by disabling the control, not by a separate read-only
			// state.
			Module1.DotNetComboBoxSetReadonly(box, true);
			Assert.False(combo.Enabled);
			Module1.SetDotNetComboBoxBackgroundColor(box, 1, 2, 3);
			Assert.Equal(Color.FromArgb(1, 2, 3), combo.BackColor);
			// The control is drawn into a 150 by 40 white bitmap, clipped to a 130 by 26
			// rectangle. At x = 90 the pixel lies inside the rectangle and shows the background
			// colour set above. At x = 140 it lies outside and must stay white.
			using (Bitmap bitmap = Rendered(150, 40, new RECT { right = 130, bottom = 26 }, (dc, rect) => Module1.RenderDotNetComboBoxToDC(box, dc, rect)))
			{
				Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), bitmap.GetPixel(90, 13).ToArgb());
				Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(140, 13).ToArgb());
			}
			// Null arguments raise ArgumentNullException instead of failing inside native code;
			// the same holds for SetBounds at the end.
			Assert.Throws<ArgumentNullException>(() => Module1.RenderDotNetComboBoxToDC(null, null, null));
			Module1.DotNetComboBoxClearAllValues(box);
			Assert.Empty(combo.Items);
			Assert.Throws<ArgumentNullException>(() => Module1.DotNetComboBoxSetBounds(null, 0, 0, 1, 1));
		});
	}

	[Fact]
	public void TheListViewKeepsItsLinesHighlightAndColours()
	{
		Gui.Run(() =>
		{
			void* window = null;
			void* list = Module1.GetDotNetListView(&window, Parent(), (void*)6, 0, 0, 200, 120, false);
			DotNetListView view = Gui.Target<DotNetListView>(list);
			Assert.True(Module1.GetDotNetWindowHandle(list) == window);
			// Each line is inserted at the current size, so items are appended in order: "READ X"
			// at 0, "WRITE Y" at 1 and an empty string at 2.
			foreach (string line in new[] { "READ X", "WRITE Y", "" })
				Gui.Ansi(line, l => Module1.InsertItemAtIndex(list, Module1.GetDotNetListViewSize(list), (sbyte*)l));
			Gui.Ansi("WRITE Z", l => Module1.UpdateItemContent(list, 1, (sbyte*)l));
			Assert.Equal("WRITE Z", new string(Module1.GetItemTextAt(list, 1)));
			Module1.MoveToTopLine(list);
			Module1.MoveToNextLine(list);
			Module1.MoveToNextLine(list);
			// With items at indices 0 to 2, three steps from the top cannot go past the last line,
			// which is why the highlight reads 2.
			Module1.MoveToNextLine(list);
			Assert.Equal(2, Module1.GetLastHighlightLine(list));
			Module1.MoveToPreLine(list);
			Module1.HighlightItemAtLine(list, 0);
			Module1.MoveToPreLine(list);
			Assert.Equal(0, Module1.GetLastHighlightLine(list));

			// The highlight moves above do not select anything, so no selected line is reported
			// yet.
			Assert.Equal(-1, Module1.GetFirstHighlightedLineIndex(list));
			view.SetSelected(1, true);
			Assert.True(Module1.IsSingleTransSelected(list));
			view.SetSelected(0, true);
			Assert.True(Module1.IsMultiSelected(list));
			Assert.Equal(2, Module1.GetDotNetListViewSelectedSize(list));
			// Slot 0 is set to 9 as a sentinel. With a count of 2 the buffer comes back unchanged.
			// With a count of 3 it receives the two selected indices followed by -1.
			int* indices = stackalloc int[3];
			indices[0] = 9;
			Module1.GetCurrentSelectedIndices(list, indices, 2);
			Assert.Equal(9, indices[0]);
			Module1.GetCurrentSelectedIndices(list, indices, 3);
			Assert.Equal(new[] { 0, 1, -1 }, new[] { indices[0], indices[1], indices[2] });
			view.ClearSelected();
			view.SetSelected(2, true);
			// Only the empty item at index 2 is selected, and that does not count as a single
			// selection.
			Assert.False(Module1.IsSingleTransSelected(list));

			Module1.SetDotNetListViewColors(list, 0, 15, 9, 11, 8, 7);
			Assert.Equal(Color.Black, view.BackColor);
			Module1.SetDotNetListViewReadonly(list, true);
			// Read-only overrides the background set by SetDotNetListViewColors with gray.
			Assert.Equal(Color.Gray, view.BackColor);
			Module1.SetDotNetListViewDrawMode(list, 2);
			Assert.Equal(DrawMode.Normal, view.DrawMode);
			Module1.SetDotNetListViewFont(list, HFont(10));
			Assert.True(view.Font.Italic);
			Module1.SetDotNetListViewBounds(list, 0, 0, 150, 100);
			Module1.RefreshDotNetListView(list);
			Module1.SetFocusToDotNetListView(list);
			// The print call returns a GDI bitmap handle whose size follows the bounds set just
			// before (150 by 100).
			using (Bitmap bitmap = Image.FromHbitmap((IntPtr)Module1.DotNetListViewPrintToBitmap(list)))
			{
				Assert.Equal(new Size(150, 100), bitmap.Size);
				// Row 2 * ItemHeight + 1 falls inside item 2, the only selected item, which is
				// painted in the system highlight colour.
				Assert.Equal(SystemColors.Highlight.ToArgb(), bitmap.GetPixel(140, 2 * view.ItemHeight + 1).ToArgb());
			}
			Module1.DeleteItemAtIndex(list, 0);
			Assert.Equal(2, Module1.GetDotNetListViewSize(list));
			// Unlike the combo box entry points, a null handle here gives null back rather than
			// throwing.
			Assert.True(Module1.DotNetListViewPrintToBitmap(null) == null);
			Module1.ReleaseDotNetObject(list);
		});
	}

	[Fact]
	public void TheTextBoxTakesRtfPlainTextFilesAndFonts()
	{
		Gui.Run(() =>
		{
			void* window = null;
			// The value 7 passed here is the key the text model is later read under with
			// TextModel((IntPtr)7).
			void* box = Module1.GetDotNetTextBox(&window, Parent(), (void*)7, 0, 0, 200, 100, false, false, false, false);
			DotNetTextBox text = Gui.Target<DotNetTextBox>(box);
			// Text that starts as RTF is parsed, so only its plain text shows and the box is not
			// in the old style.
			Gui.Ansi(@"{\rtf1\ansi Hello \b bold\b0}", t => Module1.SetDotNetWindowText(box, (sbyte*)t));
			Assert.False(text.IsOldStyle);
			Assert.Equal("Hello bold", text.Text.TrimEnd());
			Gui.Ansi("plain words", t => Module1.SetDotNetWindowText(box, (sbyte*)t));
			Assert.True(text.IsOldStyle);
			// Applying a font switches the box out of the old style, although the text was set as
			// plain words.
			Module1.SetDotNetWindowFont(box, HFont(12));
			Assert.False(text.IsOldStyle);
			Assert.Contains("plain words", VeerunNativeMethods.TextModel((IntPtr)7));

			string file = Path.GetTempFileName();
			File.WriteAllText(file, " from a file");
			// Moving the caret to the end makes the file's contents append after "plain words"
			// rather than replace them.
			text.Select(text.TextLength, 0);
			Gui.Ansi(file, f => Module1.InsertDotNetTextBoxWithFile(box, (sbyte*)f));
			Assert.Contains("plain words from a file", text.Text);
			// Update pushes the box's current text into the model, so the inserted file text
			// appears there.
			Module1.DotNetTextBoxUpdateVEEModel(box);
			Assert.Contains("from a file", VeerunNativeMethods.TextModel((IntPtr)7));
			Gui.Ansi("\nC:\\x", t => Module1.InsertDotNetTextBox(box, (sbyte*)t));
			Assert.Contains("\nC:\\x", text.Text);
			// Inserted RTF contributes only its text, so "bold" follows "\nC:\x" directly and "!"
			// follows it.
			Gui.Ansi(@"{\rtf1\ansi \b bold\b0}", t => Module1.InsertDotNetTextBox(box, (sbyte*)t));
			Gui.Ansi("!", t => Module1.InsertDotNetTextBox(box, (sbyte*)t));
			Assert.Contains("\nC:\\xbold!", text.Text);

			// The next call opens a modal form. This timer presses that form's accept button once
			// its message loop starts; queued after the call, it would never run.
			Gui.Later(() => ((IButtonControl)Application.OpenForms.Cast<Form>().Last().AcceptButton).PerformClick());
			Module1.SetDotNetTextBoxFontAndColor(box);
			Assert.False(text.HideSelection);
			// The last colour triple becomes the text colour, and the bold run inserted earlier
			// keeps its bold font, as the checks that follow show.
			Module1.SetDotNetTextBoxReadonly(box, true, 9, 9, 9, 200, 0, 0);
			Assert.True(text.ReadOnly);
			Assert.Equal(Color.FromArgb(200, 0, 0), text.ForeColor);
			text.Select(text.Text.IndexOf("bold"), 4);
			Assert.True(text.SelectionFont.Bold);
			Module1.SetDotNetTextBoxBackgroundColor(box, 250, 250, 250);
			Assert.Equal(Color.FromArgb(250, 250, 250), text.BackColor);
			Module1.ShowDotNetTextBoxHScrollBar(box, true);
			Assert.Equal(RichTextBoxScrollBars.Both, text.ScrollBars);
			Module1.SetDotNetTextBoxBounds(box, 0, 0, 220, 110);

			// The bottom-right pixel (219, 109) of the 220 by 110 rendering carries the new
			// background colour.
			using (Bitmap bitmap = Rendered(220, 110, new RECT { right = 220, bottom = 110 }, (dc, rect) => Module1.RenderDotNetTextBoxToDC(box, dc, rect)))
				Assert.Equal(Color.FromArgb(250, 250, 250).ToArgb(), bitmap.GetPixel(219, 109).ToArgb());

			// Plain text is turned into RTF whose colour table holds the blue passed to
			// ConvertTextToRTF. Loading it back gives the same text with its newline and backslash
			// intact.
			string converted = ToRtf("line one\nC:\\temp");
			Assert.StartsWith(@"{\rtf", converted);
			Assert.Contains(@"\red0\green0\blue255", converted);
			text.Rtf = converted;
			Assert.Equal("line one\nC:\\temp", text.Text.TrimEnd());
			// Input that is already RTF is not embedded verbatim, but its text survives.
			converted = ToRtf(@"{\rtf1\ansi rich}");
			Assert.DoesNotContain(@"{\rtf1\ansi rich}", converted);
			Assert.Contains("rich", converted);
		});
	}

	/// <summary>
	/// Receives a device context and a rectangle as raw pointers, matching the native render entry
	/// points.
	/// </summary>
	delegate void Render(void* dc, RECT* rect);

	/// <summary>A white bitmap of that size, drawn into through its device context within the rectangle.</summary>
	static Bitmap Rendered(int width, int height, RECT rect, Render render)
	{
		Bitmap bitmap = new Bitmap(width, height);
		using (Graphics graphics = Graphics.FromImage(bitmap))
		{
			graphics.Clear(Color.White);
			// While the HDC is held the Graphics object cannot draw, so it is released before the
			// Graphics is disposed and the bitmap returned.
			IntPtr hdc = graphics.GetHdc();
			render(hdc.ToPointer(), &rect);
			graphics.ReleaseHdc(hdc);
		}
		return bitmap;
	}

	static string ToRtf(string text)
	{
		sbyte* rtf = null;
		IntPtr native = Marshal.StringToHGlobalAnsi(text);
		// The converter writes a pointer to its RTF result into rtf. The input string is freed
		// after the call, and the result is copied into a managed string.
		Module1.ConvertTextToRTF((sbyte*)native, HFont(9), 0, 0, 255, &rtf);
		Marshal.FreeHGlobal(native);
		return new string(rtf);
	}

	static void Pool(string[] names, int[] images)
	{
		// The pool must be sized before its slots are filled. Each entry gets a description of its
		// name plus " <x>", and only the first gets a parameter list.
		Module1.SetupIntelliPromptMemberListPool(names.Length);
		for (int i = 0; i < names.Length; i++)
		{
			Module1.memberListPool[i].pName = Module1.MarshalAndCopyStringToAnsi(names[i]);
			Module1.memberListPool[i].imageIndex = images[i];
			Module1.memberListPool[i].pDescription = Module1.MarshalAndCopyStringToAnsi(names[i] + " <x>");
			Module1.memberListPool[i].pParamterList = i == 0 ? Module1.MarshalAndCopyStringToAnsi("(x)") : null;
		}
	}

	[Fact]
	public void TheFormulaBoxEditsAndPromptsMembers()
	{
		Gui.Run(() =>
		{
			void* window = null;
			void* box = Module1.GetDotNetFormulaBox(&window, Parent(), (void*)8, 0, 0, 200, 100, false, true, false, false);
			DotNetFormulaBox formula = Gui.Target<DotNetFormulaBox>(box);
			Gui.Ansi("a+b", t => Module1.SetDotNetFormulaText(box, (sbyte*)t));
			Gui.Ansi("a+b*2", t => Module1.SetDotNetFormulaText(box, (sbyte*)t));
			Assert.True(Module1.GetDotNetFormulaCanUndo(box));
			Module1.DotNetFormulaUndo(box);
			Assert.Equal("a+b", formula.Text);
			Assert.True(Module1.GetDotNetFormulaCanRedo(box));
			Module1.DotNetFormulaRedo(box);
			Assert.Equal("a+b*2", formula.Text);
			Assert.False(Module1.GetDotNetFormulaCanRedo(box));
			Assert.False(Module1.GetDotNetFormulaCanUndo(null));
			Module1.SetDotNetFormulaFont(box, HFont(11));
			Assert.True(formula.Font.Italic);
			Module1.SetDotNetFormulaBounds(box, 0, 0, 210, 90);
			Module1.SetDotNetFormulaReadonly(box, true, 1, 1, 1, 2, 2, 2);
			Assert.True(formula.ReadOnly);
			Module1.ShowDotNetFormulaHScrollBar(box, true);
			Assert.Equal(ScrollBars.Both, formula.ScrollBars);
			Module1.ShowDotNetFormulaMatchingBrackets(box, true);
			Assert.True(formula.BracketHighlightingVisible);

			// The names come in pairs that differ only in case. The resulting list keeps one of
			// each pair (ABS, cos, sin), sorted.
			Pool(new[] { "sin", "Sin", "abs", "ABS", "cos", "Cos" }, new[] { 4, 4, 4, 21, 5, 4 });
			Module1.AddIntelliPromptMemberList(box);
			// Building the member list consumes the pool and leaves it null.
			Assert.True(Module1.memberListPool == null);
			Assert.Equal(new[] { "ABS", "cos", "sin" }, formula.IntelliPrompt.MemberList.List.Items.Cast<IntelliPromptMemberListItem>().Select(i => i.Text).ToArray());
			// Angle brackets in the description are HTML-escaped, so "ABS <x>" reads "ABS
			// &lt;x&gt;".
			Assert.Equal("ABS &lt;x&gt;", formula.IntelliPrompt.MemberList.SelectedItem.Description);
			Gui.Ansi("absolute value", d => Module1.AddIntelliPromptMemberItemDescription(box, (sbyte*)d));
			Assert.Equal("absolute value", formula.IntelliPrompt.MemberList.SelectedItem.Description);
			// A second call finds no pool and must not fail.
			Module1.AddIntelliPromptMemberList(box);

			Gui.Ansi("sin(x <radians>)", d => Module1.AddIntelliPromptInfoTip(box, (sbyte*)d));
			// The info tip is escaped the same way as member descriptions.
			Assert.Equal("sin(x &lt;radians&gt;)", formula.IntelliPrompt.ParameterInfo.Info.Lines.Single());
			Module1.HideDotNetFormulaIntelliWindows(box);
			Assert.False(formula.IntelliPrompt.ParameterInfo.Tip.Visible);
			Assert.False(formula.IntelliPrompt.MemberList.List.Visible);

			// Read-only was set above, so it is turned off before the equation head can be
			// inserted.
			formula.ReadOnly = false;
			formula.Select(0, 3);
			// With "a+b" selected, the head is put in front of the text rather than replacing the
			// selection: "a+b*2" becomes "y = a+b*2".
			Gui.Ansi("y = ", h => Module1.AddIntelliPromptEquationHead(box, (sbyte*)h));
			Assert.Equal("y = a+b*2", formula.Text);
			formula.Document.LineIndicators.Add(1);
			Module1.HideDotNetFormulaErrorTips(box);
			Assert.Empty(formula.Document.LineIndicators);
		});
	}
}
