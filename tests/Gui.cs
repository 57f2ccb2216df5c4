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

	internal static T Service<T>(Type key)
	{
		return (T)Agilent.Vee.Services.ServiceManager.Instance.GetService(key);
	}

	/// <summary>The object a GC handle the program gave holds.</summary>
	internal static unsafe T Target<T>(void* handle)
	{
		return (T)GCHandle.FromIntPtr((IntPtr)handle).Target;
	}

	/// <summary>What the action writes to stderr.</summary>
	internal static string Stderr(Action action)
	{
		System.IO.StringWriter stderr = new System.IO.StringWriter();
		System.IO.TextWriter saved = Console.Error;
		Console.SetError(stderr);
		try
		{
			action();
		}
		finally
		{
			Console.SetError(saved);
		}
		return stderr.ToString();
	}

	/// <summary>Runs the action in the dialog the next call opens, then presses its OK or Cancel.</summary>
	internal static void InDialog(Action<Form> action, bool confirm)
	{
		Later(() =>
		{
			Form dialog = System.Linq.Enumerable.Last(System.Linq.Enumerable.Cast<Form>(Application.OpenForms), f => f.Visible);
			action(dialog);
			((IButtonControl)(confirm ? dialog.AcceptButton : dialog.CancelButton)).PerformClick();
		});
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
