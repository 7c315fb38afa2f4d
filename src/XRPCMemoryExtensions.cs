/*
 * Extension methods on XRPC that read and write primitive values in target memory through
 * xrpc.xbCon.DebugTarget's GetMemory and SetMemory. Each fixed-size call moves bytes through a
 * freshly allocated 32-byte scratch array, of which only the first one to eight bytes are used.
 * Multi-byte values are byte-reversed around BitConverter so they go to and come from the target
 * most significant byte first. The Xor, And and Or helpers pair a Read and Write of the same width
 * into a read-modify-write of one location.
 */
using System;
using System.Text;
using XRPCLib;
using System.Windows.Forms;
using System.Security.Cryptography;
/// <summary>
/// Holds no state: every call allocates its own buffer, so calls share nothing but the XRPC
/// connection passed in.
/// </summary>
public static class XRPCMemoryExtensions
{
    
    /// <summary>
    /// The cast reinterprets the raw byte, so 0xFF reads as -1 and 0x7F as 127.
    /// </summary>
    public static sbyte ReadSByte(this XRPC xrpc, uint offset) {
		byte[] tmp_GetMemory = new byte[32];
		uint tmp_out;
	    xrpc.xbCon.DebugTarget.GetMemory(offset, 1, tmp_GetMemory, out tmp_out);
		return (sbyte)tmp_GetMemory[0];
	}
	/// <summary>
	/// Any nonzero byte counts as true, so 0x02 also reads true, while WriteBoolean only ever
	/// stores 0x01 or 0x00.
	/// </summary>
	public static bool ReadBoolean(this XRPC xrpc, uint offset) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
		xrpc.xbCon.DebugTarget.GetMemory(offset, 1, tmp_GetMemory, out tmp_out);
		return (tmp_GetMemory[0] != 0);
	}
	/// <summary>
	/// Overwrites the caller's array with data.Length bytes from the target, so that length caps
	/// the returned text; with no NUL in the buffer the whole buffer becomes the string.
	/// </summary>
	public static string ReadStringWithBuffer(this XRPC xrpc, uint offset, byte[] data) {
		uint tmp_out;
		xrpc.xbCon.DebugTarget.GetMemory(offset, (uint)data.Length, data, out tmp_out);
		// Encoding.ASCII turns bytes above 0x7F into '?'.
		return Encoding.ASCII.GetString(data).Split('\0')[0];
	}
	/// <summary>
	/// Uses a fixed 32-byte window, so longer text comes back cut to 32 characters.
	/// </summary>
	public static string ReadString(this XRPC xrpc, uint offset) {
		return xrpc.ReadStringWithBuffer(offset, new byte[32]);
	}
	public static void WriteSByte(this XRPC xrpc, uint offset, sbyte val) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
		tmp_GetMemory[0] = (byte)val;
		xrpc.xbCon.DebugTarget.SetMemory(offset, 1, tmp_GetMemory, out tmp_out);
	}
    public static void WriteBoolean(this XRPC xrpc, uint offset, bool writebit) {
		byte[] tmp_GetMemory = new byte[32];
		uint tmp_out;
		tmp_GetMemory[0] = writebit ? (byte)0x01 : (byte)0x00;
        xrpc.xbCon.DebugTarget.SetMemory(offset, 1, tmp_GetMemory, out tmp_out);
    }
    public static void WriteInt16(this XRPC xrpc, uint offset, short val) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
		// On a little-endian host GetBytes gives the least significant byte first; reversing the
		// first two bytes sends 0x1234 as 12 34.
		BitConverter.GetBytes(val).CopyTo(tmp_GetMemory, 0);
		Array.Reverse(tmp_GetMemory, 0, 2);
		xrpc.xbCon.DebugTarget.SetMemory(offset, 2, tmp_GetMemory, out tmp_out);
	}
	public static void WriteInt32(this XRPC xrpc, uint offset, int val) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
		// For 0x12345678, GetBytes yields 78 56 34 12 and the reverse makes it 12 34 56 78; only
		// those 4 bytes are passed to SetMemory, the other 28 scratch bytes are never sent.
		BitConverter.GetBytes(val).CopyTo(tmp_GetMemory, 0);
		Array.Reverse(tmp_GetMemory, 0, 4);
		xrpc.xbCon.DebugTarget.SetMemory(offset, 4, tmp_GetMemory, out tmp_out);
	}
	public static void WriteInt64(this XRPC xrpc, uint offset, long val) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
		// Same reversal over 8 bytes, so the most significant byte of the long lands at the lowest
		// address.
		BitConverter.GetBytes(val).CopyTo(tmp_GetMemory, 0);
		Array.Reverse(tmp_GetMemory, 0, 8);
		xrpc.xbCon.DebugTarget.SetMemory(offset, 8, tmp_GetMemory, out tmp_out);
	}
	public static byte ReadByte(this XRPC xrpc, uint offset) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
        xrpc.xbCon.DebugTarget.GetMemory(offset, 1, tmp_GetMemory, out tmp_out);
		return tmp_GetMemory[0];
	}
	public static void WriteByte(this XRPC xrpc, uint offset, byte val) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
		tmp_GetMemory[0] = val;
		xrpc.xbCon.DebugTarget.SetMemory(offset, 1, tmp_GetMemory, out tmp_out);
	}
	public static void WriteUInt16(this XRPC xrpc, uint offset, ushort val) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
		BitConverter.GetBytes(val).CopyTo(tmp_GetMemory, 0);
		Array.Reverse(tmp_GetMemory, 0, 2);
		xrpc.xbCon.DebugTarget.SetMemory(offset, 2, tmp_GetMemory, out tmp_out);
	}
	public static void WriteUInt32(this XRPC xrpc, uint offset, uint val) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
		BitConverter.GetBytes(val).CopyTo(tmp_GetMemory, 0);
		Array.Reverse(tmp_GetMemory, 0, 4);
		xrpc.xbCon.DebugTarget.SetMemory(offset, 4, tmp_GetMemory, out tmp_out);
	}
	public static short ReadInt16(this XRPC xrpc, uint offset) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
        xrpc.xbCon.DebugTarget.GetMemory(offset, 2, tmp_GetMemory, out tmp_out);
		// Target bytes 12 34 become 34 12 so that BitConverter on a little-endian host returns
		// 0x1234, mirroring WriteInt16.
		Array.Reverse(tmp_GetMemory, 0, 2);
		return BitConverter.ToInt16(tmp_GetMemory, 0);
	}
	public static void WriteUInt64(this XRPC xrpc, uint offset, ulong val) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
		BitConverter.GetBytes(val).CopyTo(tmp_GetMemory, 0);
		Array.Reverse(tmp_GetMemory, 0, 8);
		xrpc.xbCon.DebugTarget.SetMemory(offset, 8, tmp_GetMemory, out tmp_out);
	}
	public static void WriteSingle(this XRPC xrpc, uint offset, float val) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
		// Writes the IEEE bit pattern of the float, so 1.0f (0x3F800000) is sent as 3F 80 00 00.
		BitConverter.GetBytes(val).CopyTo(tmp_GetMemory, 0);
		Array.Reverse(tmp_GetMemory, 0, 4);
	    xrpc.xbCon.DebugTarget.SetMemory(offset, 4, tmp_GetMemory, out tmp_out);
	}
	/// <summary>
	/// Read and write are two separate round trips, so a change made on the target between them is
	/// overwritten. Example: 0x00FF xor 0x0F0F stores 0x0FF0, and applying the same val again
	/// restores the original.
	/// </summary>
	public static void XorUInt16(this XRPC xrpc, uint offset, ushort val) {
		ushort read = xrpc.ReadUInt16(offset);
		read ^= val;
		xrpc.WriteUInt16(offset, read);
	}
	public static void XorUInt32(this XRPC xrpc, uint offset, uint val) {
		uint read = xrpc.ReadUInt32(offset);
		read ^= val;
		xrpc.WriteUInt32(offset, read);
	}
	public static void XorUInt64(this XRPC xrpc, uint offset, ulong val) {
		ulong read = xrpc.ReadUInt64(offset);
		read ^= val;
		xrpc.WriteUInt64(offset, read);
	}
	/// <summary>
	/// The signed variants combine bits the same way, sign bit included, so -1 xor 1 stores -2.
	/// </summary>
	public static void XorInt16(this XRPC xrpc, uint offset, short val) {
		short read = xrpc.ReadInt16(offset);
		read ^= val;
		xrpc.WriteInt16(offset, read);
	}
	public static void XorInt32(this XRPC xrpc, uint offset, int val) {
		int read = xrpc.ReadInt32(offset);
		read ^= val;
		xrpc.WriteInt32(offset, read);
	}
	public static void XorInt64(this XRPC xrpc, uint offset, long val) {
		long read = xrpc.ReadInt64(offset);
		read ^= val;
		xrpc.WriteInt64(offset, read);
	}
	/// <summary>
	/// Keeps only the bits that are also set in val: 0x1234 and 0x00FF stores 0x0034, and val 0
	/// clears the location.
	/// </summary>
	public static void AndUInt16(this XRPC xrpc, uint offset, ushort val) {
		ushort read = xrpc.ReadUInt16(offset);
		read &= val;
		xrpc.WriteUInt16(offset, read);
	}
	public static void AndUInt32(this XRPC xrpc, uint offset, uint val) {
		uint read = xrpc.ReadUInt32(offset);
		read &= val;
		xrpc.WriteUInt32(offset, read);
	}
	public static void AndUInt64(this XRPC xrpc, uint offset, ulong val) {
		ulong read = xrpc.ReadUInt64(offset);
		read &= val;
		xrpc.WriteUInt64(offset, read);
	}
	public static void AndInt16(this XRPC xrpc, uint offset, short val) {
		short read = xrpc.ReadInt16(offset);
		read &= val;
		xrpc.WriteInt16(offset, read);
	}
	public static void AndInt32(this XRPC xrpc, uint offset, int val) {
		int read = xrpc.ReadInt32(offset);
		read &= val;
		xrpc.WriteInt32(offset, read);
	}
	public static void AndInt64(this XRPC xrpc, uint offset, long val) {
		long read = xrpc.ReadInt64(offset);
		read &= val;
		xrpc.WriteInt64(offset, read);
	}
	/// <summary>
	/// Sets every bit that is set in val and leaves the rest: 0x1200 or 0x0034 stores 0x1234.
	/// </summary>
	public static void OrUInt16(this XRPC xrpc, uint offset, ushort val) {
		ushort read = xrpc.ReadUInt16(offset);
		read |= val;
		xrpc.WriteUInt16(offset, read);
	}
	public static void OrUInt32(this XRPC xrpc, uint offset, uint val) {
		uint read = xrpc.ReadUInt32(offset);
		read |= val;
		xrpc.WriteUInt32(offset, read);
	}
	public static void OrUInt64(this XRPC xrpc, uint offset, ulong val) {
		ulong read = xrpc.ReadUInt64(offset);
		read |= val;
		xrpc.WriteUInt64(offset, read);
	}
	public static void OrInt16(this XRPC xrpc, uint offset, short val) {
		short read = xrpc.ReadInt16(offset);
		read |= val;
		xrpc.WriteInt16(offset, read);
	}
	public static void OrInt32(this XRPC xrpc, uint offset, int val) {
		int read = xrpc.ReadInt32(offset);
		read |= val;
		xrpc.WriteInt32(offset, read);
	}
	public static void OrInt64(this XRPC xrpc, uint offset, long val) {
		long read = xrpc.ReadInt64(offset);
		read |= val;
		xrpc.WriteInt64(offset, read);
	}
	public static int ReadInt32(this XRPC xrpc, uint offset) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
        xrpc.xbCon.DebugTarget.GetMemory(offset, 4, tmp_GetMemory, out tmp_out);
		Array.Reverse(tmp_GetMemory, 0, 4);
		// Target bytes 00 00 01 00 are reversed to 00 01 00 00 and decode as 256.
		return BitConverter.ToInt32(tmp_GetMemory, 0);
	}
	public static long ReadInt64(this XRPC xrpc, uint offset) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
        xrpc.xbCon.DebugTarget.GetMemory(offset, 8, tmp_GetMemory, out tmp_out);
		Array.Reverse(tmp_GetMemory, 0, 8);
		return BitConverter.ToInt64(tmp_GetMemory, 0);
	}
	public static ushort ReadUInt16(this XRPC xrpc, uint offset) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
        xrpc.xbCon.DebugTarget.GetMemory(offset, 2, tmp_GetMemory, out tmp_out);
		Array.Reverse(tmp_GetMemory, 0, 2);
		return BitConverter.ToUInt16(tmp_GetMemory, 0);
	}
	public static uint ReadUInt32(this XRPC xrpc, uint offset) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
        xrpc.xbCon.DebugTarget.GetMemory(offset, 4, tmp_GetMemory, out tmp_out);
		Array.Reverse(tmp_GetMemory, 0, 4);
		return BitConverter.ToUInt32(tmp_GetMemory, 0);
	}
	public static ulong ReadUInt64(this XRPC xrpc, uint offset) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
        xrpc.xbCon.DebugTarget.GetMemory(offset, 8, tmp_GetMemory, out tmp_out);
		Array.Reverse(tmp_GetMemory, 0, 8);
		// The Xor, And and Or 64-bit helpers depend on this reversal matching WriteUInt64 so the
		// value round-trips unchanged.
		return BitConverter.ToUInt64(tmp_GetMemory, 0);
	}
	public static float ReadSingle(this XRPC xrpc, uint offset) {
		byte[] tmp_GetMemory = new byte[32];
        uint tmp_out;
        xrpc.xbCon.DebugTarget.GetMemory(offset, 4, tmp_GetMemory, out tmp_out);
		Array.Reverse(tmp_GetMemory, 0, 4);
		// Target bytes 3F 80 00 00 reverse to 00 00 80 3F and decode as 1.0f, the inverse of
		// WriteSingle.
		return BitConverter.ToSingle(tmp_GetMemory, 0);
	}
}
