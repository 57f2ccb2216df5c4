/*
 * Exposes static entry points that native code calls with raw pointers and ints. Number helpers
 * parse null-terminated byte strings into 64-bit integers and run sums, arithmetic, trigonometric
 * and hyperbolic functions in decimal or double. The parsers, the sum and the arithmetic report
 * success as 1 and failure as 0, and leave their output untouched on failure. Window helpers
 * create a mini map window or a property grid, write back the native window handle, and return a
 * pointer made from a GCHandle that later calls turn back into the managed object to query, update
 * or release it. The other helpers forward to the process statistics logger and to the window
 * manager and status bar services, doing nothing or returning a default when a service is not
 * registered.
 */
using Agilent.Vee.Ide.Services;
using Agilent.Vee.MiniMapWindow;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.ObjectProperties;
using Agilent.Vee.ProcessStatistics;
using Agilent.Vee.Services;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal partial class Module1
{
    /// <summary>
    /// Copies the longest prefix of str shaped like a number into a temporary buffer: an optional
    /// '-', digits, an optional '.' with digits, and an optional exponent letter e, E, d or D with
    /// an optional sign and digits. Copying stops at the first byte outside that shape, so trailing
    /// text is ignored. The buffer is parsed as a decimal, range-checked against long, and rounded
    /// by Convert.ToInt64, which rounds halves to even. Example: "1.5e3x" becomes "1.5E3" and
    /// stores 1500; "2.5" stores 2.
    /// </summary>
    internal static unsafe int StrtoInt64(sbyte* str, long* result)
    {
        sbyte* end = str;
        while (end[0] != 0)
        {
            end++;
        }
        // Each copied byte uses up one input byte, so the copy never outgrows the input, and
        // strlen + 1 bytes leaves room for the terminator.
        sbyte* destinationPtr = (sbyte*) malloc((uint) ((end - str) + 1));
        sbyte* pStr = str;
        sbyte* pBuff = destinationPtr;
        if ((pStr[0] == 0x2d))
        {
            pBuff[0] = 0x2d;
            pBuff++;
            pStr++;
        }
        // A leading space or '+' is not copied and ends the number at once, so " 5" leaves an
        // empty buffer, TryParse fails and 0 is returned.
        sbyte ch = pStr[0];
        if ((ch >= 0x30))
        {
            // Together the two bounds copy only '0' to '9'; the terminating 0 is below 0x30, so
            // the loop also stops at the end of the string.
            while ((ch <= 0x39))
            {
                pBuff[0] = ch;
                pBuff++;
                pStr++;
                ch = pStr[0];
                if (ch < 0x30)
                {
                    break;
                }
            }
        }
        if ((pStr[0] == 0x2e))
        {
            pBuff[0] = 0x2e;
            pBuff++;
            pStr++;
            ch = pStr[0];
            if ((ch >= 0x30))
            {
                while ((ch <= 0x39))
                {
                    pBuff[0] = ch;
                    pBuff++;
                    pStr++;
                    ch = pStr[0];
                    if (ch < 0x30)
                    {
                        break;
                    }
                }
            }
        }
        // Folds a lowercase letter to uppercase by subtracting 32, so 'd' (0x64) becomes 'D'
        // (0x44) and 'e' becomes 'E'.
        int upper = ((pStr[0] >= 'a') && (pStr[0] <= 'z')) ? (pStr[0] - ' ') : pStr[0];
        if ((upper == 0x45) || (upper == 0x44))
        {
            // The exponent letter is written as 'E', the only one decimal.TryParse accepts.
            pBuff[0] = 0x45;
            pBuff++;
            pStr++;
            if ((pStr[0] == 0x2b) || (pStr[0] == 0x2d))
            {
                pBuff[0] = pStr[0];
                pBuff++;
                pStr++;
            }
        }
        // This loop also runs when no exponent letter was found, but pStr then already stands on a
        // non-digit, so nothing more is copied. An exponent letter with no digits, as in "1e",
        // leaves "1E", which TryParse rejects.
        ch = pStr[0];
        if ((ch >= 0x30))
        {
            while ((ch <= 0x39))
            {
                pBuff[0] = ch;
                pBuff++;
                pStr++;
                ch = pStr[0];
                if (ch < 0x30)
                {
                    break;
                }
            }
        }
        pBuff[0] = 0;
        string s = new string(destinationPtr);
        bool parsed = true;
        decimal value = 0M;
        // The buffer holds '.' as its decimal point, so it is read with the invariant culture.
        if (!decimal.TryParse(s, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out value))
        {
            parsed = false;
        }
        else
        {
            // The range is checked before rounding, so any value outside the long range is
            // rejected; "1e19" returns 0.
            decimal maxValue = (decimal) long.MaxValue;
            if ((value > maxValue) || (value < ((decimal) long.MinValue)))
            {
                parsed = false;
            }
            else
            {
                result[0] = Convert.ToInt64(value);
            }
        }
        // The buffer is freed on both the success and the failure path.
        free(destinationPtr);
        return (parsed ? 1 : 0);
    }

    /// <summary>
    /// Copies the leading run of decimal digits and converts it in base 2 with Convert.ToInt64.
    /// Digits 2 to 9 are copied too, so "102" reaches the conversion, throws and gives 0, while
    /// "101 rest" stores 5. No sign is copied. In base 2 the conversion reads a full 64-digit
    /// string as two's complement, so 64 ones store -1.
    /// </summary>
    internal static unsafe int StrtoInt64_B(sbyte* str, long* result)
    {
        sbyte* end = str;
        while (end[0] != 0)
        {
            end++;
        }
        sbyte* destinationPtr = (sbyte*) malloc((uint) ((end - str) + 1));
        sbyte* pBuff = destinationPtr;
        bool parsed = true;
        sbyte* pStr = str;
        if ((pStr[0] >= 0x30))
        {
            sbyte ch = pStr[0];
            while (ch <= 0x39)
            {
                pBuff[0] = ch;
                pBuff++;
                pStr++;
                ch = pStr[0];
                if (ch < 0x30)
                {
                    break;
                }
            }
        }
        pBuff[0] = 0;
        string value = new string(destinationPtr);
        try
        {
            // Any exception from the conversion is caught and turned into a 0 return, and *result
            // keeps its old value.
            result[0] = Convert.ToInt64(value, 2);
        }
        catch (Exception)
        {
            parsed = false;
        }
        free(destinationPtr);
        return (parsed ? 1 : 0);
    }

    /// <summary>
    /// Same copy as StrtoInt64_B, but the conversion is in base 8: "17" stores 15, while "18"
    /// copies the '8', throws and returns 0.
    /// </summary>
    internal static unsafe int StrtoInt64_Q(sbyte* str, long* result)
    {
        sbyte* end = str;
        while (end[0] != 0)
        {
            end++;
        }
        sbyte* destinationPtr = (sbyte*) malloc((uint) ((end - str) + 1));
        sbyte* pBuff = destinationPtr;
        bool parsed = true;
        sbyte* pStr = str;
        if ((pStr[0] >= 0x30))
        {
            sbyte ch = pStr[0];
            while (ch <= 0x39)
            {
                pBuff[0] = ch;
                pBuff++;
                pStr++;
                ch = pStr[0];
                if (ch < 0x30)
                {
                    break;
                }
            }
        }
        pBuff[0] = 0;
        string value = new string(destinationPtr);
        try
        {
            result[0] = Convert.ToInt64(value, 8);
        }
        catch (Exception)
        {
            parsed = false;
        }
        free(destinationPtr);
        return (parsed ? 1 : 0);
    }

    /// <summary>
    /// Maps a whole number of radians into about [-π, π] by removing whole turns. Convert.ToInt64
    /// rounds turns to the nearest integer, so the leftover fraction lies in [-0.5, 0.5]. Example:
    /// 7 / 2π ≈ 1.1141, whole turns 1, fraction 0.1141, result ≈ 0.7168, which is 7 − 2π. The
    /// division and subtraction run in decimal, which holds more significant digits than a double
    /// for large a64.
    /// </summary>
    internal static double ReduceAngle(long a64)
    {
        // Parsing with the invariant culture reads '.' as the decimal point whatever the current
        // locale.
        decimal pi = decimal.Parse("3.1415926535897932384626433832795", CultureInfo.InvariantCulture);
        decimal twoPi = 2 * pi;
        decimal turns = Convert.ToDecimal(a64) / twoPi;
        decimal wholeTurns = Convert.ToInt64(turns);
        decimal fraction = turns - wholeTurns;
        return Convert.ToDouble(twoPi * fraction);
    }

    /// <summary>
    /// Sine, cosine and tangent repeat every 2π, so applying them to the reduced angle gives the
    /// value for the raw angle up to rounding.
    /// </summary>
    internal static double Int64Sin(long a64)
    {
        return Math.Sin(ReduceAngle(a64));
    }

    internal static double Int64Cos(long a64)
    {
        return Math.Cos(ReduceAngle(a64));
    }

    internal static double Int64Tan(long a64)
    {
        return Math.Tan(ReduceAngle(a64));
    }

    /// <summary>
    /// Computes ln(a64) as ln(a64 / scale) + ln(scale), with the quotient formed in decimal before
    /// conversion to double. Example: for a64 = scale², both terms equal ln(scale) and their sum is
    /// ln(a64). A zero or negative argument follows Math.Log and yields −∞ or NaN.
    /// </summary>
    internal static double DecimalLog(decimal a64)
    {
        decimal scale = decimal.Parse("3037000499.9760496922867524030306", CultureInfo.InvariantCulture);
        return (Math.Log(Convert.ToDouble(a64 / scale)) + Math.Log(Convert.ToDouble(scale)));
    }

    /// <summary>
    /// Computes asinh(x) = ln(x + √(x² + 1)) for a long, working on |x| and using asinh(−x) =
    /// −asinh(x) to restore the sign.
    /// </summary>
    internal static double Int64Asinh(long a64)
    {
        long minValue = long.MinValue;
        double log2 = Math.Log(2.0);
        // long.MinValue has no positive long counterpart, so its magnitude 2^63 is formed in
        // decimal and the large-argument form −(ln 2 + ln|x|) is returned directly.
        if (a64 == minValue)
        {
            decimal magnitude = -((decimal) minValue);
            decimal scale = decimal.Parse("3037000499.9760496922867524030306", CultureInfo.InvariantCulture);
            return -(log2 + (Math.Log(Convert.ToDouble(magnitude / scale)) + Math.Log(Convert.ToDouble(scale))));
        }
        long absolute = a64;
        if (a64 < 0L)
        {
            absolute = -a64;
        }
        double value;
        // Up to 3037000499 the square is at most 9223372030926249001 and still fits in a long,
        // while 3037000500² would overflow. Above that limit √(x² + 1) ≈ x, so x + √(x² + 1) ≈ 2x
        // and the result is ln x + ln 2.
        if (absolute > 3037000499L)
        {
            value = DecimalLog((decimal) absolute) + Math.Log(2.0);
        }
        else
        {
            // Example: x = 1 gives ln(1 + √2) ≈ 0.8814, and x = −1 then returns −0.8814.
            double root = Math.Sqrt((double) ((absolute * absolute) + 1L));
            value = Math.Log(absolute + root);
        }
        if (a64 < 0L)
        {
            value = -value;
        }
        return value;
    }

    /// <summary>
    /// Computes acosh(x) = ln(x + √(x − 1)·√(x + 1)). Above 2^32 the root differs from x by a
    /// relative 1/(2x²), far below double precision, so ln 2 + ln x is used, with ln x split as in
    /// DecimalLog.
    /// </summary>
    internal static double Int64Acosh(long a64)
    {
        double value;
        if (a64 > 0x100000000L)
        {
            decimal large = (decimal) a64;
            decimal scale = decimal.Parse("3037000499.9760496922867524030306", CultureInfo.InvariantCulture);
            value = Math.Log(Convert.ToDouble(large / scale)) + Math.Log(Convert.ToDouble(scale));
            return (Math.Log(2.0) + value);
        }
        value = a64;
        // Below 1 the factor √(x − 1) is NaN, and so is the result. x = 1 gives ln 1 = 0, and x =
        // 2 gives ln(2 + √3) ≈ 1.317.
        return Math.Log((Math.Sqrt(value - 1.0) * Math.Sqrt(value + 1.0)) + value);
    }

    /// <summary>
    /// Selects a function by op − 26: 26 sine, 27 cosine, 28 tangent, 29 cotangent as 1/tan, 39
    /// asinh and 40 acosh. Ops 30 to 38 and every other op fall through to −1.0. Example: op 29
    /// lands on case 3 and returns 1 / tan of the reduced angle.
    /// </summary>
    internal static double Int64TrigFunc(int op, long source)
    {
        switch ((op - 0x1a))
        {
            case 0:
                return Math.Sin(ReduceAngle(source));

            case 1:
                return Math.Cos(ReduceAngle(source));

            case 2:
                return Math.Tan(ReduceAngle(source));

            case 3:
                // For source 0 the reduced angle is 0, tan is 0 and the division yields +∞.
                return (1.0 / Math.Tan(ReduceAngle(source)));

            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
                break;

            case 13:
                return Int64Asinh(source);

            case 14:
                return Int64Acosh(source);
        }
        return -1.0;
    }

    /// <summary>
    /// Sums arrayLength longs in decimal and stores the total only if it fits a long, returning 1;
    /// otherwise it returns 0 and leaves *arraySum unchanged. Only the final total is checked, so
    /// {long.MaxValue, 1, −1} stores long.MaxValue, while {long.MaxValue, 1} returns 0. A zero or
    /// negative arrayLength stores 0 and returns 1.
    /// </summary>
    internal static unsafe int Int64SumFunc(long* arrayData, long* arraySum, int arrayLength)
    {
        long maxValue = long.MaxValue;
        long minValue = long.MinValue;
        decimal sum = 0;
        int remaining = arrayLength;
        // Even 2^31 items of magnitude 2^63 total at most 2^94 ≈ 1.98e28, inside decimal's limit
        // of about 7.9e28, so the running sum cannot overflow.
        while (0 < remaining)
        {
            decimal item = Convert.ToDecimal(*arrayData);
            sum += item;
            arrayData++;
            remaining--;
        }
        decimal upperLimit = (decimal) maxValue;
        if (!((sum > upperLimit) || (sum < ((decimal) minValue))))
        {
            *(arraySum) = Convert.ToInt64(sum);
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Applies 100 add, 101 subtract or 102 multiply to source and operand in decimal, and stores
    /// the result only when it fits a long, returning 1. Any other aFunc, or an out-of-range
    /// result, returns 0 with *target unchanged. Example: 100 with long.MaxValue and 1 gives 2^63,
    /// which is rejected.
    /// </summary>
    internal static unsafe int Int64MathFunc(int aFunc, long source, long operand, long* target)
    {
        long maxValue = long.MaxValue;
        long minValue = long.MinValue;
        switch (aFunc)
        {
            case 100:
            {
                decimal addend = Convert.ToDecimal(operand);
                decimal sum = Convert.ToDecimal(source) + addend;
                decimal upperLimit = (decimal) maxValue;
                if (!((sum > upperLimit) || (sum < ((decimal) minValue))))
                {
                    *(target) = Convert.ToInt64(sum);
                    return 1;
                }
                return 0;
            }
            case 0x65:
            {
                decimal subtrahend = Convert.ToDecimal(operand);
                decimal difference = Convert.ToDecimal(source) - subtrahend;
                decimal upperLimit = (decimal) maxValue;
                if (!((difference > upperLimit) || (difference < ((decimal) minValue))))
                {
                    *(target) = Convert.ToInt64(difference);
                    return 1;
                }
                return 0;
            }
            // A product of two longs can reach 2^126, past decimal's limit, so the multiplication
            // can throw OverflowException; that is caught and reported as 0. Example: 10^15 ×
            // 10^15 = 10^30 throws.
            case 0x66:
            {
                decimal product;
                try
                {
                    decimal multiplier = Convert.ToDecimal(operand);
                    product = Convert.ToDecimal(source) * multiplier;
                }
                catch (Exception)
                {
                    return 0;
                }
                decimal upperLimit = (decimal) maxValue;
                if (!((product > upperLimit) || (product < ((decimal) minValue))))
                {
                    *(target) = Convert.ToInt64(product);
                    return 1;
                }
                return 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// Builds a MiniMapWindow from the native parent handle and view pointer, sizes it, writes its
    /// native window handle through the first argument, and returns a GCHandle pointer. That
    /// pointer is the token the other mini map functions take, and ReleaseMiniMapWndHandlePointer
    /// frees it.
    /// </summary>
    internal static unsafe void* CreateMiniMapWindow(void** pVeeRealWindowHandle, void* parentWindowHandle, void* watchWindowView, int left, int top, int width, int height)
    {
        IntPtr hWndParent = (IntPtr) parentWindowHandle;
        IntPtr objectView = (IntPtr) watchWindowView;
        MiniMapWindow window = new MiniMapWindow(hWndParent, objectView);
        window.SetBounds(left, top, width, height, BoundsSpecified.All);
        *pVeeRealWindowHandle = window.Handle.ToPointer();
        // GCHandle.Alloc without a type makes a normal handle, which keeps the window reachable
        // until the handle is freed.
        return ((IntPtr) GCHandle.Alloc(window)).ToPointer();
    }

    /// <summary>
    /// Turns a pointer from CreateMiniMapWindow back into the window and returns its native handle,
    /// or null when the handle's target is null. A null pointer throws ArgumentNullException, and a
    /// target of another type throws InvalidCastException at the cast.
    /// </summary>
    internal static unsafe void* GetMiniMapWndHandle(void* aWatchWindow)
    {
        if (aWatchWindow == null)
        {
            throw new ArgumentNullException("aWatchWindow");
        }
        GCHandle handle = (GCHandle) ((IntPtr) aWatchWindow);
        object target = handle.Target;
        if (target != null)
        {
            MiniMapWindow window = (MiniMapWindow) target;
            if (window != null)
            {
                return window.Handle.ToPointer();
            }
        }
        return null;
    }

    /// <summary>
    /// Calls ReleaseSource on the window and then frees the GCHandle, after which the pointer no
    /// longer refers to a live handle and must not be passed in again.
    /// </summary>
    internal static unsafe void ReleaseMiniMapWndHandlePointer(void* voidPtrFromGCHandleAlloc)
    {
        if (voidPtrFromGCHandleAlloc == null)
        {
            throw new ArgumentNullException("voidPtrFromGCHandleAlloc");
        }
        GCHandle handle = (GCHandle) ((IntPtr) voidPtrFromGCHandleAlloc);
        object target = handle.Target;
        if (target != null)
        {
            MiniMapWindow window = (MiniMapWindow) target;
            if (window != null)
            {
                window.ReleaseSource();
            }
        }
        // Free runs even when the target is null, so the handle is released in either case.
        handle.Free();
    }

    /// <summary>
    /// Resolves the pointer as GetMiniMapWndHandle does and calls ResponseToGetTheBmp; unlike the
    /// release call it leaves the handle allocated.
    /// </summary>
    internal static unsafe void InformMiniMapToGetBMP(void* voidPtrFromGCHandleAlloc)
    {
        if (voidPtrFromGCHandleAlloc == null)
        {
            throw new ArgumentNullException("voidPtrFromGCHandleAlloc");
        }
        GCHandle handle = (GCHandle) ((IntPtr) voidPtrFromGCHandleAlloc);
        object target = handle.Target;
        if (target != null)
        {
            MiniMapWindow window = (MiniMapWindow) target;
            if (window != null)
            {
                window.ResponseToGetTheBmp();
            }
        }
    }

    /// <summary>
    /// These accessors hold no state of their own and read or write the static settings on
    /// ProcessStatsLogger directly.
    /// </summary>
    internal static int get_ForceOutputEveryNIterations()
    {
        return ProcessStatsLogger.ForceOutputEveryNIterations;
    }

    internal static void set_ForceOutputEveryNIterations(int value)
    {
        ProcessStatsLogger.ForceOutputEveryNIterations = value;
    }

    internal static int get_ForceOutputOnInterval()
    {
        return ProcessStatsLogger.ForceOutputOnInterval;
    }

    internal static void set_ForceOutputOnInterval(int value)
    {
        ProcessStatsLogger.ForceOutputOnInterval = value;
    }

    internal static void LogProcessStats(int iter)
    {
        ProcessStatsLogger.LogStats(iter);
    }

    /// <summary>
    /// U1 marshals forceOutput as a single byte from the native caller.
    /// </summary>
    internal static void LogProcessStatsEx(int iter, [MarshalAs(UnmanagedType.U1)] bool forceOutput)
    {
        ProcessStatsLogger.LogStats(iter, forceOutput);
    }

    /// <summary>
    /// Follows the same pattern as CreateMiniMapWindow: the grid gets the parent handle and site
    /// view pointer, is sized, writes its native handle through the first argument and returns a
    /// normal GCHandle pointer. That pointer is the aPropGrid argument of the functions below and
    /// is freed with ReleaseGCHandlePointer.
    /// </summary>
    internal static unsafe void* CreateVeePropertyGrid(void** pVeeRealWindowHandle, void* parentWindowHandle, void* propGridSiteView, int left, int top, int width, int height)
    {
        IntPtr hWndParent = (IntPtr) parentWindowHandle;
        PropertyGrid propGrid = new VeePropertyGrid(hWndParent, (IntPtr) propGridSiteView);
        propGrid.SetBounds(left, top, width, height, BoundsSpecified.All);
        *pVeeRealWindowHandle = propGrid.Handle.ToPointer();
        return ((IntPtr) GCHandle.Alloc(propGrid)).ToPointer();
    }

    /// <summary>
    /// Returns null when the handle's target is null; a null pointer throws ArgumentNullException.
    /// </summary>
    internal static unsafe void* GetVeePropertyGridWindowHandle(void* aPropGrid)
    {
        if (aPropGrid == null)
        {
            throw new ArgumentNullException("aPropGrid");
        }
        GCHandle handle = (GCHandle) ((IntPtr) aPropGrid);
        object target = handle.Target;
        if (target != null)
        {
            PropertyGrid grid = (PropertyGrid) target;
            if (grid != null)
            {
                return grid.Handle.ToPointer();
            }
        }
        return null;
    }

    /// <summary>
    /// Each setter below resolves the grid from its GCHandle pointer and does nothing when the
    /// target is null; exceptions from the grid reach the caller unchanged.
    /// </summary>
    internal static unsafe void SetVeePropertyGridBounds(void* aPropGrid, int left, int top, int width, int height)
    {
        if (aPropGrid == null)
        {
            throw new ArgumentNullException("aPropGrid");
        }
        GCHandle handle = (GCHandle) ((IntPtr) aPropGrid);
        object target = handle.Target;
        if (target != null)
        {
            try
            {
                ((PropertyGrid) target).SetBounds(left, top, width, height, BoundsSpecified.All);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Both pointers must come from GCHandle.Alloc, the grid from CreateVeePropertyGrid and the
    /// proxy from a handle such as CreateProxyClass returns. The selection is skipped if either
    /// target is null.
    /// </summary>
    internal static unsafe void SetVeePropertyGridSelectedObject(void* aPropGrid, void* proxyPropertyClass)
    {
        if (aPropGrid == null)
        {
            throw new ArgumentNullException("aPropGrid");
        }
        if (proxyPropertyClass == null)
        {
            throw new ArgumentNullException("proxyPropertyClass");
        }
        GCHandle handle = (GCHandle) ((IntPtr) aPropGrid);
        object target = handle.Target;
        GCHandle proxyHandle = (GCHandle) ((IntPtr) proxyPropertyClass);
        object proxy = proxyHandle.Target;
        if ((target != null) && (proxy != null))
        {
            try
            {
                ((PropertyGrid) target).SelectedObject = proxy;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Reads numMultiObjects handle pointers, resolves each to its target and selects them all at
    /// once. Unlike the single-object setter, a null target goes into the array as is instead of
    /// skipping the call.
    /// </summary>
    internal static unsafe void SetVeePropertyGridSelectedObjects(void* aPropGrid, void** proxyPropertyClasses, int numMultiObjects)
    {
        if (aPropGrid == null)
        {
            throw new ArgumentNullException("aPropGrid");
        }
        if (proxyPropertyClasses == null)
        {
            throw new ArgumentNullException("proxyPropertyClasses");
        }
        GCHandle handle = (GCHandle) ((IntPtr) aPropGrid);
        object target = handle.Target;
        if (target != null)
        {
            object[] objArray = new object[numMultiObjects];
            int index = 0;
            while (index < numMultiObjects)
            {
                // Every entry up to numMultiObjects must be a pointer made from a GCHandle.
                objArray[index] = ((GCHandle) ((IntPtr) proxyPropertyClasses[index])).Target;
                index++;
            }
            try
            {
                ((PropertyGrid) target).SelectedObjects = objArray;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Setting SelectedObject to null leaves the grid with nothing selected.
    /// </summary>
    internal static unsafe void ClearVeePropertyGridSelectedObject(void* aPropGrid)
    {
        if (aPropGrid == null)
        {
            throw new ArgumentNullException("aPropGrid");
        }
        GCHandle handle = (GCHandle) ((IntPtr) aPropGrid);
        object target = handle.Target;
        if (target != null)
        {
            try
            {
                ((PropertyGrid) target).SelectedObject = null;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    internal static unsafe void SetVeePropertyGridDisabled(void* aPropGrid)
    {
        if (aPropGrid == null)
        {
            throw new ArgumentNullException("aPropGrid");
        }
        GCHandle handle = (GCHandle) ((IntPtr) aPropGrid);
        object target = handle.Target;
        if (target != null)
        {
            try
            {
                ((PropertyGrid) target).Enabled = false;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    internal static unsafe void SetVeePropertyGridEnabled(void* aPropGrid)
    {
        if (aPropGrid == null)
        {
            throw new ArgumentNullException("aPropGrid");
        }
        GCHandle handle = (GCHandle) ((IntPtr) aPropGrid);
        object target = handle.Target;
        if (target != null)
        {
            try
            {
                ((PropertyGrid) target).Enabled = true;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Frees any GCHandle pointer, such as those from CreateVeePropertyGrid or CreateProxyClass,
    /// without calling anything on the target. The object can then be collected once nothing else
    /// references it.
    /// </summary>
    internal static unsafe void ReleaseGCHandlePointer(void* voidPtrFromGCHandleAlloc)
    {
        if (voidPtrFromGCHandleAlloc == null)
        {
            throw new ArgumentNullException("voidPtrFromGCHandleAlloc");
        }
        GCHandle handle = (GCHandle) ((IntPtr) voidPtrFromGCHandleAlloc);
        handle.Free();
    }

    /// <summary>
    /// Wraps the native carrier pointer in a VeePropertyProxy and returns a normal GCHandle pointer
    /// to it for the selection setters above; the handle keeps it reachable until
    /// ReleaseGCHandlePointer frees it.
    /// </summary>
    internal static unsafe void* CreateProxyClass(void* carrier)
    {
        return ((IntPtr) GCHandle.Alloc(new VeePropertyProxy((IntPtr) carrier))).ToPointer();
    }

    /// <summary>
    /// Copies the null-terminated byte string into a managed string and throws it as a plain
    /// Exception, so this call never returns normally.
    /// </summary>
    internal static unsafe void throwManagedException(sbyte* message)
    {
        throw new Exception(new string(message));
    }

    internal static void DebugAssertMcpp()
    {
    }

    /// <summary>
    /// The window manager service is looked up on every call; with no service registered the call
    /// does nothing.
    /// </summary>
    internal static void SWindowManager_ActivateToolWindow_PropertyGrid()
    {
        IWindowManager service = (IWindowManager) ServiceManager.Instance.GetService(typeof(SWindowManager));
        if (service != null)
        {
            service.GetToolWindow(ToolWindowId.PropertyGridWindow).Activate();
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SWindowManager_ToolWindowExists_PropertyGrid()
    {
        // Returns false when the service is missing, the same as when the tool window does not
        // exist.
        IWindowManager service = (IWindowManager) ServiceManager.Instance.GetService(typeof(SWindowManager));
        bool exists = false;
        if (service != null)
        {
            exists = service.ToolWindowExists(ToolWindowId.PropertyGridWindow);
        }
        return exists;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SWindowManager_ToolWindowExists_OutputWindow()
    {
        IWindowManager service = (IWindowManager) ServiceManager.Instance.GetService(typeof(SWindowManager));
        if (service != null)
        {
            return service.ToolWindowExists(ToolWindowId.OutputWindow);
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SWindowManager_ToolWindowExists_FindResults()
    {
        IWindowManager service = (IWindowManager) ServiceManager.Instance.GetService(typeof(SWindowManager));
        if (service != null)
        {
            return service.ToolWindowExists(ToolWindowId.FindResultsWindow);
        }
        return false;
    }

    internal static void SWindowManager_ActivateToolWindow_FindResults()
    {
        IWindowManager service = (IWindowManager) ServiceManager.Instance.GetService(typeof(SWindowManager));
        if (service != null)
        {
            service.GetToolWindow(ToolWindowId.FindResultsWindow).Activate();
        }
    }

    internal static void SWindowManager_RaiseClientViewChangedEvent()
    {
        // The service registered for SWindowManager is cast to IWindowManagerInternal here, so it
        // must also implement that interface or the cast throws InvalidCastException.
        IWindowManagerInternal service = (IWindowManagerInternal) ServiceManager.Instance.GetService(typeof(SWindowManager));
        if (service != null)
        {
            service.RaiseClientViewChangedEvent();
        }
    }

    internal static unsafe void SWindowManager_UpdateWindowsTitleFromPP(sbyte* newTitle)
    {
        IWindowManagerInternal service = (IWindowManagerInternal) ServiceManager.Instance.GetService(typeof(SWindowManager));
        if (service != null)
        {
            service.UpdateWindowsTitleFromPP(new string(newTitle));
        }
    }

    /// <summary>
    /// Returns the full message length in native bytes, even when bufferLength is too small to
    /// hold it, so a caller can pass a null buffer first to ask for the size. Returns 0 when the
    /// service or the message is missing.
    /// </summary>
    internal static unsafe int SStatusBar_get_CurrentStatusMessage(sbyte* buffer, int bufferLength)
    {
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        int length = 0;
        if (service != null)
        {
            string currentStatusMessage = service.CurrentStatusMessage;
            if (currentStatusMessage != null)
            {
                length = ansiByteCount(currentStatusMessage);
                if (buffer != null)
                {
                    MarshalAndCopyStringToAnsiBuffer(currentStatusMessage, buffer, bufferLength);
                }
            }
        }
        return length;
    }

    /// <summary>
    /// Each getter reports 1 or 0 to the native side, and 0 when the status bar service is missing,
    /// the same as a hidden panel or disabled updates.
    /// </summary>
    internal static int SStatusBar_get_ProgressBarVisible()
    {
        bool visible = false;
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            visible = service.ProgressBarVisible;
        }
        return visible ? 1 : 0;
    }

    /// <summary>
    /// Any nonzero value counts as true, so 5 shows the progress bar and 0 hides it; the same holds
    /// for the other setters. With no service the call does nothing.
    /// </summary>
    internal static void SStatusBar_set_ProgressBarVisible(int value)
    {
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            byte state;
            if (value == 0)
            {
                state = 0;
            }
            else
            {
                state = 1;
            }
            service.ProgressBarVisible = state != 0;
        }
    }

    internal static int SStatusBar_get_LocationPanelVisible()
    {
        bool visible = false;
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            visible = service.LocationPanelVisible;
        }
        return visible ? 1 : 0;
    }

    internal static void SStatusBar_set_LocationPanelVisible(int value)
    {
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            byte state;
            if (value == 0)
            {
                state = 0;
            }
            else
            {
                state = 1;
            }
            service.LocationPanelVisible = state != 0;
        }
    }

    internal static int SStatusBar_get_SizePanelVisible()
    {
        bool visible = false;
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            visible = service.SizePanelVisible;
        }
        return visible ? 1 : 0;
    }

    internal static void SStatusBar_set_SizePanelVisible(int value)
    {
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            byte state;
            if (value == 0)
            {
                state = 0;
            }
            else
            {
                state = 1;
            }
            service.SizePanelVisible = state != 0;
        }
    }

    internal static int SStatusBar_get_StatusMessageUpdatesEnabled()
    {
        bool enabled = false;
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            enabled = service.StatusMessageUpdatesEnabled;
        }
        return enabled ? 1 : 0;
    }

    internal static void SStatusBar_set_StatusMessageUpdatesEnabled(int value)
    {
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            byte state;
            if (value == 0)
            {
                state = 0;
            }
            else
            {
                state = 1;
            }
            service.StatusMessageUpdatesEnabled = state != 0;
        }
    }

    /// <summary>
    /// percentComplete is passed to the service as is.
    /// </summary>
    internal static void SStatusBar_UpdateProgress(int percentComplete)
    {
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            service.UpdateProgress(percentComplete);
        }
    }

    internal static void SStatusBar_UpdateLocationPanel(int left, int top)
    {
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            service.UpdateLocationPanel(left, top);
        }
    }

    internal static void SStatusBar_UpdateSizePanel(int width, int height)
    {
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            service.UpdateSizePanel(width, height);
        }
    }

    internal static unsafe void SStatusBar_WriteStatus(sbyte* message)
    {
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            service.WriteStatus(new string(message));
        }
    }

    /// <summary>
    /// The int is cast straight to StatusBarMessageImportance; a C# enum cast does not check that
    /// the value names a member, so any int reaches WriteStatus.
    /// </summary>
    internal static unsafe void SStatusBar_WriteStatus2(sbyte* message, int importance)
    {
        IStatusBar service = (IStatusBar) ServiceManager.Instance.GetService(typeof(SStatusBar));
        if (service != null)
        {
            service.WriteStatus(new string(message), (StatusBarMessageImportance) importance);
        }
    }
}
