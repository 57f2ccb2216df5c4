/*
 * Exposes static functions through which native code creates and drives three kinds of managed
 * WinForms control: a formula editor (DotNetFormulaBox), a list (DotNetListView) and a rich text
 * editor (DotNetTextBox). The creation functions build the control, write its window handle
 * through an out pointer and return a GCHandle as an opaque void*. Later calls take that pointer
 * back, recover the control from the handle's Target, cast it and forward the request. Most
 * functions ignore a null pointer, swallow exceptions and return a sentinel such as -1, false or
 * null. The control stays reachable through its handle until ReleaseDotNetObject frees it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using Agilent.Vee.Win32Interop;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.UIControls;
using ActiproSoftware.SyntaxEditor;

internal partial class Module1
{
    /// <summary>
    /// Closes the formula box's parameter-info tip and cancels its member list. A null pointer is
    /// ignored. If the target is not a DotNetFormulaBox, the cast throws and the exception is
    /// swallowed.
    /// </summary>
    unsafe internal static void HideDotNetFormulaIntelliWindows(void* aTextBox)
    {
        if (aTextBox == null)
        {
            return;
        }
        DotNetFormulaBox dotNetFormulaBox;
        // The pointer is the IntPtr form of a GCHandle, of the kind GCHandle.ToIntPtr produces in
        // the creation functions below; converting it back yields the same handle, whose Target is
        // the managed control.
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            dotNetFormulaBox = (DotNetFormulaBox)dotNetObj;
            dotNetFormulaBox.IntelliPrompt.ParameterInfo.Hide();
            dotNetFormulaBox.IntelliPrompt.MemberList.Abort();
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Inserts the ANSI text head in front of the current selection of the formula box's selected
    /// view, with an empty trailing string, so only the left side of the selection gets text. The
    /// as cast yields null for a target of another type; the resulting NullReferenceException is
    /// swallowed.
    /// </summary>
    unsafe internal static void AddIntelliPromptEquationHead(void* aTextBox, sbyte* head)
    {
        if (aTextBox == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            (dotNetObj as DotNetFormulaBox).SelectedView.InsertSurroundingText(new string(head), string.Empty);
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// AddIntelliPromptMemberItemDescription: Sets the description of the selected intelliprompt member list item.
    /// </summary>
    unsafe internal static void AddIntelliPromptMemberItemDescription(void* aTextBox, sbyte* itemDesc)
    {
        if (aTextBox == null || itemDesc == null)
        {
            return;
        }
        DotNetFormulaBox dotNetFormulaBox;
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            dotNetFormulaBox = (DotNetFormulaBox)dotNetObj;
            // The text is escaped so that characters IntelliPrompt would read as markup appear
            // literally in the description. If the member list has no selected item, the access
            // throws and the exception is swallowed.
            dotNetFormulaBox.IntelliPrompt.MemberList.SelectedItem.Description = ActiproSoftware.SyntaxEditor.IntelliPrompt.EscapeMarkupText(new string(itemDesc));
        }
        catch (Exception ex)
        {
        }
    }

    #region ListView calls
    /// <param name="pHandle"> The returned window handle for DotNetListView</param> 
    /// <param name="parentHandle"> Parent window handle </param>
    /// <param name="viewId">Pointer to an ICanvasListView object on the C++ side</param> 
    unsafe internal static void* GetDotNetListView(void** pHandle, void* parentHandle, void* viewId, int a, int b, int c, int d, bool showHScrollBar)
    {
        // The four integers and the scroll-bar flag go to the constructor unchanged, together with
        // the native view pointer and the parent window.
        DotNetListView listViewBox = new DotNetListView((IntPtr)viewId, (IntPtr)parentHandle, a, b, c, d, showHScrollBar);

        *pHandle = listViewBox.Handle.ToPointer();
        // A normal GCHandle keeps the list reachable from the garbage collector while native code
        // holds only the returned pointer; it stays allocated until ReleaseDotNetObject frees it.
        GCHandle hndl = GCHandle.Alloc(listViewBox);

        return (GCHandle.ToIntPtr(hndl).ToPointer());
    }

    /// <summary>
    /// The four integers are forwarded in the same order to the control's SetBounds; nothing is
    /// checked here.
    /// </summary>
    unsafe internal static void SetDotNetListViewBounds(void* aListView, int a, int b, int c, int d)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            (dotNetObj as DotNetListView).SetBounds(a, b, c, d);
        }
        catch (Exception ex)
        {
        }
    }

    unsafe internal static void SetDotNetListViewFont(void* aListView, void* hFont)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        // Font.FromHfont builds a new managed Font from the GDI font handle. This call sits
        // outside the try, so an exception it raises reaches the native caller instead of being
        // swallowed.
        Font font = Font.FromHfont((IntPtr)hFont);
        try
        {
            DotNetListView listBox = (DotNetListView)dotNetObj;
            listBox.Font = font;
            listBox.Refresh();
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Returns a new GDI bitmap of the list's rendered contents, or null. GetHbitmap creates a GDI
    /// object separate from the managed Bitmap, so the native side owns the returned handle and
    /// must delete it.
    /// </summary>
    unsafe internal static void* DotNetListViewPrintToBitmap(void* aListView)
    {
        if (aListView == null)
        {
            return (null);
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            // The native caller receives a GDI bitmap handle. This pointer is null when the handle
            // is null or rendering fails. The managed bitmap is disposed once the handle is made.
            using (Bitmap bitmap = ((DotNetListView)dotNetObj).RenderToBitmap())
                return (bitmap.GetHbitmap().ToPointer());

        }
        catch (Exception e)
        {
            return null;
        }
    }

    /// <summary>
    /// Returns SelectedIndices[0], or -1 when nothing is selected. A null pointer or an exception
    /// also gives -1, so the caller cannot tell an empty selection from a failure.
    /// </summary>
    unsafe internal static int GetFirstHighlightedLineIndex(void* aListView)
    {
        if (aListView == null)
        {
            return (-1);
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            return ((((DotNetListView)dotNetObj).SelectedIndices.Count > 0) ? ((DotNetListView)dotNetObj).SelectedIndices[0] : -1);

        }
        catch (Exception e)
        {
            return -1;
        }
    }

    /// <summary>
    /// Returns the total item count, or -1 for a null pointer or a failure; an empty list returns
    /// 0.
    /// </summary>
    unsafe internal static int GetDotNetListViewSize(void* aListView)
    {
        if (aListView == null)
        {
            return (-1);
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            return (((DotNetListView)dotNetObj).Items.Count);
        }
        catch (Exception e)
        {
            return -1;
        }
    }

    /// <summary>
    /// Returns how many items are selected, or -1 for a null pointer or a failure. Adding one gives
    /// the buffer size that GetCurrentSelectedIndices requires.
    /// </summary>
    unsafe internal static int GetDotNetListViewSelectedSize(void* aListView)
    {
        if (aListView == null)
        {
            return (-1);
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            return (((DotNetListView)dotNetObj).SelectedItems.Count);
        }
        catch (Exception e)
        {
            return -1;
        }
    }

    /// <summary>
    /// Forwards index unchanged to HighlightAtLine; how an out-of-range index is handled is decided
    /// there, and any exception is swallowed.
    /// </summary>
    unsafe internal static void HighlightItemAtLine(void* aListView, int index)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            ((DotNetListView)dotNetObj).HighlightAtLine(index);
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Forwards to the control's MoveToTopLine; a null pointer or an exception leaves the list
    /// unchanged.
    /// </summary>
    unsafe internal static void MoveToTopLine(void* aListView)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            ((DotNetListView)dotNetObj).MoveToTopLine();
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Forwards to MoveToNextLine, with the same null and exception handling as MoveToTopLine.
    /// </summary>
    unsafe internal static void MoveToNextLine(void* aListView)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            ((DotNetListView)dotNetObj).MoveToNextLine();
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Forwards to MoveToPreLine, with the same null and exception handling as MoveToTopLine.
    /// </summary>
    unsafe internal static void MoveToPreLine(void* aListView)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            ((DotNetListView)dotNetObj).MoveToPreLine();
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Inserts the ANSI string content as a new item at lineNum through InsertItemAtPos.
    /// </summary>
    unsafe internal static void InsertItemAtIndex(void* aListView, int lineNum, sbyte* content)
    {
        if (aListView == null)
        {
            return;
        }
        // The conversion reads bytes up to the first zero byte and runs before the try, so an
        // exception here reaches the caller. In UpdateItemContent the same conversion sits inside
        // the try.
        string itemStr = new string(content);
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            ((DotNetListView)dotNetObj).InsertItemAtPos(lineNum, itemStr);
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Removes the item at lineNum through the control's DeleteItemAtIndex; exceptions are
    /// swallowed.
    /// </summary>
    unsafe internal static void DeleteItemAtIndex(void* aListView, int lineNum)
    {
        if (aListView == null)
        {
            return;
        }

        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            ((DotNetListView)dotNetObj).DeleteItemAtIndex(lineNum);
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Replaces the text of the item at lineNum through EditItemContent.
    /// </summary>
    unsafe internal static void UpdateItemContent(void* aListView, int lineNum, sbyte* content)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            string itemStr = new string(content);
            ((DotNetListView)dotNetObj).EditItemContent(lineNum, itemStr);
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Returns the item text at aPos as a native ANSI string from MarshalAndCopyStringToAnsi, or
    /// null for a null list pointer or a failure.
    /// </summary>
    unsafe internal static sbyte* GetItemTextAt(void* aListView, int aPos)
    {
        if (aListView == null)
        {
            return (null);
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            return (MarshalAndCopyStringToAnsi(((DotNetListView)dotNetObj).GetItemTextAt(aPos)));
        }
        catch (Exception e)
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the control's LastHighlightItem, or -1 for a null pointer or a failure.
    /// </summary>
    unsafe internal static int GetLastHighlightLine(void* aListView)
    {
        if (aListView == null)
        {
            return -1;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        object dotNetObj = hndl.Target;
        try
        {
            return (((DotNetListView)dotNetObj).LastHighlightItem);
        }
        catch (Exception e)
        {
            return -1;
        }
    }

    /// <summary>
    /// Fills indexArray with the selected indices in SelectedIndices order and then a -1
    /// terminator. For example, with items 2, 5 and 7 selected and size 4, the array becomes [2, 5,
    /// 7, -1].
    /// </summary>
    unsafe internal static void GetCurrentSelectedIndices(void* aListView, int* indexArray, int size)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        // This cast sits outside the try, so a target of another type throws to the caller instead
        // of being swallowed.
        DotNetListView dotNetObj = (DotNetListView)hndl.Target;
        try
        {
            int i, selectedItemNum = dotNetObj.SelectedIndices.Count;
            // The buffer must hold exactly the selected count plus one. Any other size, such as 5
            // for three selections, leaves the array untouched, and the caller gets no error.
            if (selectedItemNum + 1 == size)
            {
                for (i = 0; i < selectedItemNum; i++)
                {
                    *(indexArray + i) = dotNetObj.SelectedIndices[i];
                }
                *(indexArray + selectedItemNum) = -1;
            }
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Switches read-only mode and repaints. Whatever readOnly is, the border is always Fixed3D,
    /// unlike the text-box version further down.
    /// </summary>
    unsafe internal static void SetDotNetListViewReadonly(void* aListView, bool readOnly)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        DotNetListView dotNetListView = (DotNetListView)hndl.Target;
        try
        {
            // ReadOnly is assigned first, so it is already set when BuildColors runs.
            dotNetListView.ReadOnly = readOnly;
            dotNetListView.BuildColors();
            dotNetListView.BorderStyle = BorderStyle.Fixed3D;
            dotNetListView.Invalidate();
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// The six arguments are color indices, not RGB components. They are passed to UpdateColors in
    /// the same order; how they map to colors is decided there.
    /// </summary>
    unsafe internal static void SetDotNetListViewColors(void* aListView, int backColorIdx, int foreColorIdx, int hlBackColorIdx, int hlForeColorIdx, int runBackColorIdx, int runForeColorIdx)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        DotNetListView dotNetListView = (DotNetListView)hndl.Target;
        try
        {
            dotNetListView.UpdateColors(backColorIdx, foreColorIdx, hlBackColorIdx, hlForeColorIdx, runBackColorIdx, runForeColorIdx);
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Forwards to SetFocusToSelf; a null pointer does nothing.
    /// </summary>
    unsafe internal static void SetFocusToDotNetListView(void* aListView)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        DotNetListView dotNetObj = (DotNetListView)hndl.Target;
        try
        {
            dotNetObj.SetFocusToSelf();
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Returns the control's IsMultiSelected result, or false for a null pointer or a failure.
    /// </summary>
    unsafe internal static bool IsMultiSelected(void* aListView)
    {
        if (aListView == null)
        {
            return false;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        DotNetListView dotNetListView = (DotNetListView)hndl.Target;
        try
        {
            return (dotNetListView.IsMultiSelected());
        }
        catch (Exception e)
        {
            return false;
        }
    }

    /// <summary>
    /// Control.Refresh invalidates the control and repaints it at once, instead of waiting for a
    /// later paint message.
    /// </summary>
    unsafe internal static void RefreshDotNetListView(void* aListView)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        DotNetListView dotNetListView = (DotNetListView)hndl.Target;
        try
        {
            dotNetListView.Refresh();
        }
        catch (Exception e)
        {
        }
    }

    unsafe internal static void SetDotNetListViewDrawMode(void* aListView, int drawMode)
    {
        if (aListView == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        DotNetListView dotNetListView = (DotNetListView)hndl.Target;
        try
        {
            // A value of 0 or 1 selects an owner-drawn mode. Any other value, for example 2 or -1,
            // falls back to Normal, where the system draws the items.
            switch (drawMode)
            {
                case 0:// (0) Every item has the same height.
                    dotNetListView.DrawMode = DrawMode.OwnerDrawFixed;
                    break;
                case 1:  // (1) Each item can be a different height.
                    dotNetListView.DrawMode = DrawMode.OwnerDrawVariable;
                    break;
                default:
                    dotNetListView.DrawMode = DrawMode.Normal;
                    break;
            }

            // Invalidate requests a repaint, so existing items are redrawn in the new mode.
            dotNetListView.Invalidate();
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Returns true only when at least one item is selected, the selection is not multiple, and
    /// SelectedIndex differs from DefaultItemIndex. For example, a single selection on the default
    /// item gives false. A null pointer or a failure also gives false.
    /// </summary>
    unsafe internal static bool IsSingleTransSelected(void* aListView)
    {
        if (aListView == null)
        {
            return false;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aListView;
        DotNetListView dotNetObj = (DotNetListView)hndl.Target;
        try
        {
            return ((dotNetObj.SelectedItems.Count > 0) && (!dotNetObj.IsMultiSelected())
                                          && (dotNetObj.SelectedIndex != dotNetObj.DefaultItemIndex));
        }
        catch (Exception e)
        {
            return false;
        }
    }
    #endregion

    #region Editor Call
    /// <summary>
    /// Follows the same creation pattern as GetDotNetListView. The flags go to the constructor, and
    /// later calls here branch on the box's TextOnly property to choose plain text or RTF.
    /// </summary>
    unsafe internal static void* GetDotNetTextBox(void** pHandle, void* parentHandle, void* viewId, int a, int b, int c, int d, bool showHScrollBar, bool textOnly, bool isModal, bool ignoreInput)
    {
        DotNetTextBox windowTextBox = new DotNetTextBox((IntPtr)viewId, (IntPtr)parentHandle, a, b, c, d, showHScrollBar, textOnly, isModal, ignoreInput);

        *pHandle = windowTextBox.Handle.ToPointer();
        GCHandle hndl = GCHandle.Alloc(windowTextBox);

        return (GCHandle.ToIntPtr(hndl).ToPointer());
    }

    /// <summary>
    /// Frees the GCHandle returned by a creation function, so the control is no longer held alive
    /// through it. The control itself is not disposed here, and the pointer must not be passed to
    /// any function here afterwards.
    /// </summary>
    unsafe internal static void ReleaseDotNetObject(void* obj)
    {
        if (obj != null)
        {
            GCHandle hndl = (GCHandle)(IntPtr)obj;
            hndl.Free();
        }
    }

    /// <summary>
    /// Accepts a pointer to any control kind, because it casts only to Control. It returns null for
    /// a null pointer or a null Target. The cast is not guarded, so a target that is not a Control
    /// throws to the caller.
    /// </summary>
    unsafe internal static void* GetDotNetWindowHandle(void* aDotNetControl)
    {
        if (aDotNetControl == null)
        {
            return (null);
        }

        GCHandle hndl = (GCHandle)(IntPtr)aDotNetControl;
        object dotNetObj = hndl.Target;
        if (dotNetObj != null)
        {
            return (((Control)dotNetObj).Handle.ToPointer());
        }
        return (null);
    }

    /// <summary>
    /// Forwards the four integers unchanged to the text box's SetBounds.
    /// </summary>
    unsafe internal static void SetDotNetTextBoxBounds(void* aTextBox, int a, int b, int c, int d)
    {
        if (aTextBox == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            ((DotNetTextBox)dotNetObj).SetBounds(a, b, c, d);
        }
        catch (Exception ex)
        {
        }
    }

    unsafe internal static void SetDotNetWindowText(void* aTextBox, sbyte* text)
    {
        if (aTextBox == null)
        {
            return;
        }
        try
        {
            GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
            DotNetTextBox dotNetTextBox = (DotNetTextBox)hndl.Target;
            // A plain-text box takes the bytes as Text. A formatted box first tries them as RTF.
            if (dotNetTextBox.TextOnly)
            {
                dotNetTextBox.Text = new string(text);
            }
            else
            {
                try
                {
                    dotNetTextBox.Rtf = new string(text);
                }
                catch (System.ArgumentException ae)
                {
                    dotNetTextBox.Text = new string(text);
                    dotNetTextBox.IsOldStyle = true;
                }
            }
        }
        catch (Exception ex)
        {
        }
    }

    unsafe internal static void SetDotNetWindowFont(void* aTextBox, void* hFont)
    {
        if (aTextBox == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        Font font = Font.FromHfont((IntPtr)hFont);
        try
        {
            DotNetTextBox dotNetTextBox = (DotNetTextBox)dotNetObj;
            // The font is applied only to plain-text or old-style boxes. A formatted RTF box
            // disposes the new Font unused.
            if (dotNetTextBox.TextOnly || dotNetTextBox.IsOldStyle)
            {
                dotNetTextBox.Font = font;
                // After the font is applied, an old-style box calls UpdateVEEModel and clears
                // IsOldStyle. A later font call on the same formatted box therefore takes the
                // dispose branch.
                if (dotNetTextBox.IsOldStyle)
                {
                    dotNetTextBox.UpdateVEEModel();
                    dotNetTextBox.IsOldStyle = false;
                }
            }
            else
            {
                font.Dispose();
            }
        }
        catch (Exception ex)
        {
        }
    }

    unsafe internal static void SetDotNetTextBoxFontAndColor(void* aTextBox)
    {
        if (aTextBox == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            DotNetTextBox dotNetEditorBox = (DotNetTextBox)dotNetObj;
            IntPtr handle = dotNetEditorBox.Handle;
            Win32NativeMethods.SendMessage(handle, 0x43f, 0, 0);

            // The dialog opens modally with color choices, preloaded with the selection's current
            // font and color. Both are written back to the selection only when the dialog is not
            // cancelled.
            FontDialog dialog = new FontDialog();
            dialog.ShowColor = true;
            dialog.Font = dotNetEditorBox.SelectionFont;
            Color currentColor = dotNetEditorBox.SelectionColor;
            dialog.Color = currentColor;

            if (dialog.ShowDialog() != DialogResult.Cancel)
            {
                dotNetEditorBox.SelectionFont = dialog.Font;
                dotNetEditorBox.SelectionColor = dialog.Color;
            }
            dialog.Dispose();
        }
        catch (Exception ex)
        {
        }
    }

    unsafe internal static void ShowDotNetTextBoxHScrollBar(void* aTextBox, bool bShowHScrollBar)
    {
        if (aTextBox == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            // true shows both scroll bars; false leaves only the vertical one.
            if (bShowHScrollBar)
                ((DotNetTextBox)dotNetObj).ScrollBars = RichTextBoxScrollBars.Both;
            else
                ((DotNetTextBox)dotNetObj).ScrollBars = RichTextBoxScrollBars.Vertical;
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Replaces the current selection with text, as plain text in a TextOnly box and as RTF
    /// otherwise. Only ArgumentException is caught here; other exceptions, such as a failed cast,
    /// reach the caller after the finally block runs.
    /// </summary>
    unsafe internal static void InsertDotNetTextBoxWithString(void* aTextBox, string text)
    {
        if (aTextBox == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        // Declared outside the try with null, so the catch and finally blocks can tell whether the
        // cast succeeded.
        DotNetTextBox dotNetTextBox = null;
        try
        {
            dotNetTextBox = (DotNetTextBox)dotNetObj;
            if (dotNetTextBox.TextOnly)
            {
                dotNetTextBox.SelectedText = text;
            }
            else
            {
                dotNetTextBox.SelectedRtf = text;
            }
        }
        catch (System.ArgumentException ae)
        {
            try
            {
                // When SelectedRtf rejects the string, a formatted box gets the same text as plain
                // SelectedText, provided it is not null.
                if ((dotNetTextBox != null) && (text != null))
                {
                    if (!dotNetTextBox.TextOnly)
                    {
                        dotNetTextBox.SelectedText = text;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        finally
        {
            // Runs whether or not the insertion succeeded, so focus returns to the box's window
            // whenever the cast worked.
            if (dotNetTextBox != null)
            {
                IntPtr handle;
                handle = dotNetTextBox.Handle;
                Win32NativeMethods.SetFocus(handle);
            }
        }
    }

    /// <summary>
    /// Reads the whole file into one string and inserts it through InsertDotNetTextBoxWithString,
    /// which also handles a null box pointer.
    /// </summary>
    unsafe internal static void InsertDotNetTextBoxWithFile(void* aTextBox, sbyte* fileName)
    {
        StreamReader streamReader = null;
        string errorMsg;
        string text = null;

        try
        {
            streamReader = new StreamReader(new string(fileName));
            text = streamReader.ReadToEnd();
        }
        catch (Exception ex)
        {
            errorMsg = ex.Message;
            if (!string.IsNullOrEmpty(errorMsg))
            {
                VeerunNativeMethods.reportCaution(errorMsg);
            }
            return;
        }

        InsertDotNetTextBoxWithString(aTextBox, text);

        // The reader is closed only after the insertion has finished.
        if (streamReader != null)
        {
            streamReader.Close();
        }
    }

    /// <summary>
    /// Converts the ANSI text and forwards it to InsertDotNetTextBoxWithString.
    /// </summary>
    unsafe internal static void InsertDotNetTextBox(void* aTextBox, sbyte* pszText)
    {
        string text = new string(pszText);
        InsertDotNetTextBoxWithString(aTextBox, text);
    }

    unsafe internal static void SetDotNetTextBoxReadonly(void* aTextBox, bool readOnly, int r, int g, int b, int rText, int gText, int bText)
    {
        if (aTextBox == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            DotNetTextBox dotNetTextBox = (DotNetTextBox)dotNetObj;
            dotNetTextBox.ReadOnly = readOnly;
            // When setting ReadOnly to true on a formatted box, the borders will be hidden.

            if (readOnly && (!dotNetTextBox.TextOnly))
            {
                dotNetTextBox.BorderStyle = BorderStyle.None;
            }

            else
            {
                dotNetTextBox.BorderStyle = BorderStyle.Fixed3D;
            }
            // Color.FromArgb throws for any component outside 0–255. The exception is swallowed
            // after ReadOnly and the border have already changed.
            dotNetTextBox.BackColor = Color.FromArgb(r, g, b);
            dotNetTextBox.ForeColor = Color.FromArgb(rText, gText, bText);
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Sets only the background color; the components follow the same 0–255 rule as in
    /// SetDotNetTextBoxReadonly.
    /// </summary>
    unsafe internal static void SetDotNetTextBoxBackgroundColor(void* aTextBox, int r, int g, int b)
    {
        if (aTextBox == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            DotNetTextBox dotNetTextBox = (DotNetTextBox)dotNetObj;
            dotNetTextBox.BackColor = Color.FromArgb(r, g, b);
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Forwards to the box's UpdateVEEModel; a null pointer or an exception does nothing.
    /// </summary>
    unsafe internal static void DotNetTextBoxUpdateVEEModel(void* aTextBox)
    {
        if (aTextBox == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            ((DotNetTextBox)dotNetObj).UpdateVEEModel();
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Returns CanUndo, or false for a null pointer or a failure.
    /// </summary>
    unsafe internal static bool GetDotNetWindowCanUndo(void* aTextBox)
    {
        if (aTextBox == null)
        {
            return false;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            return (((DotNetTextBox)dotNetObj).CanUndo);
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns CanRedo, or false for a null pointer or a failure.
    /// </summary>
    unsafe internal static bool GetDotNetWindowCanRedo(void* aTextBox)
    {
        if (aTextBox == null)
        {
            return false;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            return (((DotNetTextBox)dotNetObj).CanRedo);
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    /// <summary>
    /// Undoes the last edit through the box's Undo; exceptions are swallowed.
    /// </summary>
    unsafe internal static void DotNetWindowUndo(void* aTextBox)
    {
        if (aTextBox == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            ((DotNetTextBox)dotNetObj).Undo();
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Redoes the last undone edit through the box's Redo; exceptions are swallowed.
    /// </summary>
    unsafe internal static void DotNetWindowRedo(void* aTextBox)
    {
        if (aTextBox == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            ((DotNetTextBox)dotNetObj).Redo();
        }
        catch (Exception ex)
        {
        }
    }

    /// <summary>
    /// Draws the box's text into the native device context aDC inside the rectangle that pRect
    /// points to.
    /// </summary>
    unsafe internal static void RenderDotNetTextBoxToDC(void* aTextBox, void* aDC, void* pRect)
    {
        if (aTextBox == null)
        {
            return;
        }
        GCHandle hndl = (GCHandle)(IntPtr)aTextBox;
        object dotNetObj = hndl.Target;
        try
        {
            DotNetTextBox dotNetTextBox = (DotNetTextBox)dotNetObj;
            // FormatRangeDone is called both before and after the single FormatRange call, so each
            // render starts and ends in the same state.
            dotNetTextBox.FormatRangeDone();

            int nPageStart = 0;
            // The range always runs from character 0 to TextLength. For example, 120 characters
            // give the range 0–120, passed in one call with no loop over pages.
            int nTotalLen = dotNetTextBox.TextLength;
            IntPtr handle = (IntPtr)aDC;
            // pRect is read as a native RECT and passed by value, so the caller's rectangle is not
            // changed.
            dotNetTextBox.FormatRange(*(RECT*)pRect, handle, nPageStart, nTotalLen);
            dotNetTextBox.FormatRangeDone();
        }
        catch (Exception ex)
        {
        }
    }

    #endregion

}
