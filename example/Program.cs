/*
 * Writes several typed values at separate offsets on the target, reads each one back, and prints
 * it. It then stores a NUL-terminated ASCII string as raw bytes and reads it back as text. Last,
 * it applies XOR, AND and OR masks in turn to one 16-bit value and prints the result after each
 * step.
 */
using System;
using System.Text;
using XRPCLib;

public static class Program
{
	public static void Main() {
		XRPC xrpc = new XRPC();
		// The offsets do not overlap. The Int32 takes 0x1000–0x1003, the two single bytes sit at
		// 0x1004 and 0x1005, the Single starts at 0x1008 and the UInt64 starts at 0x1010.
		xrpc.WriteInt32(0x1000, 0x12345678);
		xrpc.WriteSByte(0x1004, -5);
		xrpc.WriteBoolean(0x1005, true);
		xrpc.WriteSingle(0x1008, 2.5f);
		xrpc.WriteUInt64(0x1010, 0x0102030405060708);
		Console.WriteLine("ReadInt32:   0x{0:X8}", xrpc.ReadInt32(0x1000));
		Console.WriteLine("ReadSByte:   {0}", xrpc.ReadSByte(0x1004));
		Console.WriteLine("ReadBoolean: {0}", xrpc.ReadBoolean(0x1005));
		Console.WriteLine("ReadSingle:  {0}", xrpc.ReadSingle(0x1008));
		Console.WriteLine("ReadUInt64:  0x{0:X16}", xrpc.ReadUInt64(0x1010));

		// The trailing NUL marks where ReadString stops.
		byte[] text = Encoding.ASCII.GetBytes("Hello, console\0");
		uint done;
		xrpc.xbCon.DebugTarget.SetMemory(0x2000, (uint)text.Length, text, out done);
		Console.WriteLine("ReadString:  {0}", xrpc.ReadString(0x2000));

		xrpc.WriteUInt16(0x3000, 0x00F0);
		// Traced: 0x00F0 XOR 0x0FF0 gives 0x0F00, AND 0x0300 then gives 0x0300, and OR 0x8001
		// gives 0x8301.
		xrpc.XorUInt16(0x3000, 0x0FF0);
		Console.WriteLine("XorUInt16:   0x{0:X4}", xrpc.ReadUInt16(0x3000));
		xrpc.AndUInt16(0x3000, 0x0300);
		Console.WriteLine("AndUInt16:   0x{0:X4}", xrpc.ReadUInt16(0x3000));
		xrpc.OrUInt16(0x3000, 0x8001);
		Console.WriteLine("OrUInt16:    0x{0:X4}", xrpc.ReadUInt16(0x3000));
	}
}
