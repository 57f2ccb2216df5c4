/*
 * Checks the helpers that copy managed strings into the C runtime heap or into a caller's buffer,
 * look up assemblies in a native linked list, free browse lists, release GC handles and turn
 * native messages into managed exceptions.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using vee = Veemix85.VeeDefs.vee;

public unsafe class NativeStringTests
{
	static string Take(sbyte* native)
	{
		// Strings from MarshalAndCopyStringToAnsi and strcopy are freed with the C runtime free,
		// so they must come from that heap and not from Marshal's.
		string text = new string(native);
		Module1.free(native);
		return text;
	}

	[Fact]
	public void StringsAreCopiedIntoTheCRuntimeHeap()
	{
		Assert.True(Module1.MarshalAndCopyStringToAnsi(null) == null);
		Assert.Equal("", Take(Module1.MarshalAndCopyStringToAnsi("")));
		sbyte* copy = Module1.MarshalAndCopyStringToAnsi("COM1");
		Assert.Equal("COM1", Take(Module1.strcopy(copy)));
		Assert.True(Module1.strcopy(null) == null);
		// strchr returns a pointer into copy itself, here at the 'M' of "COM1", so copy must not
		// be freed before this read.
		Assert.Equal("M1", new string(Module1.strchr(copy, 'M')));
		Assert.True(Module1.strrchr(copy, 'x') == null);
		Assert.Equal("COM1", Take(copy));
	}

	[Fact]
	public void BufferCopiesAreCutAtTheBufferLength()
	{
		sbyte* buffer = stackalloc sbyte[16];
		buffer[0] = 42;
		Module1.MarshalAndCopyStringToAnsiBuffer(null, buffer, 16);
		// A null string leaves the buffer untouched, so the marker 42 survives.
		Assert.Equal(42, buffer[0]);
		Module1.MarshalAndCopyStringToAnsiBuffer("", buffer, 16);
		Assert.Equal("", new string(buffer));
		// With a length of 8, seven characters fit before the terminator, which gives "ABCDEFG".
		Module1.MarshalAndCopyStringToAnsiBuffer("ABCDEFGHIJ", buffer, 8);
		Assert.Equal("ABCDEFG", new string(buffer));
	}

	static vee.tagASSEMBLYINFO* Record(string name, string displayName, vee.tagASSEMBLYINFO* next)
	{
		// calloc zeroes the record, so every field not set below is null.
		vee.tagASSEMBLYINFO* record = (vee.tagASSEMBLYINFO*)Module1.calloc(1, (ulong)sizeof(vee.tagASSEMBLYINFO));
		record->pszName = Module1.MarshalAndCopyStringToAnsi(name);
		record->pszDisplayName = Module1.MarshalAndCopyStringToAnsi(displayName);
		record->pNext = next;
		return record;
	}

	[Fact]
	public void AssembliesAreFoundByNameInTheList()
	{
		vee.tagASSEMBLYINFO* list = Record("Alpha", "Alpha, Version=1.0", Record("Beta", null, Record("Gamma", "Gamma, Version=2.0", null)));
		vee.tagASSEMBLYINFO* find = Record("x", "GAMMA, VERSION=2.0", null);
		// Display names are compared without regard to case, and Beta's null display name is
		// passed over; the match returned is the Gamma node itself.
		Assert.True(Module1.isAssemblyPresent(list, find) == list->pNext->pNext);
		find->pszDisplayName = Module1.MarshalAndCopyStringToAnsi("Delta");
		Assert.True(Module1.isAssemblyPresent(list, find) == null);
		Assert.True(Module1.IsAssemblyNamePresent(list, "Beta"));
		// The short name is compared with case, so "beta" is not found.
		Assert.False(Module1.IsAssemblyNamePresent(list, "beta"));
		Assert.False(Module1.IsAssemblyNamePresent(null, "Beta"));
	}

	[Fact]
	public void BrowseInfoListsAreFreed()
	{
		vee.tagASSEMBROWSEINFO* list = null;
		for (int i = 0; i < 3; i++)
		{
			vee.tagASSEMBROWSEINFO* node = (vee.tagASSEMBROWSEINFO*)Module1.calloc(1, (ulong)sizeof(vee.tagASSEMBROWSEINFO));
			node->pszMemberName = Module1.MarshalAndCopyStringToAnsi("Member" + i);
			node->pNext = list;
			list = node;
		}
		// The three nodes, each pushed on the front, are freed along with their names, and null
		// comes back for the caller to store.
		Assert.True(Module1.freeAssemblyBrowseInfoList(list) == null);
	}

	static WeakReference HandOverAndRelease(Action<IntPtr> release)
	{
		// The object is made and handed over in a method of its own, so no local of the caller
		// keeps it alive when the GC runs.
		object target = new object();
		release(GCHandle.ToIntPtr(GCHandle.Alloc(target)));
		return new WeakReference(target);
	}

	[Fact]
	public void HandlesAreReleasedAndExceptionsThrown()
	{
		foreach (Action<IntPtr> release in new Action<IntPtr>[] {
			h => Module1.ReleaseDotNetObject((void*)h),
			h => Module1.ReleaseGCHandlePointer((void*)h),
			h => Module1.ReleaseWWGCHandlePointer((void*)h) })
		{
			WeakReference released = HandOverAndRelease(release);
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Assert.False(released.IsAlive);
		}
		Assert.Throws<ArgumentNullException>(() => Module1.ReleaseGCHandlePointer(null));
		Assert.Throws<ArgumentNullException>(() => Module1.ReleaseWWGCHandlePointer(null));
		IntPtr message = Marshal.StringToHGlobalAnsi("engine failure");
		Module1.DebugWriteLine((sbyte*)message);
		// throwManagedException raises a plain Exception that carries the native text as its
		// message.
		Exception e = Assert.Throws<Exception>(() => Module1.throwManagedException((sbyte*)message));
		Assert.Equal("engine failure", e.Message);
		Marshal.FreeHGlobal(message);
	}
}
