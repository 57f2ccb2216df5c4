/*
 * Drives the function-object browser through Module1's SFOBInternal entry points and checks the
 * Windows Forms controls that change as a result. Each test runs on the UI thread through Gui.Run
 * after Gui.Start, and fetches the FunctionBrowser from the service manager. Tree nodes come back
 * as GCHandle pointers to CategoryNode objects, which the tests resolve and then release.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Xunit;

public unsafe class BrowserTests
{
	static FunctionBrowser Browser()
	{
		return (FunctionBrowser)ServiceManager.Instance.GetService(typeof(SFOBInternal));
	}

	/// <summary>
	/// Resolves a returned handle to its tree node and releases the handle, so each handle may be
	/// passed here only once; a handle whose target is null gives null.
	/// </summary>
	static TreeNode Node(void* handle)
	{
		CategoryNode node = (CategoryNode)GCHandle.FromIntPtr((IntPtr)handle).Target;
		Module1.SFOBInternal_ReleaseGCHandlePointer(handle);
		return node == null ? null : node.TreeNode;
	}

	/// <summary>
	/// Adds a root under the given key string with image key NoArt; lookups by number and the
	/// tree's Nodes index both use this key text.
	/// </summary>
	static void AddRoot(string name, string key)
	{
		Gui.Ansi(name, n => Gui.Ansi(key, k => Gui.Ansi("NoArt", i => Module1.SFOBInternal_AddRootToCategory((sbyte*)n, (sbyte*)k, (sbyte*)i, true))));
	}

	/// <summary>
	/// Adds a function with an integer key; the surrounding Begin and End calls decide what the
	/// change does.
	/// </summary>
	static void AddFunction(string name, int key)
	{
		Gui.Ansi(name, n => Gui.Ansi("Function", i => Module1.SFOBInternal_AddToFunctionListWithIntKey((sbyte*)n, key, (sbyte*)i)));
	}

	[Fact]
	public void TheCategoryTreeIsBuiltAndSearched()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			// The tree is modified between Begin and End; End is called with null and then with
			// the root, and both calls must be accepted.
			Module1.SFOBInternal_BeginModifyCategoryTree(0);
			AddRoot("Measurement", "3");
			void* root = Module1.SFOBInternal_GetRootInCategoryByKey(3);
			Gui.Ansi("Scope", n => Gui.Ansi("12", k => Gui.Ansi("Scope", i => Module1.SFOBInternal_AddChildToNode(root, (sbyte*)n, (sbyte*)k, (sbyte*)i, false))));
			Gui.Ansi("Meter", n => Gui.Ansi("13", k => Gui.Ansi("Scope", i => Module1.SFOBInternal_AddChildToNode(root, (sbyte*)n, (sbyte*)k, (sbyte*)i, false))));
			Module1.SFOBInternal_EndModfiyCategoryTree(null);
			Module1.SFOBInternal_EndModfiyCategoryTree(root);

			void* byName = null;
			Gui.Ansi("Measurement", n => byName = Module1.SFOBInternal_GetRootInCategoryByName((sbyte*)n));
			TreeNode measurement = Node(byName);
			// The root's own five entries come first, followed by the children in the order they
			// were added.
			Assert.Equal(new[] { "Open Description", "Edit Code", "Run Code", "Break", "Enable/Disable", "Scope", "Meter" },
				measurement.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
			Assert.Equal("Scope", Node(Module1.SFOBInternal_GetChildInCategoryByNumberKey(root, 12)).Text);
			Gui.Ansi("13", k => Assert.Equal("Meter", Node(Module1.SFOBInternal_GetChildInCategoryByStringKey(root, (sbyte*)k)).Text));
			Assert.Null(Node(Module1.SFOBInternal_GetChildInCategoryByNumberKey(root, 99)));
			Assert.Null(Node(Module1.SFOBInternal_GetRootInCategoryByKey(99)));
			// Deleting by the string key 12 removes the child that the number lookup found.
			Gui.Ansi("12", k => Module1.SFOBInternal_DeleteChildNode(root, (sbyte*)k));
			Assert.Null(Node(Module1.SFOBInternal_GetChildInCategoryByNumberKey(root, 12)));
			// The image key given to AddRoot ends up in the tree's image list.
			Assert.True(Browser().Tree.ImageList.Images.ContainsKey("NoArt"));
			Module1.SFOBInternal_ReleaseGCHandlePointer(root);
			// Releasing a null handle throws ArgumentNullException.
			Assert.Throws<ArgumentNullException>(() => Module1.SFOBInternal_ReleaseGCHandlePointer(null));
		});
	}

	[Fact]
	public void FunctionListsAreFilledChangedAndDescribed()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			FunctionBrowser browser = Browser();
			((ICommandBarManager)ServiceManager.Instance.GetService(typeof(SCommandBarManager))).RaiseCommand("Device.FunctionObjectBrowser");
			AddRoot("Math", "5");
			// Selects the Math root so that the function list is filled for it.
			browser.Tree.SelectedNode = browser.Tree.Nodes["5"];
			Module1.SFOBInternal_BeginAddAllToFunctionList();
			AddFunction("sin", 1);
			Gui.Ansi("cos", n => Gui.Ansi("2", k => Gui.Ansi("Function", i => Module1.SFOBInternal_AddToFunctionListWithStringKey((sbyte*)n, (sbyte*)k, (sbyte*)i))));
			// Items added after BeginAddAll stay hidden until EndAddAll.
			Assert.Empty(browser.FunctionList.Items);
			Module1.SFOBInternal_EndAddAllToFunctionList();

			// Each Begin/End pair applies the functions added in between: tan is added, key 2 is
			// renamed to cosine, and key 1, sin, is removed.
			Module1.SFOBInternal_BeginModifyFunctionList();
			AddFunction("tan", 3);
			Module1.SFOBInternal_EndAddToFunctionList(5);
			Module1.SFOBInternal_BeginModifyFunctionList();
			AddFunction("cosine", 2);
			Module1.SFOBInternal_EndRenameInFunctionList(5);
			Module1.SFOBInternal_BeginModifyFunctionList();
			AddFunction("sin", 1);
			Module1.SFOBInternal_EndRemoveInFunctionList(5);
			Assert.Equal(new[] { "cosine", "tan" }, browser.FunctionList.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());

			// The description is stored by function name and shown when that item is selected.
			Gui.Ansi("tan", n => Gui.Ansi("the tangent", d => Module1.SFOBInternal_EndUpdateDescription((sbyte*)n, (sbyte*)d)));
			browser.FunctionList.Items[1].Selected = true;
			Assert.Equal("the tangent", browser.Description.Text);
		});
	}

	[Fact]
	public void ButtonsTitleContextMenuAndMessages()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			FunctionBrowser browser = Browser();
			// The argument is a bit mask with bit 0 for the first button: 5 is binary 101, so the
			// first and third buttons are checked.
			Module1.SFOBInternal_SetStatusOfButtons(5);
			Assert.Equal(new[] { true, false, true, false }, browser.Buttons.Select(b => b.Checked).ToArray());
			// Each button must be wider than its text plus a check mark.
			Assert.All(browser.Buttons, b => Assert.True(b.Width > TextRenderer.MeasureText(b.Text, b.Font).Width + SystemInformation.MenuCheckSize.Width));
			Assert.False(browser.Title.UseMnemonic);
			Gui.Ansi("Builtin Functions", t => Module1.SFOBInternal_SetTitle((sbyte*)t));
			Assert.Equal("Builtin Functions", browser.Title.Text);

			// IsFirstTime holds until the browser is first shown; passing false shows the events
			// list and passing true shows the user functions.
			Assert.True(Module1.SFOBInternal_IsFirstTime());
			Assert.False(Module1.SFOBInternal_IsActive());
			Module1.SFOBInternal_ShowCustomFob(false);
			Assert.Equal(FunctionBrowser.Lists.Events, browser.Shown);
			Module1.SFOBInternal_ShowCustomFob(true);
			Assert.Equal(FunctionBrowser.Lists.UserFunctions, browser.Shown);
			Assert.True(Module1.SFOBInternal_IsActive());
			Assert.False(Module1.SFOBInternal_IsFirstTime());
			Module1.SFOBInternal_RefreshFob();

			// IsClicked becomes true only after the context menu has been shown, and the menu is
			// no longer visible afterwards.
			Module1.SFOBInternal_RaiseContextMenuEvent();
			Assert.False(Module1.SFOBInternal_RaiseContextMenuIsClicked());
			browser.Tree.ContextMenuStrip.Show(browser.Tree, 5, 5);
			Assert.True(Module1.SFOBInternal_RaiseContextMenuIsClicked());
			Assert.False(browser.Tree.ContextMenuStrip.Visible);

			// Gui.InDialog closes the next dialog that opens, so each message call below can
			// return; the first message reports true.
			Gui.InDialog(d => { }, true);
			Assert.True(Module1.SFOBInternal_ShowEventHandlerMessageEvent());
			Gui.InDialog(d => { }, true);
			Gui.Ansi("sin", n => Module1.SFOBInternal_ShowAlreadyExistsMessageEvent((sbyte*)n));
		});
	}
}
