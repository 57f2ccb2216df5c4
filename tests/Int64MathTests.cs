/*
 * Drives the native 64-bit integer routines through unsafe pointers: string parsers for decimal,
 * binary and octal text, an angle-reducing math function, and sums and arithmetic that report
 * overflow by returning 0.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

public unsafe class Int64MathTests
{
	static int Parse(Func<IntPtr, IntPtr, int> parser, string text, out long result)
	{
		// The text is copied into unmanaged memory as ANSI and value lives on this frame, so the
		// parser gets only two raw addresses; the string is freed straight after the call, so a
		// parser may not keep the pointer.
		IntPtr str = Marshal.StringToHGlobalAnsi(text);
		long value = 0;
		int ok = parser(str, (IntPtr)(&value));
		Marshal.FreeHGlobal(str);
		result = value;
		return ok;
	}

	[Fact]
	public void StringsParseAsDecimalBinaryAndOctal()
	{
		long result;
		Assert.Equal(1, Parse((s, r) => Module1.StrtoInt64((sbyte*)s, (long*)r), "-12.5E1", out result));
		Assert.Equal(-125, result);
		// Parsing stops at the first character that is not a digit, so "12abc" still succeeds with
		// 12.
		Assert.Equal(1, Parse((s, r) => Module1.StrtoInt64((sbyte*)s, (long*)r), "12abc", out result));
		Assert.Equal(12, result);
		// The expected 700 is 7 times ten to the second power.
		Assert.Equal(1, Parse((s, r) => Module1.StrtoInt64((sbyte*)s, (long*)r), "7d2", out result));
		Assert.Equal(700, result);
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		// Under de-DE the comma is the decimal separator; the expected 2 rather than 25 shows the
		// point is not skipped as a group separator. The old culture is put back before the
		// asserts, so a failing assert cannot leave de-DE set.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		int ok = Parse((s, r) => Module1.StrtoInt64((sbyte*)s, (long*)r), "2.5", out result);
		Thread.CurrentThread.CurrentCulture = culture;
		Assert.Equal(1, ok);
		Assert.Equal(2, result);
		// This is one more than long.MaxValue, so the parse reports failure with 0.
		Assert.Equal(0, Parse((s, r) => Module1.StrtoInt64((sbyte*)s, (long*)r), "9223372036854775808", out result));
		Assert.Equal(1, Parse((s, r) => Module1.StrtoInt64_B((sbyte*)s, (long*)r), "1011", out result));
		Assert.Equal(11, result);
		Assert.Equal(0, Parse((s, r) => Module1.StrtoInt64_B((sbyte*)s, (long*)r), "1012", out result));
		// 7·64 + 7·8 + 7 = 511.
		Assert.Equal(1, Parse((s, r) => Module1.StrtoInt64_Q((sbyte*)s, (long*)r), "777", out result));
		Assert.Equal(511, result);
	}

	[Fact]
	public void TrigonometryReducesTheAngle()
	{
		// This is 7 radians less one full turn, about 0.7168; each result is compared with the
		// Math value at this reduced angle, to ten decimal places.
		double reduced = 7 - 2 * Math.PI;
		Assert.Equal(1.0 / Math.Tan(reduced), Module1.Int64TrigFunc(0x1a + 3, 7), 10);
		Assert.Equal(Math.Sin(reduced), Module1.Int64TrigFunc(0x1a, 7), 10);
		// Log(5 + √26) is the inverse hyperbolic sine of 5.
		Assert.Equal(Math.Log(5 + Math.Sqrt(26)), Module1.Int64TrigFunc(0x1a + 13, 5), 10);
		Assert.Equal(-1.0, Module1.Int64TrigFunc(0x1a + 4, 7));
	}

	[Fact]
	public void SumsAndProductsReportOverflow()
	{
		long[] data = { 1, 2, long.MaxValue - 3 };
		long target = 0;
		fixed (long* p = data)
		{
			// 1 + 2 + (MaxValue − 3) lands exactly on MaxValue, so there is no overflow; once the
			// first element is raised to 2, the sum passes MaxValue and 0 comes back.
			Assert.Equal(1, Module1.Int64SumFunc(p, &target, 3));
			Assert.Equal(long.MaxValue, target);
			data[0] = 2;
			Assert.Equal(0, Module1.Int64SumFunc(p, &target, 3));
		}
		Assert.Equal(0, Module1.Int64MathFunc(0x66, long.MaxValue, 2, &target));
		Assert.Equal(1, Module1.Int64MathFunc(0x65, long.MinValue + 1, 1, &target));
		Assert.Equal(long.MinValue, target);
		// An operation code with no matching case returns 0 as well.
		Assert.Equal(0, Module1.Int64MathFunc(99, 1, 1, &target));
	}
}
