using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Agilent.Vee.Ide;

/// <summary>
/// Runs test code on one GUI thread, as the engine calls the program from its GUI thread.
/// </summary>
internal static class Gui
{
	static readonly BlockingCollection<Action> s_work = new BlockingCollection<Action>();

	static Gui()
	{
		Thread thread = new Thread(() => { foreach (Action action in s_work.GetConsumingEnumerable()) action(); });
		thread.SetApartmentState(ApartmentState.STA);
		thread.IsBackground = true;
		thread.Start();
	}

	internal static void Run(Action action)
	{
		Exception error = null;
		ManualResetEventSlim done = new ManualResetEventSlim();
		s_work.Add(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
		done.Wait();
		if (error != null)
			throw new Exception("On the GUI thread: " + error.Message, error);
	}

	/// <summary>A controller as the program creates it, its window shown.</summary>
	internal static AppController Start()
	{
		AppController controller = AppController.CreateController(Flavor.VeeRunOnly);
		controller.MainForm.Show();
		return controller;
	}

	/// <summary>Runs the message loop for a while.</summary>
	internal static void Pump(int milliseconds)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (watch.ElapsedMilliseconds < milliseconds)
		{
			Application.DoEvents();
			Thread.Sleep(10);
		}
	}

	/// <summary>Runs the action after the message loop starts, such as in a dialog it opens.</summary>
	internal static void Later(Action action)
	{
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		timer.Interval = 100;
		timer.Tick += delegate { timer.Stop(); timer.Dispose(); action(); };
		timer.Start();
	}

	/// <summary>Calls the entry point with the text as a native string.</summary>
	internal static unsafe void Ansi(string text, Action<IntPtr> call)
	{
		IntPtr native = Marshal.StringToHGlobalAnsi(text);
		try
		{
			call(native);
		}
		finally
		{
			Marshal.FreeHGlobal(native);
		}
	}

	/// <summary>Edits the node's label as the user does; gives the text the edit started with.</summary>
	internal static string EditLabel(TreeView view, TreeNode node, string typed)
	{
		System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		typeof(TreeView).GetMethod("BeginEdit", flags).Invoke(view, new object[] { node });
		TextBox box = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<TextBox>(view.Controls), t => t.Visible);
		if (box == null)
			return null;
		string started = box.Text;
		box.Text = typed;
		typeof(TreeView).GetMethod("EndEdit", flags).Invoke(view, new object[] { node });
		return started;
	}
}
