/*
 * Each argument after the first two becomes a native UTF-16 block, and one extra block holds a
 * copy of the last. All blocks are printed and released, then the program reports the OS value and
 * admin status. Finally it writes a shortcut to the first argument at the path in the second and
 * prints that file's size.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using RemLocaleWrapper;

static unsafe class Program
{
	static void Main(string[] args)
	{
		using (ManagedLocale locale = new ManagedLocale())
		{
			int n = args.Length - 2;
			// The slot after the argument blocks receives the copy made below.
			std.NativeBlock* blocks = stackalloc std.NativeBlock[n + 1];
			for (int i = 0; i < n; i++)
			{
				locale.MarshalString(args[i + 2], blocks + i);
			}
			std.NativeBlock.CopyFrom(blocks + n, blocks + n - 1);
			for (int i = 0; i <= n; i++)
			{
				// Offset 0 of a block holds the pointer to its text.
				Console.WriteLine(Marshal.PtrToStringUni(*(IntPtr*)(blocks + i)));
				std.NativeBlock.Release(blocks + i);
			}
			Console.WriteLine("OS: {0:X8}", locale.GetOSValue());
			Console.WriteLine("Admin: {0}", locale.IsUserInAdminGroup());
			// The working directory is the target's own folder; the icon path and the arguments
			// are left empty.
			locale.CreateDeskTopShortCut(args[0], args[1], "Example shortcut", Path.GetDirectoryName(args[0]), "", "");
			Console.WriteLine("{0}: {1} bytes", args[1], new FileInfo(args[1]).Length);
		}
	}
}
