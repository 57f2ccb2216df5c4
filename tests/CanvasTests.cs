/*
 * Checks the windows Module1 creates for the engine's canvas: the mini map, the property grid over
 * engine objects, the XY trace editor and process statistics logging. The GUI tests run on the UI
 * thread through Gui.Run. Engine objects are entries in VeerunNativeMethods' dictionaries keyed by
 * pointer value, which the code under test reads and writes back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Agilent.Vee.Ide;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectProperties;
using Agilent.Vee.Services;
using Agilent.Vee.UIControls;
using Agilent.Vee.VeerunInterop;
using Xunit;

public unsafe class CanvasTests
{
	[Fact]
	public void TheMiniMapShowsAFreshPictureOfTheView()
	{
		Gui.Run(() =>
		{
			AppController controller = Gui.Start();
			Panel view = new Panel { BackColor = Color.Red, Bounds = new Rectangle(0, 0, 80, 40) };
			controller.MainForm.ClientView.Controls.Add(view);
			void* window = null;
			// Creates the map at (100, 0), 40 by 20, over the red panel; it returns a GCHandle
			// pointer and writes the window handle through the first argument.
			void* map = Module1.CreateMiniMapWindow(&window, controller.MainForm.ClientView.Handle.ToPointer(), view.Handle.ToPointer(), 100, 0, 40, 20);
			Agilent.Vee.MiniMapWindow.MiniMapWindow mini = Gui.Target<Agilent.Vee.MiniMapWindow.MiniMapWindow>(map);
			Assert.True(Module1.GetMiniMapWndHandle(map) == window);
			Assert.Equal(new Rectangle(100, 0, 40, 20), mini.Bounds);
			// The picture is taken at the viewed panel's full size, 80 by 40 rather than the map's
			// size, and its centre pixel must be the panel's red.
			Module1.InformMiniMapToGetBMP(map);
			Assert.Equal(new Size(80, 40), mini.Image.Size);
			Assert.Equal(Color.Red.ToArgb(), ((Bitmap)mini.Image).GetPixel(40, 20).ToArgb());
			// Releasing the handle also clears the picture.
			Module1.ReleaseMiniMapWndHandlePointer(map);
			Assert.Null(mini.Image);

			DockableMiniMap dockable = (DockableMiniMap)ServiceManager.Instance.GetService(typeof(SDockableMiniMapInternal));
			// The docked map has no picture until the update event, and then has one the size of
			// the client view.
			Assert.Null(dockable.Map.Image);
			Module1.SDockableMiniMapInternal_RaiseUpdateMiniMapEvent();
			Assert.Equal(controller.MainForm.ClientView.Size, dockable.Map.Image.Size);
		});
	}

	/// <summary>
	/// Takes flat name, type and value triples, so six strings give two properties; a trailing
	/// partial triple is dropped by the integer division.
	/// </summary>
	static void Define(IntPtr carrier, params string[] properties)
	{
		VeerunNativeMethods.ObjectProperties[carrier] = Enumerable.Range(0, properties.Length / 3).Select(i =>
			new VeerunNativeMethods.ObjectProperty { Name = properties[3 * i], Type = properties[3 * i + 1], Value = properties[3 * i + 2] }).ToList();
	}

	[Fact]
	public void ThePropertyGridShowsAndEditsTheEngineObject()
	{
		Gui.Run(() =>
		{
			AppController controller = Gui.Start();
			Define((IntPtr)41, "Count", "Int32", "3", "Title", "String", "Scope");
			Define((IntPtr)42, "Count", "Int32", "5");
			void* window = null;
			// As with the mini map, the grid's window handle comes back through the first
			// argument.
			void* grid = Module1.CreateVeePropertyGrid(&window, controller.MainForm.ClientView.Handle.ToPointer(), (void*)1, 0, 0, 200, 300);
			PropertyGrid propertyGrid = Gui.Target<PropertyGrid>(grid);
			Assert.True(Module1.GetVeePropertyGridWindowHandle(grid) == window);
			Module1.SetVeePropertyGridBounds(grid, 5, 5, 210, 310);
			Assert.Equal(new Rectangle(5, 5, 210, 310), propertyGrid.Bounds);

			// The proxy for carrier 41 reads its values from the engine entries: Count's text 3
			// appears as the integer 3, and setting 7 stores the text 7 back.
			void* proxy = Module1.CreateProxyClass((void*)41);
			Module1.SetVeePropertyGridSelectedObject(grid, proxy);
			PropertyDescriptor count = TypeDescriptor.GetProperties(propertyGrid.SelectedObject)["Count"];
			Assert.Equal(3, count.GetValue(propertyGrid.SelectedObject));
			count.SetValue(propertyGrid.SelectedObject, 7);
			Assert.Equal("7", VeerunNativeMethods.ObjectProperties[(IntPtr)41][0].Value);
			void** both = stackalloc void*[2];
			both[0] = proxy;
			both[1] = Module1.CreateProxyClass((void*)42);
			// Two proxies are shown together; clearing the selection then leaves none.
			Module1.SetVeePropertyGridSelectedObjects(grid, both, 2);
			Assert.Equal(2, propertyGrid.SelectedObjects.Length);
			Module1.ClearVeePropertyGridSelectedObject(grid);
			Assert.Null(propertyGrid.SelectedObject);
			Module1.SetVeePropertyGridDisabled(grid);
			Assert.False(propertyGrid.Enabled);
			Module1.SetVeePropertyGridEnabled(grid);
			Assert.True(propertyGrid.Enabled);
			// Each created proxy and the grid itself are released through their handles.
			Module1.ReleaseGCHandlePointer(both[1]);
			Module1.ReleaseGCHandlePointer(proxy);
			Module1.ReleaseGCHandlePointer(grid);

			PropertiesWindow properties = (PropertiesWindow)ServiceManager.Instance.GetService(typeof(SPropertiesWindowInternal));
			// The properties tool window exists only after it has been activated.
			Assert.False(Module1.SWindowManager_ToolWindowExists_PropertyGrid());
			Module1.SWindowManager_ActivateToolWindow_PropertyGrid();
			Assert.True(Module1.SWindowManager_ToolWindowExists_PropertyGrid());
			// The right-click update selects a proxy for the given carrier in the tool window.
			Module1.SPropertiesWindowInternal_RaiseUpdateCarrierRClickContextPropertyEvent((void*)41);
			Assert.Equal((IntPtr)41, ((VeePropertyProxy)properties.Grid.SelectedObject).Carrier);
			Module1.SPropertiesWindowInternal_SetFocusToDefaultProperty();
			Assert.Equal("Count", properties.Grid.SelectedGridItem.Label);
			// Redefining carrier 41 with a Rate property and raising the descriptor update makes
			// Rate appear, both on the selected object and among the grid's category items under
			// the root.
			Define((IntPtr)41, "Count", "Int32", "7", "Title", "String", "Scope", "Rate", "Double", "2.5");
			Module1.SPropertiesWindowInternal_RaiseUpdatePropertyDescriptorsEvent();
			Assert.Equal(2.5, TypeDescriptor.GetProperties(properties.Grid.SelectedObject)["Rate"].GetValue(properties.Grid.SelectedObject));
			GridItem root = properties.Grid.SelectedGridItem;
			while (root.Parent != null)
				root = root.Parent;
			Assert.Contains("Rate", root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Select(i => i.Label));
		});
	}

	[Fact]
	public void TheTraceEditorWritesTheChangedColourBack()
	{
		Gui.Run(() =>
		{
			Gui.Start();
			VeerunNativeMethods.Traces[(IntPtr)9] = new VeerunNativeMethods.Trace { Name = "Trace1", Color = Color.Blue, LineType = 1, PointType = 2 };
			// Gui.Later runs this while ShowTraceEditor's modal editor is open; it changes the
			// colour from Blue to Red and accepts.
			Gui.Later(() =>
			{
				DotNetXyTraceEditor editor = Application.OpenForms.OfType<DotNetXyTraceEditor>().Single();
				Assert.Equal("Blue", editor.TraceColor.SelectedItem);
				editor.TraceColor.SelectedItem = "Red";
				editor.AcceptButton.PerformClick();
			});
			Module1.ShowTraceEditor((void*)9, null);
			// Only the colour changed, so the name and point type are written back as they were.
			VeerunNativeMethods.Trace trace = VeerunNativeMethods.Traces[(IntPtr)9];
			Assert.Equal(Color.Red.ToArgb(), trace.Color.ToArgb());
			Assert.Equal("Trace1", trace.Name);
			Assert.Equal(2, trace.PointType);
			// A colour with no name must come back unchanged when the editor is accepted without
			// edits.
			VeerunNativeMethods.Traces[(IntPtr)9] = new VeerunNativeMethods.Trace { Name = "Trace1", Color = Color.FromArgb(10, 20, 30) };
			Gui.Later(() => Application.OpenForms.OfType<DotNetXyTraceEditor>().Single().AcceptButton.PerformClick());
			Module1.ShowTraceEditor((void*)9, null);
			Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), VeerunNativeMethods.Traces[(IntPtr)9].Color.ToArgb());
			// Calling with a null trace must return.
			Module1.ShowTraceEditor(null, null);
		});
	}

	[Fact]
	public void ProcessStatisticsAreWrittenByCountTimeOrForce()
	{
		// The statistics go to Console.Error, so it is redirected here and restored in finally,
		// along with the interval.
		StringWriter stderr = new StringWriter();
		TextWriter saved = Console.Error;
		Console.SetError(stderr);
		try
		{
			// With the every-N count at 10, the forced call at 100 writes one line and 105 writes
			// none; 110 is a multiple of 10 and writes again.
			Module1.set_ForceOutputOnInterval(0);
			Module1.set_ForceOutputEveryNIterations(10);
			Module1.LogProcessStatsEx(100, true);
			Module1.LogProcessStats(105);
			Assert.Equal(1, stderr.ToString().Split('\n').Count(l => l.StartsWith("Process statistics")));
			Module1.LogProcessStats(110);
			Assert.Contains("iteration 110, working set", stderr.ToString());
			// With the count off and the interval at 20, the call at 111 right after writes
			// nothing, while 112 after a 40 ms sleep writes.
			Module1.set_ForceOutputEveryNIterations(0);
			Module1.set_ForceOutputOnInterval(20);
			Assert.Equal(20, Module1.get_ForceOutputOnInterval());
			Assert.Equal(0, Module1.get_ForceOutputEveryNIterations());
			Module1.LogProcessStats(111);
			Assert.DoesNotContain("iteration 111", stderr.ToString());
			Thread.Sleep(40);
			Module1.LogProcessStats(112);
			Assert.Contains("iteration 112", stderr.ToString());
		}
		finally
		{
			Console.SetError(saved);
			Module1.set_ForceOutputOnInterval(0);
		}
	}
}
