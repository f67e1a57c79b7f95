/*
 * Tests ManagedLocale through its public calls. A copied block keeps its own text after the source
 * is re-marshalled, and GetOSValue's fields match Environment.OSVersion. The admin check agrees
 * with the user being root, and an empty description is left out of the link file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using RemLocaleWrapper;
using Xunit;

public unsafe class ManagedLocaleTests
{
	[Fact]
	public void MarshalCopyAndRelease()
	{
		std.NativeBlock a = default(std.NativeBlock), b;
		using (ManagedLocale locale = new ManagedLocale())
		{
			locale.MarshalString("héllo", &a);
			// b starts unassigned and is filled here from a.
			std.NativeBlock.CopyFrom(&b, &a);
			locale.MarshalString("wörld", &a);
			Assert.Equal("wörld", Marshal.PtrToStringUni(*(IntPtr*)&a));
			// b still reads the old text, so the copy has its own allocation.
			Assert.Equal("héllo", Marshal.PtrToStringUni(*(IntPtr*)&b));
		}
		std.NativeBlock.Release(&a);
		// Releasing a second time must not fail.
		std.NativeBlock.Release(&a);
		std.NativeBlock.Release(&b);
	}

	[Fact]
	public void OSValue()
	{
		Version v = Environment.OSVersion.Version;
		uint value = new ManagedLocale().GetOSValue();
		Assert.Equal((uint)v.Major, value & 0xFF);
		Assert.Equal((uint)v.Minor, value >> 8 & 0xFF);
		// Only the low 16 bits of Build fit above bit 16 of a 32-bit value.
		Assert.Equal((uint)v.Build & 0xFFFF, value >> 16);
	}

	[Fact]
	public void AdminIsRoot()
	{
		Assert.Equal(Environment.UserName == "root", new ManagedLocale().IsUserInAdminGroup());
	}

	[Fact]
	public void ShortcutLeavesOutEmptyDescription()
	{
		string lnk = Path.GetTempFileName();
		new ManagedLocale().CreateDeskTopShortCut("/usr/bin/env", lnk, "", "/usr/bin", "/i.ico", "-i");
		byte[] data = File.ReadAllBytes(lnk);
		File.Delete(lnk);
		Assert.Equal(0x4C, BitConverter.ToInt32(data, 0));
		Assert.Equal(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray(), new ArraySegment<byte>(data, 4, 16));
		// 0xF8 is the Unicode bit 0x80 plus 0x08, 0x10, 0x20 and 0x40 for the four non-empty
		// strings; 0x04 for the description is absent.
		Assert.Equal(0xF8, BitConverter.ToInt32(data, 20));
		// Each string is preceded by its 16-bit length, which decodes as one character. For
		// example, 12 precedes "/usr/bin/env". The final two null characters are the 4-byte
		// terminator.
		Assert.Equal("\u000C/usr/bin/env\u0008/usr/bin\u0002-i\u0006/i.ico\0\0", Encoding.Unicode.GetString(data, 76, data.Length - 76));
	}
}
