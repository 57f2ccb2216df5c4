/*
 * Exercises the native bridge between the engine and .NET objects: property dialogs, hosting
 * Windows Forms controls in a container, type checks and casts on COM pointers, reading and
 * writing members through the watch window, and wiring .NET events to engine handlers. Managed
 * objects go in as IUnknown pointers from Com, and types as GCHandle pointers from TypeHandle.
 * Tests that show windows run on the GUI thread through Gui.Run.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.Services;
using Agilent.Vee.VeerunInterop;
using Xunit;

public unsafe class ObjectTests
{
	static void* Com(object target)
	{
		// Returns the COM IUnknown pointer of the object's wrapper, the form in which the native
		// calls take .NET objects.
		return Marshal.GetIUnknownForObject(target).ToPointer();
	}

	static void* TypeHandle(Type type)
	{
		// The native calls take a type as a pointer to a GCHandle of its Type object.
		return GCHandle.ToIntPtr(GCHandle.Alloc(type)).ToPointer();
	}

	[Fact]
	public void ThePropertyDialogShowsTheObject()
	{
		Gui.Run(() =>
		{
			void* button = Com(new Button { Text = "Go" });
			// The dialog's title is the name passed in, and accepting the dialog makes the call
			// return true; when cancelled, it returns false.
			Gui.InDialog(d => Assert.Equal("button1", d.Text), true);
			Gui.Ansi("button1", n => Assert.True(Module1.ShowDotNetObjPropertyDialog(button, (sbyte*)n)));
			Gui.InDialog(d => Assert.Equal("button1", d.Text), false);
			Gui.Ansi("button1", n => Assert.False(Module1.ShowDotNetObjPropertyDialog(button, (sbyte*)n)));
			// With no object the dialog is not shown, and false comes back.
			Assert.False(Module1.ShowDotNetObjPropertyDialog(null, null));
			GCHandle view = GCHandle.Alloc(new object());
			Module1.ReleaseDotNetObjPropertyView(GCHandle.ToIntPtr(view).ToPointer());
			Module1.ReleaseDotNetObjPropertyView(null);
		});
	}

	[Fact]
	public void ControlsAreHostedSizedAndDisposed()
	{
		Gui.Run(() =>
		{
			Button button = new Button { Size = new Size(80, 30) };
			void* control = Com(button);
			void* container = Module1.createDotNetContainerControl();
			// The container pointer is itself a COM pointer to a Control, so the host can be read
			// back as a managed object.
			Control host = (Control)Marshal.GetObjectForIUnknown((IntPtr)container);
			Assert.True(Module1.addDotNetControlToContainer(container, control));
			Assert.Same(host, button.Parent);
			// Design mode disables the hosted control; leaving design mode enables it again.
			Module1.setDotNetControlDesignMode(true);
			Assert.False(button.Enabled);
			Module1.setDotNetControlDesignMode(false);
			Assert.True(button.Enabled);
			int w = 0, h = 0;
			Module1.getDotNetControlExtent(control, &w, &h);
			Assert.Equal(new Size(80, 30), new Size(w, h));
			// The host takes the control's extent of 80 by 30.
			Module1.updateDotNetControlExtent(container, control);
			Assert.Equal(new Size(80, 30), host.Size);
			Assert.StartsWith("System.Windows.Forms.Button, System.Windows.Forms", new string(Module1.getAssemblyQualifiedNameFromIUnknown(control)));
			Assert.True(Module1.removeDotNetControlFromContainer(container, control));
			Assert.Null(button.Parent);
			// A null control is refused with false.
			Assert.False(Module1.addDotNetControlToContainer(container, null));
			Module1.disposeDotNetControl(control);
			Assert.True(button.IsDisposed);
			MemoryStream stream = new MemoryStream();
			// An IDisposable object is disposed, so the stream can no longer be read; an object
			// without Dispose is passed over without error.
			Module1.tryDisposeDotNetObject(Com(stream));
			Assert.False(stream.CanRead);
			Module1.tryDisposeDotNetObject(Com(new object()));
			Module1.releaseDotNetContainerControl(container);
		});
	}

	[Fact]
	public void TypesAreCheckedNamedAndConverted()
	{
		Button button = new Button();
		void* pointer = Com(button);
		// An int array can be converted and a Button cannot; the Type of an enum passes when the
		// second flag is true.
		Assert.True(Module1.IsConvertToClrTypeSupported((IUnknown*)Com(new[] { 1, 2 }), false));
		Assert.False(Module1.IsConvertToClrTypeSupported((IUnknown*)pointer, false));
		Assert.True(Module1.IsConvertToClrTypeSupported((IUnknown*)Com(typeof(DockStyle)), true));
		// The object can be given as either IUnknown or IDispatch; the check wants the exact type,
		// so Control does not match a Button.
		Assert.True(Module1.DotNetObjCompareTypes(TypeHandle(typeof(Button)), (IUnknown*)pointer, null));
		Assert.True(Module1.DotNetObjCompareTypes(TypeHandle(typeof(Button)), null, (IDispatch*)pointer));
		Assert.False(Module1.DotNetObjCompareTypes(TypeHandle(typeof(Control)), (IUnknown*)pointer, null));
		// The cast accepts a base type such as Control and refuses an unrelated one such as
		// string.
		Assert.True(Module1.CastComObjToDotNetObj((IUnknown*)pointer, TypeHandle(typeof(Control))));
		Assert.False(Module1.CastComObjToDotNetObj((IUnknown*)pointer, TypeHandle(typeof(string))));
		IntPtr declared = Marshal.StringToHGlobalAnsi("Decl"), reflected = Marshal.StringToHGlobalAnsi("Refl");
		// When an object is given, its runtime full type name is returned; without one, the second
		// name comes back.
		Assert.Equal("System.Windows.Forms.Button", new string(Module1.DotNetObjGetTypeName((sbyte*)declared, (sbyte*)reflected, (IUnknown*)pointer, null)));
		Assert.Equal("Refl", new string(Module1.DotNetObjGetTypeName((sbyte*)declared, (sbyte*)reflected, null, null)));
		IUnknown* type = Module1.GetIUnknownFromDotNetType(TypeHandle(typeof(Button)));
		// The returned pointer wraps the Type object itself, not an instance of it.
		Assert.Same(typeof(Button), Marshal.GetObjectForIUnknown((IntPtr)type));
		Assert.True(Module1.GetIUnknownFromDotNetType(null) == null);
	}

	[Fact]
	public void WatchWindowValuesAreReadAndWritten()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			WatchWindow watch = (WatchWindow)ServiceManager.Instance.GetService(typeof(SWatchWindowInternal));
			Button button = new Button { Text = "Go", Size = new Size(75, 23) };
			void* pointer = Com(button);
			void* node = null;
			// Adds a root node named b to watch view 0 and keeps the native node pointer for the
			// next call.
			Gui.Ansi("b", n => Gui.Ansi("", v => Gui.Ansi("Button", t => node = Module1.WatchWindowAddRootNode(0, (sbyte*)n, (sbyte*)v, (sbyte*)t, false))));
			// Fills the node with one child per member, written as name, value and the type in
			// parentheses.
			Module1.WatchWindowModifyDotNetObject(0, node, pointer);
			Assert.Contains("Text = Go  (System.String)", watch.Views[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
			Gui.Ansi("s", n => Gui.Ansi("", v => Gui.Ansi("MemoryStream", t => node = Module1.WatchWindowAddRootNode(0, (sbyte*)n, (sbyte*)v, (sbyte*)t, false))));
			Module1.WatchWindowModifyDotNetObject(0, node, Com(new MemoryStream()));
			// A property whose getter throws shows the exception message as its value.
			Assert.Contains("ReadTimeout = Timeouts are not supported on this stream.  (System.Int32)", watch.Views[0].Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
			Assert.Contains("Length = 0  (System.Int64)", watch.Views[0].Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text));

			// Member paths are split at the separator passed in, so Size.Width reads the Width of
			// Size, which is 75.
			Gui.Ansi("Size.Width", p => Gui.Ansi(".", s => Assert.Equal("75", new string(Module1.WatchWindowGetValueOfDotNetObject(pointer, (sbyte*)p, (sbyte*)s)))));
			foreach (string path in new[] { "NoSuchMember", "Tag.Length" })
				Gui.Ansi(path, p => Gui.Ansi(".", s => Assert.True(Module1.WatchWindowGetValueOfDotNetObject(pointer, (sbyte*)p, (sbyte*)s) == null)));
			// A set returns 1 when the text converts and is stored, and -1 when it does not, as
			// with "wide".
			Gui.Ansi("Width", p => Gui.Ansi("120", v => Assert.Equal(1, Module1.WatchWindowSetValueToDotNetObject(pointer, (sbyte*)p, (sbyte*)v))));
			Assert.Equal(120, button.Width);
			Gui.Ansi("Size.Height", p => Gui.Ansi("40", v => Assert.Equal(1, Module1.WatchWindowSetValueToDotNetObject(pointer, (sbyte*)p, (sbyte*)v))));
			Assert.Equal(40, button.Height);
			Gui.Ansi("Width", p => Gui.Ansi("wide", v => Assert.Equal(-1, Module1.WatchWindowSetValueToDotNetObject(pointer, (sbyte*)p, (sbyte*)v))));
			// For an enum the result is the name's position in Enum.GetNames plus one, here the
			// position of Fill.
			Gui.Ansi("Dock", p => Gui.Ansi("Fill", v => Assert.Equal(Array.IndexOf(Enum.GetNames(typeof(DockStyle)), "Fill") + 1,
				Module1.WatchWindowSetValueToDotNetObject(pointer, (sbyte*)p, (sbyte*)v))));
			Assert.Equal(DockStyle.Fill, button.Dock);

			// No node is selected yet, so the limits are not set.
			Gui.Ansi("Dock", p => Assert.False(Module1.WatchWindowSetValueLimitsOfEnum(pointer, (sbyte*)p, 0)));
			watch.Views[0].SelectedNode = watch.Views[0].Nodes[0];
			// Text is not an enum, so this fails even with a node selected.
			Gui.Ansi("Text", p => Assert.False(Module1.WatchWindowSetValueLimitsOfEnum(pointer, (sbyte*)p, 0)));
			Gui.Ansi("Dock", p => Assert.True(Module1.WatchWindowSetValueLimitsOfEnum(pointer, (sbyte*)p, 0)));
			// The enum names are kept on the selected node's WatchNode tag.
			Assert.Contains("Fill", ((WatchNode)watch.Views[0].Nodes[0].Tag).EnumNames);
			Gui.EditLabel(watch.Views[0], watch.Views[0].Nodes[0], "Sideways");
			// A label that is not one of the enum names is not passed on as the edited value,
			// while Top is.
			Assert.NotEqual("Sideways", VeerunNativeMethods.EditedWatchValue);
			Gui.EditLabel(watch.Views[0], watch.Views[0].Nodes[0], "Top");
			Assert.Equal("Top", VeerunNativeMethods.EditedWatchValue);
		});
	}

	[Fact]
	public void EventsReachTheEngineWhileConnected()
	{
		Gui.Run(() =>
		{
			AppController controller = Gui.Start();
			Button button = new Button();
			controller.MainForm.ClientView.Controls.Add(button);
			IntPtr click = Marshal.StringToHGlobalAnsi("button1_Click"), text = Marshal.StringToHGlobalAnsi("button1_TextChanged");
			IntPtr variable = Marshal.StringToHGlobalAnsi("button1");
			sbyte** names = stackalloc sbyte*[1];
			names[0] = (sbyte*)click;
			// Creates an event sink for the variable button1 with native port 7 and one handler
			// name; as used further down, the sink pointer is a GCHandle.
			void* sink = Module1.dotNetEventNew((sbyte*)variable, (void*)7, null, (IUnknown*)Com(button), 1, names);
			Assert.True(Module1.dotNetEventConnect(sink));
			VeerunNativeMethods.EventCalls.Clear();
			button.PerformClick();
			// One click calls the handler once, with the port and the sender.
			VeerunNativeMethods.EventCall call = VeerunNativeMethods.EventCalls.Single();
			Assert.Equal("button1_Click", call.Handler);
			Assert.Equal((IntPtr)7, call.NPort);
			Assert.Same(button, call.Sender);

			names[0] = (sbyte*)text;
			// Handlers can be added to a sink that is already connected; TextChanged then reaches
			// its handler at once.
			Assert.True(Module1.dotNetEventAddEventHandlers((sbyte*)variable, sink, 1, names));
			button.Text = "changed";
			Assert.Equal("button1_TextChanged", VeerunNativeMethods.EventCalls.Last().Handler);
			Assert.True(Module1.dotNetEventDisconnect((sbyte*)variable, sink));
			button.PerformClick();
			button.Text = "again";
			// After the disconnect neither the click nor the text change is passed on, so only the
			// two earlier calls remain.
			Assert.Equal(2, VeerunNativeMethods.EventCalls.Count);
			// Taken in a call of its own, so that no slot of this frame still holds the sink.
			WeakReference deleted = ((Func<WeakReference>)(() => new WeakReference(GCHandle.FromIntPtr((IntPtr)sink).Target)))();
			// Deleting frees the sink's handle, so once the GC runs the sink is gone.
			Module1.dotNetEventDelete(sink);
			GC.Collect();
			Assert.False(deleted.IsAlive);
			// A null sink is rejected with ArgumentNullException.
			Assert.Throws<ArgumentNullException>(() => Module1.dotNetEventConnect(null));
		});
	}
}
