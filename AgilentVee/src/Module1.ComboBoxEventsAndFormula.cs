/*
 * Bridges native callers to managed UI objects: it trims and toggles the command bars of the
 * callable server window, and it creates and drives combo boxes, formula boxes and .NET event
 * sinks. Each Create or Get function allocates a GCHandle and returns it as an opaque pointer, and
 * writes the control's window handle into the out parameter. The native side passes that pointer
 * back to every other function, which recovers the Target and casts it to the expected type. The
 * IntelliPrompt member list uses shared static pool fields. SetupIntelliPromptMemberListPool
 * allocates the pool, the native side fills it, and AddIntelliPromptMemberList consumes the pool
 * and then frees it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

internal partial class Module1
{
	/// <summary>
	/// Asks the service manager for the command bar manager and does nothing if the manager or its
	/// Toolbars is null. It enables or disables the command behind each link, not the link itself.
	/// </summary>
	internal static void SetAllCommandsInToolbarsEnabledProperty(bool isEnabled)
	{
		ICommandBarManager iCommandBarManager = (ICommandBarManager)ServiceManager.Instance.GetService(typeof(SCommandBarManager));
		if (iCommandBarManager != null && iCommandBarManager.Toolbars != null)
		{
			foreach (ICommandBarToolBar toolbar in iCommandBarManager.Toolbars)
			{
				foreach (ICommandLink commandLink in toolbar.CommandLinks)
				{
					commandLink.Command.Enabled = isEnabled;
				}
			}
		}
	}

	/// <summary>
	/// Sets Visible on every link of every toolbar. Docking to the top happens only when showing;
	/// hiding leaves the toolbar positions alone.
	/// </summary>
	internal static void SetAllCommandLinksInToolbarsVisibleProperty(bool isVisible)
	{
		ICommandBarManager iCommandBarManager = (ICommandBarManager)ServiceManager.Instance.GetService(typeof(SCommandBarManager));
		if (iCommandBarManager != null && iCommandBarManager.Toolbars != null)
		{
			bool firstToolbar = true;
			foreach (ICommandBarToolBar toolbar in iCommandBarManager.Toolbars)
			{
				foreach (ICommandLink commandLink in toolbar.CommandLinks)
				{
					commandLink.Visible = isVisible;
				}
				if (isVisible)
				{
					// Only the first toolbar in enumeration order passes true as the last DockTo
					// argument. Every later toolbar passes false.
					toolbar.DockTo(ToolBarDockPosition.Top, 1, 0, firstToolbar);
					if (firstToolbar)
					{
						firstToolbar = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Strips the window down for server use. It closes tool windows, turns off customizing and
	/// disables every main menu command. It keeps only the Tools, Debug and Watch Window toolbars,
	/// all hidden, and removes the rest.
	/// </summary>
	internal static void SetupCallableServerWindow()
	{
		CloseAllToolWindows();
		List<ICommandBarToolBar> toolbarsToRemove = new List<ICommandBarToolBar>();
		ICommandBarManager iCommandBarManager = (ICommandBarManager)ServiceManager.Instance.GetService(typeof(SCommandBarManager));
		if (iCommandBarManager != null)
		{
			iCommandBarManager.CustomizeEnabled = false;
			if (iCommandBarManager.MainMenuBar != null)
			{
				foreach (ICommandLink commandLink in iCommandBarManager.MainMenuBar.CommandLinks)
				{
					commandLink.Command.Enabled = false;
				}
			}
			if (iCommandBarManager.Toolbars != null)
			{
				foreach (ICommandBarToolBar toolbar in iCommandBarManager.Toolbars)
				{
					if (toolbar.Name == "Tools")
					{
						// From the Tools toolbar only the links for these four command full names
						// are dropped. The toolbar itself is then kept but hidden, without its
						// options button.
						List<ICommandLink> linksToRemove = new List<ICommandLink>();
						foreach (ICommandLink commandLink2 in toolbar.CommandLinks)
						{
							if (commandLink2.Command.FullName == "File.DefaultPreferences" || commandLink2.Command.FullName == "IO.InstrumentManager" || commandLink2.Command.FullName == "Device.FunctionObjectBrowser" || commandLink2.Command.FullName == "View.DockableMiniMap")
							{
								linksToRemove.Add(commandLink2);
							}
						}
						foreach (ICommandLink item in linksToRemove)
						{
							toolbar.CommandLinks.Remove(item);
						}
						toolbar.HasOptionsButton = false;
						toolbar.Visible = false;
						continue;
					}
					if (toolbar.Name == "Debug" || toolbar.Name == "Watch Window")
					{
						toolbar.HasOptionsButton = false;
						toolbar.Visible = false;
						continue;
					}
					// Any toolbar whose name is not Tools, Debug or Watch Window lands here and is
					// removed by name after the loop.
					toolbarsToRemove.Add(toolbar);
				}
				// Removal happens after the enumeration finishes, so the Toolbars collection is
				// not changed while the foreach is walking it. The links list above follows the
				// same pattern.
				foreach (ICommandBarToolBar item2 in toolbarsToRemove)
				{
					iCommandBarManager.Toolbars.RemoveToolBar(item2.Name);
				}
				// Runs after pruning, so the commands of the surviving toolbars start out
				// disabled. RelayoutCallableServerWindowWithDebugMode is what turns them back on.
				SetAllCommandsInToolbarsEnabledProperty(false);
			}
		}
	}

	/// <summary>
	/// Debug mode keeps open tool windows and enables every toolbar command. Leaving debug mode
	/// closes the tool windows and disables the commands again.
	/// </summary>
	internal static void RelayoutCallableServerWindowWithDebugMode(bool isDebugMode)
	{
		if (!isDebugMode)
		{
			CloseAllToolWindows();
		}
		SetAllCommandsInToolbarsEnabledProperty(isDebugMode);
	}

	/// <summary>
	/// A zero application window handle makes this a no-op. When showing, links are made visible
	/// and toolbars docked before the window call. When hiding, tool windows are closed and links
	/// hidden first.
	/// </summary>
	internal unsafe static void ShowCallableServerWindow(bool doShow)
	{
		IntPtr windowHandle = new IntPtr(SWindowManager_ApplicationWindowHandle());
		if (windowHandle != IntPtr.Zero)
		{
			if (doShow)
			{
				SetAllCommandLinksInToolbarsVisibleProperty(true);
				Agilent.Vee.Win32Interop.Win32NativeMethods.ShowWindow(windowHandle, 5);
			}
			else
			{
				CloseAllToolWindows();
				SetAllCommandLinksInToolbarsVisibleProperty(false);
				Agilent.Vee.Win32Interop.Win32NativeMethods.ShowWindow(windowHandle, 0);
			}
		}
	}

	/// <summary>
	/// The title arrives as a null-terminated 8-bit string and is converted to a managed string
	/// before it is set. Nothing happens when there is no application window handle.
	/// </summary>
	internal unsafe static void SetCallableServerMainFormTitle(sbyte* title)
	{
		IntPtr windowHandle = new IntPtr(SWindowManager_ApplicationWindowHandle());
		if (windowHandle != IntPtr.Zero)
		{
			Agilent.Vee.Win32Interop.Win32NativeMethods.SetWindowText(windowHandle, new string(title));
		}
	}

	/// <summary>
	/// The GCHandle keeps the combo box reachable for as long as the native side holds the returned
	/// pointer. pHandle must point to writable storage, because the control's window handle is
	/// stored through it.
	/// </summary>
	internal unsafe static void* DotNetComboBoxCreate(void** pHandle, void* parentHandle, void* viewId, int a, int b, int c, int d)
	{
		Agilent.Vee.UIControls.DotNetComboBox dotNetComboBox = new Agilent.Vee.UIControls.DotNetComboBox(new IntPtr(viewId), new IntPtr(parentHandle), a, b, c, d);
		*pHandle = dotNetComboBox.Handle.ToPointer();
		return GCHandle.ToIntPtr(GCHandle.Alloc(dotNetComboBox)).ToPointer();
	}

	/// <summary>
	/// A null pointer throws ArgumentNullException. A handle whose Target is null yields a null
	/// window handle instead of throwing.
	/// </summary>
	internal unsafe static void* DotNetComboBoxGetHandle(void* aDotNetControl)
	{
		if (aDotNetControl == null)
		{
			throw new ArgumentNullException("aDotNetControl");
		}
		object target = ((GCHandle)(IntPtr)aDotNetControl).Target;
		if (target != null)
		{
			return ((Control)target).Handle.ToPointer();
		}
		return null;
	}

	/// <summary>
	/// Like the other combo box setters, this throws only for a null handle pointer. Any failure
	/// inside the try, including a wrong Target type, is swallowed, so the native caller gets no
	/// error.
	/// </summary>
	internal unsafe static void DotNetComboBoxSetBounds(void* aComboBox, int a, int b, int c, int d)
	{
		if (aComboBox == null)
		{
			throw new ArgumentNullException("aComboBox");
		}
		object target = ((GCHandle)(IntPtr)aComboBox).Target;
		try
		{
			((Agilent.Vee.UIControls.DotNetComboBox)target).SetBounds(a, b, c, d);
		}
		catch (Exception)
		{
		}
	}

	internal unsafe static void DotNetComboBoxClearAllValues(void* aComboBox)
	{
		if (aComboBox == null)
		{
			throw new ArgumentNullException("aComboBox");
		}
		try
		{
			((Agilent.Vee.UIControls.DotNetComboBox)((GCHandle)(IntPtr)aComboBox).Target).Items.Clear();
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Both the handle and the text pointer are checked before the try, so either one being null
	/// reaches the caller as an exception. A failed add is ignored.
	/// </summary>
	internal unsafe static void DotNetComboBoxAddValue(void* aComboBox, sbyte* text)
	{
		if (aComboBox == null)
		{
			throw new ArgumentNullException("aComboBox");
		}
		if (text == null)
		{
			throw new ArgumentNullException("text");
		}
		try
		{
			Agilent.Vee.UIControls.DotNetComboBox dotNetComboBox = (Agilent.Vee.UIControls.DotNetComboBox)((GCHandle)(IntPtr)aComboBox).Target;
			dotNetComboBox.Items.Add(new string(text));
		}
		catch (Exception)
		{
		}
	}

	internal unsafe static void DotNetComboBoxSetCurrentValue(void* aComboBox, sbyte* text)
	{
		if (aComboBox == null)
		{
			throw new ArgumentNullException("aComboBox");
		}
		try
		{
			Agilent.Vee.UIControls.DotNetComboBox dotNetComboBox = (Agilent.Vee.UIControls.DotNetComboBox)((GCHandle)(IntPtr)aComboBox).Target;
			dotNetComboBox.SelectedItem = new string(text);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// The Font is built from the GDI font handle outside the try, so an exception from
	/// Font.FromHfont is not swallowed. Only the assignment is guarded.
	/// </summary>
	internal unsafe static void DotNetComboBoxSetFont(void* aComboBox, void* hFont)
	{
		if (aComboBox == null)
		{
			throw new ArgumentNullException("aComboBox");
		}
		if (hFont == null)
		{
			throw new ArgumentNullException("hFont");
		}
		object target = ((GCHandle)(IntPtr)aComboBox).Target;
		Font font = Font.FromHfont(new IntPtr(hFont));
		try
		{
			((Agilent.Vee.UIControls.DotNetComboBox)target).Font = font;
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Read-only is expressed by disabling the control, so a read-only combo box also ignores mouse
	/// and keyboard input.
	/// </summary>
	internal unsafe static void DotNetComboBoxSetReadonly(void* aComboBox, bool readOnly)
	{
		if (aComboBox == null)
		{
			throw new ArgumentNullException("aComboBox");
		}
		object target = ((GCHandle)(IntPtr)aComboBox).Target;
		try
		{
			((Agilent.Vee.UIControls.DotNetComboBox)target).Enabled = !readOnly;
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Color.FromArgb requires each component to be in 0 to 255. A value such as 300 throws inside
	/// the try, and the exception is swallowed, leaving the old color.
	/// </summary>
	internal unsafe static void SetDotNetComboBoxBackgroundColor(void* aComboBox, int r, int g, int b)
	{
		if (aComboBox == null)
		{
			throw new ArgumentNullException("aComboBox");
		}
		object target = ((GCHandle)(IntPtr)aComboBox).Target;
		try
		{
			Agilent.Vee.UIControls.DotNetComboBox dotNetComboBox = (Agilent.Vee.UIControls.DotNetComboBox)target;
			dotNetComboBox.BackColor = Color.FromArgb(r, g, b);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// pRect is dereferenced and the RECT is passed by value together with the device context
	/// handle.
	/// </summary>
	internal unsafe static void RenderDotNetComboBoxToDC(void* aComboBox, void* aDC, void* pRect)
	{
		if (aComboBox == null)
		{
			throw new ArgumentNullException("aComboBox");
		}
		object target = ((GCHandle)(IntPtr)aComboBox).Target;
		try
		{
			((Agilent.Vee.UIControls.DotNetComboBox)target).RenderToDC(*(Agilent.Vee.Win32Interop.RECT*)pRect, (IntPtr)aDC);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Copies nEventHandlers names out of eventHandlerNames, which must hold at least that many
	/// string pointers. The sink object is returned as a GCHandle pointer that dotNetEventDelete
	/// later disposes and frees.
	/// </summary>
	internal unsafe static void* dotNetEventNew(sbyte* pszVarName, void* idNPort, void* pAssemTypeInfopType, IUnknown* pIUnknown, int nEventHandlers, sbyte** eventHandlerNames)
	{
		string varName = new string(pszVarName);
		string[] handlerNames = new string[nEventHandlers];
		for (int i = 0; i < nEventHandlers; i++)
		{
			handlerNames[i] = new string(eventHandlerNames[i]);
		}
		return GCHandle.ToIntPtr(GCHandle.Alloc(new Agilent.Vee.UIControls.DotNetEvent(varName, new IntPtr(idNPort), new IntPtr(pAssemTypeInfopType), new IntPtr(pIUnknown), nEventHandlers, handlerNames))).ToPointer();
	}

	internal unsafe static void dotNetEventDelete(void* pEventSink)
	{
		// The Target is disposed only if it implements IDisposable. The handle is freed after it,
		// so the pointer is dead once this returns.
		IDisposable disposable = ((GCHandle)(IntPtr)pEventSink).Target as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
		}
		((GCHandle)(IntPtr)pEventSink).Free();
	}

	/// <summary>
	/// Returns true whenever Connect does not throw, including when the Target is null. Exceptions
	/// from Connect propagate to the native caller.
	/// </summary>
	internal unsafe static bool dotNetEventConnect(void* pEventSink)
	{
		bool result = true;
		if (pEventSink == null)
		{
			throw new ArgumentNullException("pEventSink");
		}
		object target = ((GCHandle)(IntPtr)pEventSink).Target;
		if (target != null)
		{
			try
			{
				((Agilent.Vee.UIControls.DotNetEvent)target).Connect();
			}
			catch (Exception)
			{
				throw;
			}
		}
		return result;
	}

	/// <summary>
	/// The name is converted and passed to Disconnect on the sink. Any exception it raises
	/// propagates, and otherwise the result is true.
	/// </summary>
	internal unsafe static bool dotNetEventDisconnect(sbyte* pszName, void* pEventSink)
	{
		bool result = true;
		if (pEventSink == null)
		{
			throw new ArgumentNullException("pEventSink");
		}
		object target = ((GCHandle)(IntPtr)pEventSink).Target;
		if (target != null)
		{
			try
			{
				Agilent.Vee.UIControls.DotNetEvent dotNetEvent = (Agilent.Vee.UIControls.DotNetEvent)target;
				string varName = new string(pszName);
				dotNetEvent.Disconnect(varName);
			}
			catch (Exception)
			{
				throw;
			}
		}
		return result;
	}

	/// <summary>
	/// Builds the same kind of name array as dotNetEventNew and adds the handlers for the named
	/// variable to an existing sink. Exceptions reach the caller.
	/// </summary>
	internal unsafe static bool dotNetEventAddEventHandlers(sbyte* pszName, void* pEventSink, int nEventHandlers, sbyte** eventHandlerNames)
	{
		bool result = true;
		if (pEventSink == null)
		{
			throw new ArgumentNullException("pEventSink");
		}
		object target = ((GCHandle)(IntPtr)pEventSink).Target;
		if (target != null)
		{
			try
			{
				Agilent.Vee.UIControls.DotNetEvent dotNetEvent = (Agilent.Vee.UIControls.DotNetEvent)target;
				string varName = new string(pszName);
				string[] handlerNames = new string[nEventHandlers];
				for (int i = 0; i < nEventHandlers; i++)
				{
					handlerNames[i] = new string(eventHandlerNames[i]);
				}
				dotNetEvent.AddEventHandlers(varName, nEventHandlers, handlerNames);
			}
			catch (Exception)
			{
				throw;
			}
		}
		return result;
	}

	/// <summary>
	/// Follows the same GCHandle pattern as DotNetComboBoxCreate. The scroll bar, text-only, modal
	/// and ignore-input flags are handed to the formula box constructor.
	/// </summary>
	internal unsafe static void* GetDotNetFormulaBox(void** pHandle, void* parentHandle, void* viewId, int a, int b, int c, int d, bool showHScrollBar, bool textOnly, bool isModal, bool ignoreInput)
	{
		Agilent.Vee.UIControls.DotNetFormulaBox dotNetFormulaBox = new Agilent.Vee.UIControls.DotNetFormulaBox(new IntPtr(viewId), new IntPtr(parentHandle), a, b, c, d, showHScrollBar, textOnly, isModal, ignoreInput);
		*pHandle = dotNetFormulaBox.Handle.ToPointer();
		return GCHandle.ToIntPtr(GCHandle.Alloc(dotNetFormulaBox)).ToPointer();
	}

	/// <summary>
	/// Unlike the combo box functions, the formula box functions treat a null handle as a silent
	/// no-op instead of throwing.
	/// </summary>
	internal unsafe static void SetDotNetFormulaFont(void* aTextBox, void* hFont)
	{
		if (aTextBox != null)
		{
			object target = ((GCHandle)(IntPtr)aTextBox).Target;
			Font font = Font.FromHfont(new IntPtr(hFont));
			try
			{
				((Agilent.Vee.UIControls.DotNetFormulaBox)target).Font = font;
			}
			catch (Exception)
			{
			}
		}
	}

	internal unsafe static void SetDotNetFormulaBounds(void* aTextBox, int a, int b, int c, int d)
	{
		if (aTextBox != null)
		{
			object target = ((GCHandle)(IntPtr)aTextBox).Target;
			try
			{
				((Control)(Agilent.Vee.UIControls.DotNetFormulaBox)target).SetBounds(a, b, c, d);
			}
			catch (Exception)
			{
			}
		}
	}

	internal unsafe static void SetDotNetFormulaText(void* aTextBox, sbyte* text)
	{
		if (aTextBox != null)
		{
			try
			{
				GCHandle gCHandle = (GCHandle)(IntPtr)aTextBox;
				((Agilent.Vee.UIControls.DotNetFormulaBox)gCHandle.Target).Text = new string(text);
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Yields false both for a null handle and when reading CanUndo fails, so the caller cannot
	/// tell an error from nothing to undo.
	/// </summary>
	internal unsafe static bool GetDotNetFormulaCanUndo(void* aTextBox)
	{
		if (aTextBox == null)
		{
			return false;
		}
		object target = ((GCHandle)(IntPtr)aTextBox).Target;
		try
		{
			return ((Agilent.Vee.UIControls.DotNetFormulaBox)target).CanUndo;
		}
		catch (Exception)
		{
			return false;
		}
	}

	internal unsafe static bool GetDotNetFormulaCanRedo(void* aTextBox)
	{
		if (aTextBox == null)
		{
			return false;
		}
		object target = ((GCHandle)(IntPtr)aTextBox).Target;
		try
		{
			return ((Agilent.Vee.UIControls.DotNetFormulaBox)target).CanRedo;
		}
		catch (Exception)
		{
			return false;
		}
	}

	internal unsafe static void DotNetFormulaUndo(void* aTextBox)
	{
		if (aTextBox != null)
		{
			object target = ((GCHandle)(IntPtr)aTextBox).Target;
			try
			{
				((Agilent.Vee.UIControls.DotNetFormulaBox)target).Undo();
			}
			catch (Exception)
			{
			}
		}
	}

	internal unsafe static void DotNetFormulaRedo(void* aTextBox)
	{
		if (aTextBox != null)
		{
			object target = ((GCHandle)(IntPtr)aTextBox).Target;
			try
			{
				((Agilent.Vee.UIControls.DotNetFormulaBox)target).Redo();
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// ReadOnly is assigned before the colors. If r is 300, FromArgb throws after ReadOnly is
	/// already set, and both colors keep their old values.
	/// </summary>
	internal unsafe static void SetDotNetFormulaReadonly(void* aTextBox, bool readOnly, int r, int g, int b, int rText, int gText, int bText)
	{
		if (aTextBox != null)
		{
			object target = ((GCHandle)(IntPtr)aTextBox).Target;
			try
			{
				Agilent.Vee.UIControls.DotNetFormulaBox dotNetFormulaBox = (Agilent.Vee.UIControls.DotNetFormulaBox)target;
				dotNetFormulaBox.ReadOnly = readOnly;
				dotNetFormulaBox.BackColor = Color.FromArgb(r, g, b);
				dotNetFormulaBox.ForeColor = Color.FromArgb(rText, gText, bText);
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Passing false still leaves the vertical scroll bar, just without a splitter. Only true adds
	/// the horizontal bar.
	/// </summary>
	internal unsafe static void ShowDotNetFormulaHScrollBar(void* aTextBox, bool bShowHScrollBar)
	{
		if (aTextBox != null)
		{
			object target = ((GCHandle)(IntPtr)aTextBox).Target;
			try
			{
				if (bShowHScrollBar)
				{
					((Agilent.Vee.UIControls.DotNetFormulaBox)target).ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.Both;
				}
				else
				{
					((Agilent.Vee.UIControls.DotNetFormulaBox)target).ScrollBarType = ActiproSoftware.SyntaxEditor.ScrollBarType.VerticalWithoutSplitter;
				}
			}
			catch (Exception)
			{
			}
		}
	}

	internal unsafe static void ShowDotNetFormulaMatchingBrackets(void* aTextBox, bool bMatchingBrackets)
	{
		if (aTextBox != null)
		{
			object target = ((GCHandle)(IntPtr)aTextBox).Target;
			try
			{
				((Agilent.Vee.UIControls.DotNetFormulaBox)target).BracketHighlightingVisible = bMatchingBrackets;
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Must be called before the native side fills the pool and before AddIntelliPromptMemberList,
	/// which frees it. Calling it again replaces the pool pointer without freeing the previous
	/// pool.
	/// </summary>
	internal unsafe static void SetupIntelliPromptMemberListPool(int size)
	{
		memberListPoolSize = size;
		// This allocates size entries of sizeof(_IntelliPromptMemberListPoolItem) bytes each. The
		// native caller fills these entries before calling AddIntelliPromptMemberList, which reads
		// exactly memberListPoolSize of them.
		memberListPool = (_IntelliPromptMemberListPoolItem*)malloc((uint)size * (uint)sizeof(_IntelliPromptMemberListPoolItem));
		memberListPoolFirst = memberListPool;
	}

	internal unsafe static void AddIntelliPromptMemberList(void* aTextBox)
	{
		// The list is built only once per pool setup. memberListPool is null after an earlier
		// call or before any setup.
		if (aTextBox != null && memberListPool != null)
		{
			IntelliPromptMemberListItem intelliPromptMemberListItem = null;
			_IntelliPromptMemberListPoolItem* poolItem = null;
			object target = ((GCHandle)(IntPtr)aTextBox).Target;
			try
			{
				Agilent.Vee.UIControls.DotNetFormulaBox dotNetFormulaBox = (Agilent.Vee.UIControls.DotNetFormulaBox)target;
				// Keys compare case-insensitively in the current culture, so names differing only
				// in case collide, and the finished list comes out in that sorted order.
				SortedDictionary<string, IntelliPromptMemberListItem> sortedDictionary = new SortedDictionary<string, IntelliPromptMemberListItem>(StringComparer.CurrentCultureIgnoreCase);
				for (int i = 0; i < memberListPoolSize; i++)
				{
					int index = i * sizeof(_IntelliPromptMemberListPoolItem);
					// Each pool entry is read at a stride of the entry's size. This stride must
					// match the per-entry size used by the malloc in SetupIntelliPromptMemberListPool.
					poolItem = (_IntelliPromptMemberListPoolItem*)((long)memberListPool + index);
					// The description is escaped so that its characters are shown as text rather
					// than read as IntelliPrompt markup.
					string description = IntelliPrompt.EscapeMarkupText(new string(poolItem->pDescription));
					sbyte* parameterList = poolItem->pParamterList;
					// A pool entry with no parameter list uses the three-argument constructor.
					// Otherwise the parameter string is passed along as well.
					if (parameterList != null)
					{
						intelliPromptMemberListItem = new IntelliPromptMemberListItem(new string(poolItem->pName), poolItem->imageIndex, description, new string(parameterList), null);
					}
					else
					{
						intelliPromptMemberListItem = new IntelliPromptMemberListItem(new string(poolItem->pName), poolItem->imageIndex, description);
					}
					try
					{
						// A duplicate key makes Add throw ArgumentException, and the catch below
						// decides which of the two items to keep.
						sortedDictionary.Add(intelliPromptMemberListItem.Text, intelliPromptMemberListItem);
						continue;
					}
					catch (ArgumentException)
					{
						IntelliPromptMemberListItem storedItem = sortedDictionary[intelliPromptMemberListItem.Text];
						// A newcomer replaces the stored item only when both have image index 4 or
						// both have 5 and the newcomer's text is shorter, or when the newcomer's
						// image index is 21. Otherwise the first item wins. For example, "abs"
						// with index 4 followed by "ABS" with index 21 leaves "ABS" stored.
						if ((intelliPromptMemberListItem.ImageIndex == 4 || intelliPromptMemberListItem.ImageIndex == 5) && intelliPromptMemberListItem.ImageIndex == storedItem.ImageIndex && intelliPromptMemberListItem.Text.Length < storedItem.Text.Length)
						{
							sortedDictionary[intelliPromptMemberListItem.Text] = intelliPromptMemberListItem;
						}
						else if (intelliPromptMemberListItem.ImageIndex == 21)
						{
							sortedDictionary[intelliPromptMemberListItem.Text] = intelliPromptMemberListItem;
						}
						continue;
					}
				}
				// The dictionary values are copied in key order into an array, so the member list
				// receives the items already sorted.
				IntelliPromptMemberListItem[] items = new IntelliPromptMemberListItem[sortedDictionary.Count];
				sortedDictionary.Values.CopyTo(items, 0);
				dotNetFormulaBox.IntelliPrompt.MemberList.AddRange(items);
			}
			catch (Exception)
			{
			}
			// The pool is freed and nulled even when building the list failed. A second call
			// without a new SetupIntelliPromptMemberListPool therefore does nothing, because of
			// the memberListPool != null check.
			free(memberListPool);
			memberListPool = null;
		}
	}

	/// <summary>
	/// Each call appends one escaped description to the parameter info list. Null handle or text is
	/// ignored, as is any failure.
	/// </summary>
	internal unsafe static void AddIntelliPromptInfoTip(void* aTextBox, sbyte* itemDesc)
	{
		if (aTextBox != null && itemDesc != null)
		{
			string text = null;
			object target = ((GCHandle)(IntPtr)aTextBox).Target;
			try
			{
				Agilent.Vee.UIControls.DotNetFormulaBox dotNetFormulaBox = (Agilent.Vee.UIControls.DotNetFormulaBox)target;
				text = IntelliPrompt.EscapeMarkupText(new string(itemDesc));
				dotNetFormulaBox.IntelliPrompt.ParameterInfo.Info.Add(text);
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Clears every line indicator in the document, not only the error ones, and skips the clear
	/// when the collection is null.
	/// </summary>
	internal unsafe static void HideDotNetFormulaErrorTips(void* aTextBox)
	{
		if (aTextBox != null)
		{
			object target = ((GCHandle)(IntPtr)aTextBox).Target;
			try
			{
				if (((Agilent.Vee.UIControls.DotNetFormulaBox)target).Document.LineIndicators != null)
				{
					((Agilent.Vee.UIControls.DotNetFormulaBox)target).Document.LineIndicators.Clear();
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
