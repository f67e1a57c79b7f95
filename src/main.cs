/*
 * Wraps native helpers on Module1 in a disposable managed class. Each method copies its string
 * arguments into unmanaged null-terminated UTF-16 buffers, passes raw pointers to a helper, and
 * frees the buffers afterwards. NativeBlock is a fixed 28-byte struct used only through pointers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualC;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace std
{
    /// <summary>
    /// The 28-byte sequential size sets the layout native code sees, though no fields are declared
    /// here.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [DebugInfoInPDB()]
    [MiscellaneousBits(64)]
    [NativeCppClass()]
    [UnsafeValueType()]
    public unsafe struct NativeBlock
    {
        [SpecialName]
		public static void CopyFrom(std.NativeBlock* s, std.NativeBlock* t)
		{
			Module1.iy(s, t);
		}

		[SpecialName]
		public static void Release(std.NativeBlock* s)
		{
			Module1.ja(s);
		}
	}
}

namespace RemLocaleWrapper
{
	public class ManagedLocale : IDisposable
	{
		public unsafe void MarshalString(string s, std.NativeBlock* os)
		{
			// The buffer is freed only after Module1.ir returns, so the pointer stays valid during
			// that call.
			IntPtr hglobalUni = Marshal.StringToHGlobalUni(s);
			char* ptr = (char*)hglobalUni.ToPointer();
			Module1.ir(os, ptr);
			IntPtr ptr2 = new IntPtr((void*)ptr);
			Marshal.FreeHGlobal(ptr2);
		}

		public uint GetOSValue()
		{
			return Module1.ic();
		}

		public unsafe void CreateDeskTopShortCut(string FilePath, string LnkPath, string LnkDescription, string WorkDir, string IconPath, string Args)
		{
			IntPtr coTaskMemUni = Marshal.StringToCoTaskMemUni(FilePath);
			IntPtr coTaskMemUni2 = Marshal.StringToCoTaskMemUni(LnkPath);
			IntPtr coTaskMemUni3 = Marshal.StringToCoTaskMemUni(LnkDescription);
			IntPtr coTaskMemUni4 = Marshal.StringToCoTaskMemUni(WorkDir);
			IntPtr coTaskMemUni5 = Marshal.StringToCoTaskMemUni(IconPath);
			IntPtr coTaskMemUni6 = Marshal.StringToCoTaskMemUni(Args);
			// All six buffers stay allocated until this call returns, because it receives only raw
			// pointers.
			Module1.ht((char*)coTaskMemUni.ToPointer(), (char*)coTaskMemUni2.ToPointer(), (char*)coTaskMemUni3.ToPointer(), (char*)coTaskMemUni4.ToPointer(), (char*)coTaskMemUni5.ToPointer(), (char*)coTaskMemUni6.ToPointer());
			Marshal.FreeCoTaskMem(coTaskMemUni);
			Marshal.FreeCoTaskMem(coTaskMemUni2);
			Marshal.FreeCoTaskMem(coTaskMemUni3);
			Marshal.FreeCoTaskMem(coTaskMemUni4);
			Marshal.FreeCoTaskMem(coTaskMemUni5);
			Marshal.FreeCoTaskMem(coTaskMemUni6);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsUserInAdminGroup()
		{
			// Only exactly 1 counts as true. Any other return value gives false.
			return Module1.hs() == 1;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			// Dispose(bool) does nothing here. This call keeps the standard pattern for subclasses
			// that override it.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
