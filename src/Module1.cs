/*
 * Backs the wrapper with UTF-16 text blocks on the unmanaged heap, an OS version packed into one
 * integer, an administrator check and a shell link writer. ir frees a block before filling it, and
 * ja zeroes the block it frees.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

// The wrapper's native half. A NativeBlock holds at offset 0 a pointer to its own UTF-16 text.
internal static unsafe class Module1
{
	internal static void ir(std.NativeBlock* os, char* ptr)
	{
		// Frees the block's previous text so that re-marshalling into it does not leak.
		ja(os);
		*(IntPtr*)os = Marshal.StringToHGlobalUni(new string(ptr));
	}

	internal static void iy(std.NativeBlock* s, std.NativeBlock* t)
	{
		*(IntPtr*)s = Marshal.StringToHGlobalUni(Marshal.PtrToStringUni(*(IntPtr*)t));
	}

	internal static void ja(std.NativeBlock* s)
	{
		Marshal.FreeHGlobal(*(IntPtr*)s);
		*s = default(std.NativeBlock);
	}

	internal static uint ic()
	{
		Version v = Environment.OSVersion.Version;
		// Major goes in bits 0-7, Minor in 8-15 and Build from bit 16 up; 10.0.19045 gives
		// 0x4A65000A.
		return (uint)(v.Major | v.Minor << 8 | v.Build << 16);
	}

	internal static int hs()
	{
		return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator) ? 1 : 0;
	}

	// Writes a shell link file ([MS-SHLLINK]).
	internal static void ht(char* FilePath, char* LnkPath, char* LnkDescription, char* WorkDir, char* IconPath, char* Args)
	{
		string[] data = { new string(LnkDescription), new string(FilePath), new string(WorkDir), new string(Args), new string(IconPath) };
		int flags = 0x80;
		for (int i = 0; i < 5; i++)
		{
			// Description, target, working directory, arguments and icon map to flags 0x04, 0x08,
			// 0x10, 0x20 and 0x40.
			flags |= data[i].Length > 0 ? 4 << i : 0;
		}
		using (BinaryWriter w = new BinaryWriter(File.Create(new string(LnkPath)), Encoding.Unicode))
		{
			w.Write(0x4C);
			w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
			w.Write(flags);
			// The 4-byte size, 16-byte class id, 4-byte flags and 52 zero bytes fill the 0x4C-byte
			// header.
			w.Write(new byte[52]);
			foreach (string s in data)
			{
				if (s.Length > 0)
				{
					// The count is in characters, not bytes.
					w.Write((ushort)s.Length);
					w.Write(s.ToCharArray());
				}
			}
			// A 4-byte zero closes the file.
			w.Write(0);
		}
	}
}
