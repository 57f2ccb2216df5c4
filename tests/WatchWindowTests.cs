/*
 * Tests the watch window through its Module1 entry points, which take and return native node
 * pointers that the tests keep and pass back. Roots are added to view 0 or 1 with Root and read
 * back as tree-node texts of the form 'name = value  (type)'. The tests build, modify and delete
 * nodes, and use placeholder children and update flags. They also check showing, highlighting,
 * label editing and disabling of views during a run, with edits and expansions reaching
 * VeerunNativeMethods.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Xunit;

public unsafe class WatchWindowTests
{
	static WatchWindow Watch()
	{
		return (WatchWindow)ServiceManager.Instance.GetService(typeof(SWatchWindowInternal));
	}

	/// <summary>
	/// Adds a root of type Int32 to the view and returns the node pointer the entry point gives
	/// back, or null if the assignment never ran.
	/// </summary>
	static void* Root(int view, string name, string value, bool readOnly)
	{
		void* node = null;
		Gui.Ansi(name, n => Gui.Ansi(value, v => Gui.Ansi("Int32", t => node = Module1.WatchWindowAddRootNode(view, (sbyte*)n, (sbyte*)v, (sbyte*)t, readOnly))));
		return node;
	}

	static string[] Texts(TreeNodeCollection nodes)
	{
		return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
	}

	[Fact]
	public void TreesAreBuiltChangedAndDeleted()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			WatchWindow watch = Watch();
			void* x = Root(0, "x", "1", false);
			void* a = Root(0, "a", "", true);
			Root(1, "T1", "2", true);
			Assert.Equal(new[] { "x = 1  (Int32)", "a =   (Int32)" }, Texts(watch.Views[0].Nodes));
			Assert.Equal(0, Module1.WatchWindowGetNumberChildNodes(x));

			// A 2 by 3 array gives six children. The last, index 5, is named [1,2] because 1 × 3 +
			// 2 = 5, so names run row by row.
			int* dims = stackalloc int[2];
			dims[0] = 2;
			dims[1] = 3;
			Gui.Ansi("Real64", t => Module1.WatchWindowAddChildOfArray(a, (sbyte*)t, 6, dims, 2, true, 4));
			Assert.Equal(6, Module1.WatchWindowGetNumberChildNodes(a));
			Assert.Equal("[1,2] =   (Real64)", watch.Views[0].Nodes[1].Nodes[5].Text);
			Gui.Ansi("9.5", v => Module1.WatchWindowModifyChildNodeValueByIndex(a, (sbyte*)v, 5));
			Assert.Equal("[1,2] = 9.5  (Real64)", watch.Views[0].Nodes[1].Nodes[5].Text);
			Module1.WatchWindowTreeViewExpandNode(0, a);
			Assert.True(watch.Views[0].Nodes[1].IsExpanded);

			// ModifyTreeNode sets the value, the type and the read-only flag together.
			Gui.Ansi("2", v => Gui.Ansi("Int16", t => Module1.WatchWindowModifyTreeNode(x, (sbyte*)v, (sbyte*)t, true)));
			Gui.Ansi("y", n => Module1.WatchWindowModifyTreeNodeName(x, (sbyte*)n));
			Module1.WatchWindowSetNodeIconType(x, 3);
			Module1.WatchWindowSetNodeDataType(x, 7);
			WatchNode y = (WatchNode)watch.Views[0].Nodes[0].Tag;
			Assert.Equal("y = 2  (Int16)", y.TreeNode.Text);
			Assert.True(y.ReadOnly);
			Assert.Equal(3, y.TreeNode.ImageIndex);
			Assert.Equal(7, y.DataType);
			Module1.WatchWindowTreeGridViewRefresh(0);

			// Deleting '[0,1]' under 'a' leaves five children. A root name that is not present
			// deletes nothing, and DeleteAllValuesFromTreeView empties only view 0.
			Gui.Ansi("a", r => Gui.Ansi("[0,1]", c => Module1.WatchWindowDeleteNodesByNames(0, (sbyte*)r, (sbyte*)c)));
			Assert.Equal(5, Module1.WatchWindowGetNumberChildNodes(a));
			Module1.WatchWindowDeleteChildNodes(a);
			Assert.Equal(0, Module1.WatchWindowGetNumberChildNodes(a));
			Gui.Ansi("nothing", n => Module1.WatchWindowTreeGridViewDeleteRootNodeNamed(0, (sbyte*)n));
			Gui.Ansi("y", n => Module1.WatchWindowTreeGridViewDeleteRootNodeNamed(0, (sbyte*)n));
			Assert.Equal(new[] { "a =   (Int32)" }, Texts(watch.Views[0].Nodes));
			Module1.WatchWindowDeleteAllValuesFromTreeView(0);
			Assert.Empty(watch.Views[0].Nodes);
			Assert.Single(watch.Views[1].Nodes);
		});
	}

	[Fact]
	public void PlaceholdersAndUpdateFlagsStandForChildrenNotYetRead()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			WatchWindow watch = Watch();
			void* record = Root(0, "rec", "Record", true);
			Assert.False(Module1.WatchWindowHasFakeChild(record));
			// The placeholder is not counted as a child node. Expanding the node passes its
			// pointer to VeerunNativeMethods.ExpandedWatchNode.
			Module1.WatchWindowAddFakeChild(0, record, 4);
			Assert.True(Module1.WatchWindowHasFakeChild(record));
			Assert.Equal(0, Module1.WatchWindowGetNumberChildNodes(record));
			watch.Views[0].Nodes[0].Expand();
			Assert.Equal((IntPtr)record, VeerunNativeMethods.ExpandedWatchNode);
			// Clearing the flag leaves no tree nodes under the record, placeholder included.
			Module1.WatchWindowClearFakeChildFlag(record);
			Assert.False(Module1.WatchWindowHasFakeChild(record));
			Assert.Empty(watch.Views[0].Nodes[0].Nodes);

			Assert.False(Module1.WatchWindowNeedUpdateChildNode(record));
			Module1.WatchWindowSetNeedUpdateChildNodeFlag(record, true);
			Assert.True(Module1.WatchWindowNeedUpdateChildNode(record));
		});
	}

	[Fact]
	public void ViewsAreShownHighlightedEditedAndDisabledWhileRunning()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			WatchWindow watch = Watch();
			Root(1, "Terminal", "0", false);
			void* value = Root(0, "v", "1", false);
			Module1.WatchWindowShowTerminals();
			Assert.Equal(WatchWindow.Terminals, watch.Shown);
			Module1.WatchWindowShowVariables();
			Assert.Equal(WatchWindow.Variables, watch.Shown);

			// An empty child name highlights the root node itself.
			Gui.Ansi("v", r => Gui.Ansi("", c => Module1.WatchWindowHighLightItem(0, (sbyte*)r, (sbyte*)c)));
			Assert.Same(watch.Views[0].Nodes[0], watch.Views[0].SelectedNode);
			TreeNode selected = watch.Views[0].SelectedNode;
			// Gui.EditLabel returns the old value '1'. The edit hands the node and '5' to
			// VeerunNativeMethods and rewrites the label.
			Assert.Equal("1", Gui.EditLabel(watch.Views[0], selected, "5"));
			Assert.Equal((IntPtr)value, VeerunNativeMethods.EditedWatchNode);
			Assert.Equal("5", VeerunNativeMethods.EditedWatchValue);
			Assert.Equal("v = 5  (Int32)", selected.Text);
			((WatchNode)watch.Views[1].Nodes[0].Tag).ReadOnly = true;
			// Once the terminal's node is read-only the edit is refused: null comes back and the
			// label is kept.
			Assert.Null(Gui.EditLabel(watch.Views[1], watch.Views[1].Nodes[0], "6"));
			Assert.Equal("Terminal = 0  (Int32)", watch.Views[1].Nodes[0].Text);

			// Only view 1 is set to be disabled while running, so view 0 stays enabled and view 1
			// comes back when the run stops.
			Module1.WatchWindowDisableWhenRunning(1);
			Module1.SDebugger_RaiseRunStateChangedEvent((short)RunState.Running);
			Assert.False(watch.Views[1].Enabled);
			Assert.True(watch.Views[0].Enabled);
			Module1.SDebugger_RaiseRunStateChangedEvent((short)RunState.Stopped);
			Assert.True(watch.Views[1].Enabled);
		});
	}
}
