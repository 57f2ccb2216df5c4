using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Drawing;
using System.Windows.Forms;
internal partial class Module1
{
    /// Return Type: int
    ///p0: int
    [DllImportAttribute("msvcrt.dll", EntryPoint = "_get_osfhandle", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity()]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    public static extern int _get_osfhandle(int p0);

    /// <summary>
    /// Produces RTF text from either RTF or plain input, with the given font and colour applied.
    /// The result is written to *pRTF as a string allocated by MarshalAndCopyStringToAnsi. Nothing
    /// is written when text or pRTF is null.
    /// </summary>
    internal static unsafe void ConvertTextToRTF(sbyte* text, void* hFont, int r, int g, int b, sbyte** pRTF)
    {
        if ((text != null) && (pRTF != null))
        {
            Agilent.Vee.UIControls.DotNetTextBox rtBox = new Agilent.Vee.UIControls.DotNetTextBox(IntPtr.Zero, IntPtr.Zero, 0, 0, 0, 0, false, false, false, false);
            string textStr, plainStr, rtf;
            Font font = Font.FromHfont(new IntPtr((void*) hFont));
            Color color = Color.FromArgb(r, g, b);
            try{
                // The text is first treated as RTF. If the RichTextBox rejects it as malformed
                // with an ArgumentException, it is loaded again as plain text, so any input yields
                // RTF output.
                rtf = new string(text);
                rtBox.Rtf = rtf;
            }
            catch (ArgumentException){
                plainStr = new string(text);
                rtBox.Text = plainStr;
            }

            // Font and colour are applied after the content is loaded, so they override any
            // formatting the incoming RTF carried.
            rtBox.Font = font;
            rtBox.Select(0, rtBox.TextLength);
            rtBox.SelectionColor = color;
            // Reading Rtf back serialises the control's current content with the font and colour
            // just applied.
            textStr = rtBox.Rtf;
            rtBox.Dispose();
            font.Dispose();
            *pRTF = MarshalAndCopyStringToAnsi(textStr);
        }
    }

    /// <summary>
    /// Null arguments are passed on as empty strings, so the report is always sent with three
    /// non-null values.
    /// </summary>
    internal static unsafe void excptnSendErrorReport(sbyte* pathToMinidump,
                sbyte* errorInfo, sbyte* versionInfo)
    {
        string s1 = String.Empty;
        if (pathToMinidump != null) {
            s1 = new string(pathToMinidump);
        }
        string s2 = String.Empty;
        if (errorInfo != null) {
            s2 = new string(errorInfo);
        }
        string s3 = String.Empty;
        if (versionInfo != null) {
            s3 = new string(versionInfo);
        }
        Agilent.Vee.ErrorManagement.ErrorReporter.SendReport(s1, s2, s3);
    }


    /// <summary>
    /// Copies the native header into a managed array and returns 1 when VeeZipStream accepts it as
    /// a valid header, 0 otherwise. The buffer must hold at least headerLength readable bytes.
    /// </summary>
    internal static unsafe int veezipValidateHeader(byte* buffer, int headerLength)
    {
        // A negative headerLength throws here while the array is being allocated.
        byte[] headerBuffer = new byte[headerLength];
        for (int i = 0; i < headerBuffer.Length; i++)
        {
            headerBuffer[i] = buffer[i];
        }
        if (Agilent.Vee.FileUtils.VeeZipStream.IsValidVeeZipHeader(headerBuffer) == false)
            return 0;
        else
            return 1;
    }

    internal static unsafe void* veezipOpen(int fileDescriptor, sbyte* pszMode)
    {
        System.IO.Compression.CompressionMode compressionMode;
        System.IO.FileAccess fileAccess;
        string mode = new string(pszMode);
        // Only "wb" and "rb" are accepted, compared without regard to case. Any other mode returns
        // null before the descriptor is touched, so no handle or stream is created.
        if (mode.ToLower().Equals("wb"))
        {
            fileAccess = System.IO.FileAccess.Write;
            compressionMode = System.IO.Compression.CompressionMode.Compress;
        }
        else if (mode.ToLower().Equals("rb"))
        {
            fileAccess = System.IO.FileAccess.Read;
            compressionMode = System.IO.Compression.CompressionMode.Decompress;
        }
        else
        {
            return null;
        }

        // _get_osfhandle turns the C runtime file descriptor into the Win32 handle the FileStream
        // needs. The SafeFileHandle is created as owning, so closing the stream closes that Win32
        // handle as well.
        Microsoft.Win32.SafeHandles.SafeFileHandle sfH = new Microsoft.Win32.SafeHandles.SafeFileHandle(new IntPtr(_get_osfhandle(fileDescriptor)), true);
        System.IO.Stream iStream = new System.IO.FileStream(sfH, fileAccess);
        Agilent.Vee.FileUtils.VeeZipStream zipStrm = new Agilent.Vee.FileUtils.VeeZipStream(iStream, compressionMode);
        // A normal GCHandle keeps the zip stream reachable while native code holds only the
        // pointer. The native side must pass this pointer to veezipClose, which frees the handle;
        // without that call the stream and the file stay open.
        GCHandle handle = GCHandle.Alloc(zipStrm);
        return ((IntPtr)handle).ToPointer();
    }

    internal static unsafe int veezipRead(void* veezipStreamHandle, void* buffer, uint count)
    {
        GCHandle handle = (GCHandle)(IntPtr)veezipStreamHandle;
        Agilent.Vee.FileUtils.VeeZipStream zipStrm = (Agilent.Vee.FileUtils.VeeZipStream)handle.Target;
        byte[] bufferBytes = new byte[count];
        // The return value is the number of bytes actually decompressed and may be less than
        // count. Zero marks the end of the stream.
        int numBytes = zipStrm.Read(bufferBytes, 0, (int)count);
        System.IntPtr ptr = (IntPtr)buffer;
        // Copies the full count bytes back even when Read returned fewer, so the bytes past
        // numBytes in the native buffer are overwritten with zeros. Callers must rely on the
        // returned count, not on the buffer contents.
        System.Runtime.InteropServices.Marshal.Copy(bufferBytes, 0, ptr, (int)count);
        return numBytes;
    }

    internal static unsafe void veezipWrite(void* veezipStreamHandle, void* buffer, uint count)
    {
        GCHandle handle = (GCHandle)(IntPtr)veezipStreamHandle;
        Agilent.Vee.FileUtils.VeeZipStream zipStrm = (Agilent.Vee.FileUtils.VeeZipStream)handle.Target;
        byte[] bufferBytes = new byte[count];
        // The native buffer must hold at least count bytes. A count above int.MaxValue becomes
        // negative after the cast and fails.
        Marshal.Copy((IntPtr)buffer, bufferBytes, 0, (int)count);
        zipStrm.Write(bufferBytes, 0, (int)count);
    }

    internal static unsafe void veezipClose(void* veezipStreamHandle)
    {
        GCHandle handle = (GCHandle)(IntPtr)veezipStreamHandle;
        try
        {
            Agilent.Vee.FileUtils.VeeZipStream zipStrm = (Agilent.Vee.FileUtils.VeeZipStream)handle.Target;
            // Flush runs before Close so buffered compressed data reaches the file before the
            // stream and its file handle are released.
            zipStrm.Flush();
            zipStrm.Close();
        }
        finally
        {
            // Free runs in finally so the handle is released even if Flush or Close throws. After
            // this call the pointer held by native code is invalid and must not be passed to
            // veezipRead, veezipWrite or veezipClose again.
            handle.Free();
        }
    }

    internal static unsafe sbyte* SModernFileDialogInternal_ComputeRelativePath(sbyte* workingDir, sbyte* filePath)
   {
        Agilent.Vee.FileUtils.ModernFileDialog md = new Agilent.Vee.FileUtils.ModernFileDialog();
        // A new dialog object is created for each call only to compute the path. The result is
        // returned as a string allocated by MarshalAndCopyStringToAnsi.
        return MarshalAndCopyStringToAnsi(md.ComputeRelativePath(new string(workingDir), new string(filePath)));
    }

      internal static void CreateFindResults()
    {
        // The command is raised only when the command bar service is registered. Otherwise the
        // call does nothing.
        Agilent.Vee.ObjectModel.ICommandBarManager cmdMgr = (Agilent.Vee.ObjectModel.ICommandBarManager)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SCommandBarManager));
        if (cmdMgr != null)
            cmdMgr.RaiseCommand("Edit.FindResults");
    }

    internal static unsafe void SFindResultsInternal_SetSummary(sbyte* summary)
    {
        // Every SFindResultsInternal wrapper silently does nothing when the find-results service
        // is not registered. The string arguments are converted only after the service has been
        // found.
        Agilent.Vee.Ide.Services.IFindResultsInternal frsInternal = (Agilent.Vee.Ide.Services.IFindResultsInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFindResultsInternal));
        if (frsInternal != null)
        {
            String strSummary = new string(summary);
            frsInternal.SetSummary(strSummary);
        }
    }

    internal static unsafe void SFindResultsInternal_SetName(sbyte* name)
    {
        Agilent.Vee.Ide.Services.IFindResultsInternal frsInternal = (Agilent.Vee.Ide.Services.IFindResultsInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFindResultsInternal));
        if (frsInternal != null)
        {
            String strName = new string(name);
            frsInternal.SetName(strName);
        }
    }

    internal static unsafe void SFindResultsInternal_SetScope(sbyte* scope)
    {
        Agilent.Vee.Ide.Services.IFindResultsInternal frsInternal = (Agilent.Vee.Ide.Services.IFindResultsInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFindResultsInternal));
        if (frsInternal != null)
        {
            String strScope = new string(scope);
            frsInternal.SetScope(strScope);
        }
    }

    internal static  void SFindResultsInternal_SetIsAdvance([MarshalAs(UnmanagedType.U1)]bool isAdvance)
    {
        Agilent.Vee.Ide.Services.IFindResultsInternal frsInternal = (Agilent.Vee.Ide.Services.IFindResultsInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFindResultsInternal));
        if (frsInternal != null)
        {
            frsInternal.SetAdvance(isAdvance);
        }
    }

    internal static void SFindResultsInternal_ClearFindData()
    {
        Agilent.Vee.Ide.Services.IFindResultsInternal frsInternal = (Agilent.Vee.Ide.Services.IFindResultsInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFindResultsInternal));
        if (frsInternal != null)
        {
            frsInternal.ClearFindData();
        }
    }

    /// <summary>
    /// The row and column are passed through unchanged with the matched text.
    /// </summary>
    internal static unsafe void SFindResultsInternal_SetFindData( sbyte* data, int row, int column)
    {
        Agilent.Vee.Ide.Services.IFindResultsInternal frsInternal = (Agilent.Vee.Ide.Services.IFindResultsInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFindResultsInternal));
        if (frsInternal != null)
        {
            frsInternal.SetFindData(new string(data), row, column);
        }
    }

    internal static void SFindResultsInternal_DisplayFindData()
    {
        Agilent.Vee.Ide.Services.IFindResultsInternal frsInternal = (Agilent.Vee.Ide.Services.IFindResultsInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFindResultsInternal)); 
        if (frsInternal != null)
        {
            frsInternal.DisplayFindData();
        }
    }

    internal static void SFindResultsInternal_FindButtonState([MarshalAs(UnmanagedType.U1)] bool enable)
    {
        Agilent.Vee.Ide.Services.IFindResultsInternal frsInternal = (Agilent.Vee.Ide.Services.IFindResultsInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFindResultsInternal));
        if (frsInternal != null)
        {
            frsInternal.FindButtonState(enable);
        }
    }
        /// <summary>
        /// Adds a root category to the list of root categories.
        /// Currently the categories are, "DigitizersCategory", "GenerationCategory", "MeasurementCategory" &
        /// "PowerFuncCategory".
        /// </summary>
        /// <param name="nodeName">The name to be displayed in the Function Outline list.</param>
        /// <param name="nodeKey">The string that uniquely identifies this function.</param>
        /// <param name="imageKey">The key of the image in the ImageList.  This function picks up any
        /// image listed in the ImageList.  For example, "Annotation" would display the annotation icon.</param>
        /// <param name="shouldHaveGrandson">Indicates whether the child want to include Open Description, Edit Code, 
        /// Run Code, Break and Enable/Disable.  This value is false if the grandchild is not needed.</param>
        internal static  unsafe void SFOBInternal_AddRootToCategory(sbyte* nodeName, sbyte* nodeKey, sbyte* imageKey, [MarshalAs(UnmanagedType.U1)]bool shouldHaveGrandson)
        {
            // Every SFOBInternal wrapper silently does nothing when the function outline service
            // is not registered.
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                String strNodeName = new string(nodeName);
                ifob.AddRootToCategory(
                                            strNodeName,
                                            new string(nodeKey),
                                            new string(imageKey),
                                            shouldHaveGrandson);
            }
            return;
        }

        /// <summary>
        /// Gets a category node in the list of root categories.
        /// Currently the categories are, "DigitizersCategory", "GenerationCategory", "MeasurementCategory" &
        /// "PowerFuncCategory".  This function uses the name of the category.
        /// </summary>
        /// <param name="nodeName">The nodeName of the category node to find.</param>
        /// <returns>The category node that has been found.</returns>
        internal static unsafe void* SFOBInternal_GetRootInCategoryByName(sbyte* nodeName)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                String strNodeName = new string(nodeName);
                // The node is returned to native code as a GCHandle that keeps it reachable. The
                // caller must release it with SFOBInternal_ReleaseGCHandlePointer. A handle is
                // allocated even when no node is found, so it must be released in that case too.
                GCHandle handle = GCHandle.Alloc(ifob.GetRootInCategoryByName(strNodeName));
                return (void*)(IntPtr)handle;
            }

            return null;
        }//  SFobInternal_GetRootInCategoryByName

        /// <summary>
        /// Gets a category node in the list of root categories.
        /// Currently the categories are, "DigitizersCategory", "GenerationCategory", "MeasurementCategory" &
        /// "PowerFuncCategory".  This function uses the key number of the category.
        /// </summary>
        /// <param name="key">The key of the category node to find.</param>
        /// <returns>The category node that has been found.</returns>
        internal static unsafe void* SFOBInternal_GetRootInCategoryByKey(int /*enum DrillDownLevel*/ key)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                // The integer key is turned into its decimal string, for example 3 becomes "3",
                // because the service looks nodes up by string key.
                GCHandle handle = GCHandle.Alloc(ifob.GetRootInCategoryByKey(Convert.ToString(key)));
                return (void*)(IntPtr)handle;
            }

            return null;
        }//  SFobInternal_GetRootInCategoryByKey

        /// <summary>
        /// Gets a sub-category node in the list of root categories.
        /// Currently the categories are, "DigitizersCategory", "GenerationCategory", "MeasurementCategory" &
        /// "PowerFuncCategory".  This function uses a string key for the child in the Root Category that
        /// was passed in as a GCHandle obtained from SFOBInternal_GetRootInCategoryByKey or 
        /// SFOBInternal_GetChildInCategoryByStringKey.
        /// </summary>
        /// <param name="parentNode">The parent node to search.</param>
        /// <param name="childKey">The key of the child category node to find.</param>
        /// <returns>The structure having category node information.</returns>
        internal static unsafe void* SFOBInternal_GetChildInCategoryByStringKey( void* parentNode, sbyte* childKey)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));

            // parentNode must be a live handle from one of the lookup functions. A null or freed
            // pointer fails in this cast or in Target, before any null check is made.
            GCHandle parentHandle = (GCHandle)(IntPtr)parentNode;
            Object nodeObject = parentHandle.Target;
            if ((nodeObject != null) && (ifob != null))
            {
                Agilent.Vee.Ide.Services.ICategoryNode parent;
                parent = (Agilent.Vee.Ide.Services.ICategoryNode)(nodeObject);
                // The child node gets its own handle, separate from the parent's. Both must be
                // released.
                GCHandle handle = GCHandle.Alloc(ifob.GetChildInCategoryByKey(parent, new string(childKey)));
                return (void*)(IntPtr)handle;
            }

            return null;
        }//  SFOBInternal_GetChildInCategoryByStringKey

        /// <summary>
        /// Gets a sub-category node in the list of root categories.
        /// Currently the categories are, "DigitizersCategory", "GenerationCategory", "MeasurementCategory" &
        /// "PowerFuncCategory".  This function uses an integer key for the child in the Root Category that
        /// was passed in as a GCHandle obtained from SFOBInternal_GetRootInCategoryByKey or
        /// SFOBInternal_GetChildInCategoryByNumberKey.
        /// </summary>
        /// <param name="parentNode">The parent node to search.</param>
        /// <param name="childKey">The key of the child category node to find.</param>
        /// <returns>The structure having category node information.</returns>
        internal static unsafe void* SFOBInternal_GetChildInCategoryByNumberKey(void* parentNode, int /*enum KeyOfOperators*/ childKey)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));

            GCHandle parentHandle = (GCHandle)(IntPtr)parentNode;
            Object nodeObject = parentHandle.Target;
            if ((nodeObject != null) && (ifob != null))
            {
                Agilent.Vee.Ide.Services.ICategoryNode parent;
                parent = (Agilent.Vee.Ide.Services.ICategoryNode)(nodeObject);
                // The integer key is converted the same way as in the root lookup, so 12 becomes
                // "12".
                GCHandle handle = GCHandle.Alloc(ifob.GetChildInCategoryByKey(parent, Convert.ToString(childKey)));
                return (void*)(IntPtr)handle;
            }

            return null;
        }//  SFOBInternal_GetChildInCategoryByNumberKey

       
        /// <summary>
        /// Release the handle that is returned by SFOBInternal_GetRootInCategoryByName,
        /// SFOBInternal_GetRootInCategoryByKey, SFOBInternal_GetChildInCategoryByStringKey
        /// and SFOBInternal_GetChildInCategoryByNumberKey.
        /// </summary>
        /// <param name="voidPtrFromGCHandleAlloc">The handle that requires releasing.</param>
        internal static unsafe void SFOBInternal_ReleaseGCHandlePointer(void* voidPtrFromGCHandleAlloc)
        {
            // A null pointer throws instead of being ignored. Each handle may be freed only once,
            // and freeing it a second time is invalid.
            if (voidPtrFromGCHandleAlloc == null)
            {
                throw new ArgumentNullException("voidPtrFromGCHandleAlloc");
            }
            GCHandle handle = (GCHandle)(IntPtr)voidPtrFromGCHandleAlloc;
            handle.Free();
            return;
        }//  SFOBInternal_ReleaseGCHandlePointer

        /// <summary>
        /// Add a subcategory node.  The node must have been obtained from SFOBInternal_GetRootInCategoryByName 
        /// or SFOBInternal_GetRootInCategoryByKey and passed as a GCHandle.
        /// </summary>
        /// <param name="node">The parent node to which to add the item.</param>
        /// <param name="itemName">The item name to be displayed in the Function Outline list.</param>
        /// <param name="itemKey">The key which uniquely identifies this category node.</param>
        /// <param name="imageKey">The key of the image in the ImageList.  This function picks up any
        /// image listed in the ImageList.  For example, "Annotation" would display the annotation icon.</param>
        /// <param name="shouldHaveGrandson">Indicates whether the child want to include Open Description, Edit Code, 
        /// Run Code, Break and Enable/Disable.  This value is false if the grandchild is not needed.</param>
         internal static unsafe void SFOBInternal_AddChildToNode( void* node,  sbyte* itemName, 
                                   sbyte* itemKey, sbyte* imageKey, [MarshalAs(UnmanagedType.U1)] bool shouldHaveGrandson)
        {
            if (node == null) {
                throw new ArgumentNullException("node");
            }

            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));

            // node must still be live here. Releasing it through
            // SFOBInternal_ReleaseGCHandlePointer before this call makes the cast invalid.
            GCHandle parentHandle = (GCHandle)(IntPtr)node;

            Object nodeObject = parentHandle.Target;
            if ((nodeObject != null) && (ifob != null))
            {
                Agilent.Vee.Ide.Services.ICategoryNode parent;
                parent = (Agilent.Vee.Ide.Services.ICategoryNode)(nodeObject);
                ifob.AddChildToCategory(parent, new string(itemName), new string(itemKey),
                                                    new string(imageKey), shouldHaveGrandson);
            }

            return;
        }//  SFOBInternal_AddChildToNode

        /// <summary>
        /// Delete a subcategory node.  The node must have been obtained from 
        /// SFOBInternal_GetRootInCategoryByName or SFOBInternal_GetRootInCategoryByKey
        /// and passed as a GCHandle.
        /// </summary>
        /// <param name="node">The node being deleted.</param>
        /// <param name="itemKey">The string which uniquely identifies this category node.</param>
        internal static unsafe void SFOBInternal_DeleteChildNode( void* node, sbyte* itemKey)
        {
            if (node == null) {
                throw new ArgumentNullException("node");
            }

            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            GCHandle parentHandle = (GCHandle)(IntPtr)node;

            Object nodeObject = parentHandle.Target;
            if ((nodeObject != null) && (ifob != null))
            {
                Agilent.Vee.Ide.Services.ICategoryNode parent;
                parent = (Agilent.Vee.Ide.Services.ICategoryNode)(nodeObject);
                ifob.DeleteChildNode(parent, new string(itemKey));
            }
            return;
        }//  SFOBInternal_DeleteChildNode

        /// <summary>
        /// Add a function to the Function Outline.
        /// </summary>
        /// <param name="functionName">The name of the function item displayed in the Function Outline list.</param>
        /// <param name="key">The key which uniquely identifies this function.</param>
        /// <param name="imageKey">The key of the image in the ImageList.  This function picks up any
        /// image listed in the ImageList.  For example, "Annotation" would display the annotation icon.</param>
        internal static unsafe void SFOBInternal_AddToFunctionListWithStringKey(sbyte* functionName, sbyte* key, sbyte* imageKey)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                // The service takes the key first and then the name, the reverse of this wrapper's
                // own parameter order.
                ifob.AddToFunctionList(new string(key), new string(functionName), new string(imageKey));
            }
            return;

        }//  SFOBInternal_AddToFunctionListWithStringKey

        /// <summary>
        /// Add a function to the Function Outline.
        /// </summary>
        /// <param name="functionName">The name of the function item displayed in the Function Outline list.</param>
        /// <param name="key">The key which uniquely identifies this function.</param>
        /// <param name="imageKey">The key of the image in the ImageList.  This function picks up any
        /// image listed in the ImageList.  For example, "Annotation" would display the annotation icon.</param>
        internal static unsafe void SFOBInternal_AddToFunctionListWithIntKey(sbyte* functionName, int /*enum KeyOfOperators*/ key, sbyte* imageKey)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                // The integer key is converted to its decimal string before being passed on, for
                // example 7 becomes "7".
                ifob.AddToFunctionList(Convert.ToString(key), new string(functionName), new string(imageKey));
            }
            return;

        }//  SFOBInternal_AddToFunctionListWithIntKey

        /// <summary>
        /// Begin to add functions to the Function Outline.  This function can be used to suppress flash or control the
        /// sequence of adding function.  But make sure you end the function by using SFOBInternal_EndAddAllToFunctionList
        /// to re-enable the re-drawing.
        /// </summary>
        internal static void SFOBInternal_BeginAddAllToFunctionList()
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                // Each call here must be paired with SFOBInternal_EndAddAllToFunctionList. This
                // wrapper keeps no count of nesting.
                ifob.BeginAddAllToFunctionList();
            }
            return;

        }//  SFOBInternal_BeginAddAllToFunctionList

        /// <summary>
        /// End to add functions to the Function Outline.  This function can be used to suppress flash or control the
        /// sequence of adding function.  But make sure you end the function by using SFOBInternal_EndAddAllToFunctionList
        /// to re-enable the re-drawing.
        /// </summary>
        internal static void SFOBInternal_EndAddAllToFunctionList()
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                ifob.EndAddAllToFunctionList();
            }
            return;
        }//  SFOBInternal_EndAddAllToFunctionList

        /// <summary>
        /// Update a function in the Function Outline.
        /// </summary>
        /// <param name="funcName">The function item displayed in the Function Outline list.</param>
        /// <param name="desc">The description returned from the function.</param>
        internal static unsafe void SFOBInternal_EndUpdateDescription(sbyte* funcName, sbyte* desc)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                ifob.EndUpdateDescription(new string(funcName), new string(desc));
            }

            return;
        }//  SFOBInternal_EndUpdateDescription

        /// <summary>
        /// Set the status of the buttons based on the control word.
        /// The buttons here are break on entry, break on error, ignore errors, and enable all/disable all.
        /// </summary>
        /// <param name="controlWord">Controls what values the buttons are set to.</param>
        internal static void SFOBInternal_SetStatusOfButtons(ushort /*control word*/ controlWord)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                ifob.SetStatusOfButtons(controlWord);
            }
        }//  SFOBInternal_SetStatusOfButtons
        /// <summary>
        /// Used before an Add, Rename or Delete operation.  Clears the in memory data structure that 
        /// contains the function outline data.
        /// </summary>
        internal static void SFOBInternal_BeginModifyFunctionList()
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                ifob.BeginModifyFunctionList();
            }
            return;
        }// SFOBInternal_BeginModifyFunctionList

        /// <summary>
        /// Use this function to end to add.
        /// </summary>
        /// <param name="keyOfCategoryNode">A key that uniquely identifies this
        /// category node.</param>
        internal static void SFOBInternal_EndAddToFunctionList(int /*enum KeyOfOperators*/ keyOfCategoryNode)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                ifob.EndAddToFunctionList(Convert.ToString(keyOfCategoryNode));
            }
            return;

        }//  SFOBInternal_EndAddToFunctionList

        /// <summary>
        /// Use this function to end to delete.
        /// </summary>
        /// <param name="keyOfCategoryNode"> A key that uniquely identifies this
        ///  category node.</param>
        internal static void SFOBInternal_EndRemoveInFunctionList(int /*enum KeyOfOperators*/ keyOfCategoryNode)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                ifob.EndRemoveInFunctionList(Convert.ToString(keyOfCategoryNode));
            }
            return;
        }//  SFOBInternal_EndRemoveInFunctionList

        /// <summary>
        /// Use this function to end to rename.
        /// </summary>
        /// <param name="keyOfCategoryNode">A key that uniquely identifies this
        /// category node.</param>
        internal static void SFOBInternal_EndRenameInFunctionList(int keyOfCategoryNode)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                ifob.EndRenameInFunctionList(Convert.ToString(keyOfCategoryNode));
            }
            return;
        }// SFOBInternal_EndRenameInFunctionList

        /// <summary>
        /// Returns whether or not the Function Outline list is active/visible.
        /// </summary>
        /// <returns>True if the function outline is visible, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool SFOBInternal_IsActive()
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob =
                (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            // Returns false both when the service is missing and when the outline is not
            // activated.
            if (ifob != null && ifob.IsActivated())
            {
                return true;
            }
            return false;
        }//  SFOBInternal_IsActive

        internal static void SFOBInternal_BeginModifyCategoryTree(int ModifyType )
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                ifob.BeginModifyCategoryTree(ModifyType);
            }
        }
        /// <summary>
        /// A null node is passed on as null to end a modification that has no category node. A
        /// non-null handle whose target has already been collected ends nothing at all.
        /// </summary>
        internal static unsafe void SFOBInternal_EndModfiyCategoryTree(void* node)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                if (node != null)
                {
                    GCHandle parentHandle = (GCHandle)(IntPtr)node;

                    Object nodeObject = parentHandle.Target;
                    if (nodeObject != null)
                    {
                        Agilent.Vee.Ide.Services.ICategoryNode parent;
                        parent = (Agilent.Vee.Ide.Services.ICategoryNode)(nodeObject);
                        ifob.EndModifyCategoryTree(parent);
                    }
                }
                else
                {
                    ifob.EndModifyCategoryTree(null);
                }
            }
        }

        /// <summary>
        /// Refreshes only when the outline tool window exists and is active, so a hidden outline is
        /// not refreshed.
        /// </summary>
        internal static void SFOBInternal_RefreshFob()
        {
            Agilent.Vee.ObjectModel.IWindowManager IWm =
                (Agilent.Vee.ObjectModel.IWindowManager)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SWindowManager));
            if (IWm != null)
            {
                // The window is checked for existence before GetToolWindow is called, so that
                // lookup is made only for a window that already exists.
                if (IWm.ToolWindowExists(Agilent.Vee.ObjectModel.ToolWindowId.FOBWindow))
                {
                    Agilent.Vee.ObjectModel.IToolWindow window = IWm.GetToolWindow(Agilent.Vee.ObjectModel.ToolWindowId.FOBWindow);
                    if (window != null && window.Active == true)
                    {
                        Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
                        if (ifob != null)
                        {
                            ifob.RefreshFob();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Displays the build-in or user-defined functions list.
        /// </summary>
        internal static void SFOBInternal_ShowCustomFob([MarshalAs(UnmanagedType.U1)] bool userFuncOnly)
        {
            Agilent.Vee.ObjectModel.ICommandBarManager cmdMgr = (Agilent.Vee.ObjectModel.ICommandBarManager)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.ObjectModel.SCommandBarManager));
            if (cmdMgr != null)
            {
                // true opens the user function browser, and false opens the event browser.
                if (userFuncOnly)
                    cmdMgr.RaiseCommand("Internal.UserFunctionBrowser");
                else
                    cmdMgr.RaiseCommand("Internal.EventBrowser");
            }
        }

        /// <summary>
        /// Displays the given title 
        /// </summary>
        /// <param name="title">Title that needs to be set</param>
        internal static unsafe void SFOBInternal_SetTitle(sbyte* title)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                ifob.SetTitle(new string(title));
            }
        }

        /// <summary>
        /// For the next context menu trigger. The context menu will not be shown
        /// </summary>
        internal static void SFOBInternal_RaiseContextMenuEvent()
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                ifob.RaiseContextMenuEvent();
            }
        }

        /// <summary>
        /// To tell whether the context menu key is clicked or not; does not wait for the user's response
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static bool SFOBInternal_RaiseContextMenuIsClicked()
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                // Returns false when the service is missing, the same result as a key that was not
                // clicked.
                return ifob.RaiseContextMenuIsClicked();
            }
            return false;
        }
        /// <summary>
        /// Show warning that instrumentObject can not be edited.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool SFOBInternal_ShowEventHandlerMessageEvent()
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                return ifob.ShowEventHandlerMessageEvent();
            }
            return false;
        }

        /// <summary>
        /// Show message that an item with the given name already exists.
        /// </summary>
        internal static unsafe void SFOBInternal_ShowAlreadyExistsMessageEvent(sbyte* name)
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                ifob.ShowAlreadyExistsMessageEvent(new string(name));
            }
        }

        /// <summary>
        /// Is this the first time for FOB 
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool SFOBInternal_IsFirstTime()
        {
            Agilent.Vee.Ide.Services.IFOBInternal ifob = (Agilent.Vee.Ide.Services.IFOBInternal)Agilent.Vee.Services.ServiceManager.Instance.GetService(typeof(Agilent.Vee.Ide.Services.SFOBInternal));
            if (ifob != null)
            {
                return ifob.IsFirstTime();
            }
            return false;
        }
           /// <summary>
        /// Creates an instrSampleFinder object that should be released when done.
        /// </summary>
        /// <param name="examplesInstallDir">The name of the examples install dir.</param>
        /// <param name="debugLevel">Non-zero if debug messages are to be written.</param>
        /// <returns>pointer to instrSampleFinder or null.</returns>
        internal static unsafe void* CreateInstrSampleFinder(sbyte* examplesInstallDir, int debugLevel)
        {
            // Returns null when TryCreateInstrSampleFinder yields no finder. Otherwise it returns
            // a GCHandle that native code must release.
            Agilent.Vee.InstrumentSampleFinder.InstrSampleFinder instrSampleFinder = Agilent.Vee.InstrumentSampleFinder.InstrSampleFinder.TryCreateInstrSampleFinder(new string(examplesInstallDir), debugLevel);
            if(instrSampleFinder != null)
            {
                GCHandle handle = GCHandle.Alloc(instrSampleFinder);
                return (void*)(IntPtr)handle;
            }
            return null;
        }//  CreateInstrSampleFinder

        /// <summary>
        /// Gets information about the xml file that has information about a standalone instrument
        /// sample based on an IDN.
        /// </summary>
        /// <param name="instrSampleFinder">pointer to instrSampleFinder returned by CreateInstrSampleFinder.</param>
        /// <param name="idnCharPtr">pointer to IDN to use for the search.</param>
        /// <param name="windowHandle">pointer to windowHandle to use to raise message dialogs.</param>
        /// <returns>pointer to instrSampleXmlInfo (might be null).</returns>
        internal static unsafe void* InstrSampleFinderXmlFileInfoForIdn(void* instrSampleFinder, sbyte* idnCharPtr, HWND__ * windowHandle)
        {
            // A null finder pointer returns null instead of throwing, unlike the other sample
            // functions, which do throw on null.
            if(instrSampleFinder == null)
            {
                return null;
            }

            Agilent.Vee.InstrumentSampleFinder.InstrSampleXmlInfo info = null;
            GCHandle handle = (GCHandle)(IntPtr)instrSampleFinder;
            Object objRef = handle.Target;
            if(objRef != null)
            {
                // Any exception from the lookup is caught and swallowed, so native code only ever
                // sees null for "not found" or for "failed".
                try
                {
                    Agilent.Vee.InstrumentSampleFinder.InstrSampleFinder instrSampleFinderRef = (Agilent.Vee.InstrumentSampleFinder.InstrSampleFinder)objRef;
                    if(instrSampleFinderRef != null)
                    {
                        String idnStr = new string(idnCharPtr);
                        info = instrSampleFinderRef.InstrSampleFinderXmlFileInfoForIdn(idnStr);
                    }
                }
                catch(Exception ex)
                {
                    String str = ex.Message;
                }
            }
            if(info != null)
            {
                // The info object is returned as a new GCHandle. It is passed to
                // LoadInstrumentSample and InstrSampleXmlInfoLogicalInstrumentName and must be
                // released separately from the finder's handle.
                GCHandle infoHandle = GCHandle.Alloc(info);
                return (void*)(IntPtr)infoHandle;
            }

            return null;
        }//  InstrSampleFinderXmlFileInfoForIdn

        /// <summary>
        /// Called to load an instrSample in a new document and sets the load results in the instrSampleXmlInfo.
        /// LoadResults in instrSamepleXmlInfo will be updated with:
        /// LoadResults.LOAD_OK = the instrument sample has been loaded successfully into a new VEE window.
        /// LoadResults.LOAD_ERR = An error occurred.  The error message has been raised.
        /// LoadResults.LOAD_ERR_SILENTLY_IGNORED = An error occurred.  A message was not raised as the user
        /// did not want to be prompted.  The attempt to load the sample failed.
        /// </summary>
        /// <param name="instrSampleXmlInfo">a structure that contains Xml info about instrument sample on disk.</param>
        /// <param name="pszSingleVeeioFullFileName">C# string containing the full name of the .veio file.  The change.xml file is
        ///  in the directory where the veio file is specified.</param>
        /// <param name="pszExamplesInstallDir">The name of the examples install dir.</param>
        /// <param name="pszVeeProgramsDir">The name of the directory where VEE samples are normally stored.</param>
        internal static unsafe void LoadInstrumentSample(void* instrSampleXmlInfo, sbyte* pszSingleVeeioFullFileName,
                                                     sbyte* pszExamplesInstallDir, sbyte* pszVeeProgramsDir)
        {
            if (instrSampleXmlInfo == null)
            {
                throw new ArgumentNullException("instrSampleXmlInfo");
            }

            GCHandle handle = (GCHandle)(IntPtr)instrSampleXmlInfo;
            Object objRef = handle.Target;
            if (objRef != null)
            {
                Agilent.Vee.InstrumentSampleFinder.InstrSampleXmlInfo instrSampleXmlInfoRef = (Agilent.Vee.InstrumentSampleFinder.InstrSampleXmlInfo)objRef;
                if (instrSampleXmlInfoRef != null)
                {
                    String singleVeeioFullFileName = new string(pszSingleVeeioFullFileName);
                    String examplesInstallDir = new string(pszExamplesInstallDir);
                    String veeProgramsDir = new string(pszVeeProgramsDir);

                    // Exceptions from loading are swallowed here. The outcome reaches native code
                    // only through the LoadResults value stored in the info object.
                    try
                    {
                        Agilent.Vee.InstrumentSampleFinder.InstrSampleFinder.LoadInstrumentSample(instrSampleXmlInfoRef, singleVeeioFullFileName,
                                                                                                  examplesInstallDir, veeProgramsDir);
                    }
                    catch(Exception ex)
                    {
                       String str = ex.Message;
                    }
                }
            }
        }//  LoadInstrumentSample

        /// <summary>
        /// Gets the logical instrument name from the instrSampleInfo structure.
        /// </summary>
        /// <param name="instrSampleXmlInfo">instrSampleInfo structure to query.</param>
        /// <returns>a NET HGlobalAnsi string.  Call VEE function ReleaseStringToHGlobalAnsiPointer to release when done.</returns>
        internal static unsafe sbyte* InstrSampleXmlInfoLogicalInstrumentName(void* instrSampleXmlInfo)
        {
            if (instrSampleXmlInfo == null)
            {
                throw new ArgumentNullException("instrSampleXmlInfo");
            }

            GCHandle handle = (GCHandle)(IntPtr)instrSampleXmlInfo;
            Object objRef = handle.Target;
            // A null target, meaning a freed handle's object was gone, is reported as an
            // ArgumentNullException for "info".
            if (objRef == null)
            {
                throw new ArgumentNullException("info");
            }

            Agilent.Vee.InstrumentSampleFinder.InstrSampleXmlInfo info = (Agilent.Vee.InstrumentSampleFinder.InstrSampleXmlInfo)objRef;
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            String logicalInstrumentName = info.LogicalInstrName;
            // Returns unmanaged memory only for a non-empty name. A null or empty name throws, so
            // callers must never receive an empty string from this function.
            if (logicalInstrumentName != null && logicalInstrumentName.Length != 0)
            {
                // The string is allocated with StringToHGlobalAnsi and must be freed with
                // ReleaseStringToHGlobalAnsiPointer. It is not owned by the GC.
                IntPtr ptr = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(logicalInstrumentName);
                return (sbyte*)ptr.ToPointer();
            }

            throw new ArgumentNullException("info logicalInstrName null");
         }//  InstrSampleXmlInfoLogicalInstrumentName

        /// <summary>
        /// Releases a string allocated by InstrSampleXmlInfoLogicalInstrumentName with Marshal.StringToHGlobalAnsi.
        /// </summary>
        /// <param name="ptr">ptr to release.</param>
        internal static unsafe void ReleaseStringToHGlobalAnsiPointer(sbyte* ptr)
        {
            // A null pointer throws instead of being treated as nothing to free.
            if (ptr == null)
            {
                throw new ArgumentNullException("voidPtr");
            }

            IntPtr intPtr = new IntPtr(ptr);
            // FreeHGlobal matches the StringToHGlobalAnsi allocation. A pointer from any other
            // allocator must not be passed here.
            Marshal.FreeHGlobal(intPtr);
        }//  ReleaseStringToHGlobalAnsiPointer
}
