/*
 * Checks the typed read, write, string and bitwise-mask extensions on XRPC against raw target
 * memory. Every multi-byte value is expected in big-endian order. Put and Get reach the debug
 * target directly, so each assertion compares the extensions with bytes they did not produce
 * themselves. Bytes that were never written read as 0.
 */
using System.Linq;
using System.Text;
using XRPCLib;
using Xunit;

public class XRPCMemoryExtensionsTests
{
	/// <summary>
	/// xUnit builds a new instance of the class for each test, so every test starts with empty
	/// memory.
	/// </summary>
	private readonly XRPC xrpc = new XRPC();

	private void Put(uint offset, params byte[] bytes) {
		uint done;
		xrpc.xbCon.DebugTarget.SetMemory(offset, (uint)bytes.Length, bytes, out done);
	}

	private byte[] Get(uint offset, int count) {
		byte[] bytes = new byte[count];
		uint done;
		xrpc.xbCon.DebugTarget.GetMemory(offset, (uint)count, bytes, out done);
		return bytes;
	}

	[Fact]
	public void ReadsTypedValuesInBigEndianOrder() {
		// The leading 0x81 has its high bit set, so the signed reads must come out negative while
		// the unsigned ones stay positive.
		Put(0x100, 0x81, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08);
		// These bytes are the IEEE 754 single-precision encoding of 1.0.
		Put(0x200, 0x3F, 0x80, 0x00, 0x00);
		Assert.Equal(0x81, xrpc.ReadByte(0x100));
		Assert.Equal(unchecked((short)0x8102), xrpc.ReadInt16(0x100));
		Assert.Equal(0x8102, xrpc.ReadUInt16(0x100));
		Assert.Equal(unchecked((int)0x81020304), xrpc.ReadInt32(0x100));
		Assert.Equal(0x81020304u, xrpc.ReadUInt32(0x100));
		Assert.Equal(unchecked((long)0x8102030405060708), xrpc.ReadInt64(0x100));
		Assert.Equal(0x8102030405060708ul, xrpc.ReadUInt64(0x100));
		Assert.Equal(1.0f, xrpc.ReadSingle(0x200));
	}

	[Fact]
	public void SingleBytesKeepTheirSignAndAnyNonzeroByteIsTrue() {
		Put(0x100, 0xFF, 0x80, 0x00);
		// 0xFF read as a signed byte is -1. 0x80 counts as true because any nonzero byte does, not
		// just 1.
		Assert.Equal(-1, xrpc.ReadSByte(0x100));
		Assert.True(xrpc.ReadBoolean(0x101));
		Assert.False(xrpc.ReadBoolean(0x102));
	}

	[Fact]
	public void WritesTypedValuesInBigEndianOrder() {
		xrpc.WriteByte(0x100, 0xAB);
		xrpc.WriteSByte(0x101, -2);
		xrpc.WriteBoolean(0x102, true);
		// -2 as a 16-bit value is 0xFFFE, which is why the second Get expects FF FE.
		xrpc.WriteInt16(0x110, -2);
		xrpc.WriteUInt16(0x112, 0x0102);
		xrpc.WriteInt32(0x120, 0x12345678);
		xrpc.WriteUInt32(0x124, 0xFFFFFFFE);
		xrpc.WriteInt64(0x130, 0x0102030405060708);
		xrpc.WriteUInt64(0x138, 0xFFFFFFFFFFFFFFFE);
		xrpc.WriteSingle(0x140, 1.0f);
		Assert.Equal(new byte[] { 0xAB, 0xFE, 0x01 }, Get(0x100, 3));
		Assert.Equal(new byte[] { 0xFF, 0xFE, 0x01, 0x02 }, Get(0x110, 4));
		Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78, 0xFF, 0xFF, 0xFF, 0xFE }, Get(0x120, 8));
		// 0x130 and 0x138 are adjacent, so both 8-byte values come back in one 16-byte read.
		Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFE }, Get(0x130, 16));
		Assert.Equal(new byte[] { 0x3F, 0x80, 0x00, 0x00 }, Get(0x140, 4));
	}

	[Fact]
	public void ReadStringStopsAtTheFirstNul() {
		Put(0x100, Encoding.ASCII.GetBytes("name\0rest"));
		Assert.Equal("name", xrpc.ReadString(0x100));
	}

	[Fact]
	public void ReadStringReadsAtMost32Bytes() {
		Put(0x100, Encoding.ASCII.GetBytes(new string('a', 40)));
		// The 40 bytes have no NUL, so only the 32-byte limit ends the read.
		Assert.Equal(new string('a', 32), xrpc.ReadString(0x100));
	}

	[Fact]
	public void ReadStringWithBufferFillsTheCallersBufferUpToItsLength() {
		Put(0x100, Encoding.ASCII.GetBytes("abcd"));
		byte[] buffer = new byte[3];
		// The buffer's length caps the read: 3 bytes give "abc" and an empty buffer gives "".
		Assert.Equal("abc", xrpc.ReadStringWithBuffer(0x100, buffer));
		Assert.Equal(Encoding.ASCII.GetBytes("abc"), buffer);
		Assert.Equal("", xrpc.ReadStringWithBuffer(0x100, new byte[0]));
	}

	[Fact]
	public void XorTogglesTheMaskedBitsAndTwiceRestores() {
		// The 28 bytes cover the six targets exactly: 2+2+4+4+8+8. Traced: 0xF0F0 XOR 0xFF00 gives
		// 0x0FF0.
		Put(0x100, Enumerable.Repeat((byte)0xF0, 28).ToArray());
		xrpc.XorUInt16(0x100, 0xFF00);
		xrpc.XorInt16(0x102, 0x00FF);
		xrpc.XorUInt32(0x104, 0xFF0000FF);
		xrpc.XorInt32(0x108, 0x0000FFFF);
		xrpc.XorUInt64(0x10C, 0xFF000000000000FF);
		xrpc.XorInt64(0x114, 0x00000000FFFFFFFF);
		Assert.Equal(0x0FF0, xrpc.ReadUInt16(0x100));
		Assert.Equal(unchecked((short)0xF00F), xrpc.ReadInt16(0x102));
		Assert.Equal(0x0FF0F00Fu, xrpc.ReadUInt32(0x104));
		Assert.Equal(unchecked((int)0xF0F00F0F), xrpc.ReadInt32(0x108));
		Assert.Equal(0x0FF0F0F0F0F0F00Ful, xrpc.ReadUInt64(0x10C));
		Assert.Equal(unchecked((long)0xF0F0F0F00F0F0F0F), xrpc.ReadInt64(0x114));
		// Applying the same mask a second time undoes the first XOR, so the original 0xF0 pattern
		// returns.
		xrpc.XorUInt64(0x10C, 0xFF000000000000FF);
		Assert.Equal(0xF0F0F0F0F0F0F0F0ul, xrpc.ReadUInt64(0x10C));
	}

	[Fact]
	public void AndClearsTheBitsThatAreZeroInTheMask() {
		// Traced: 0xFFFF AND 0x8001 keeps only the two bits that are set in the mask.
		Put(0x100, Enumerable.Repeat((byte)0xFF, 28).ToArray());
		xrpc.AndUInt16(0x100, 0x8001);
		xrpc.AndInt16(0x102, 0x0FF0);
		xrpc.AndUInt32(0x104, 0x80000001);
		xrpc.AndInt32(0x108, 0x00FF00FF);
		xrpc.AndUInt64(0x10C, 0x8000000000000001);
		xrpc.AndInt64(0x114, 0x00FF00FF00FF00FF);
		Assert.Equal(0x8001, xrpc.ReadUInt16(0x100));
		Assert.Equal(0x0FF0, xrpc.ReadInt16(0x102));
		Assert.Equal(0x80000001u, xrpc.ReadUInt32(0x104));
		Assert.Equal(0x00FF00FF, xrpc.ReadInt32(0x108));
		Assert.Equal(0x8000000000000001ul, xrpc.ReadUInt64(0x10C));
		Assert.Equal(0x00FF00FF00FF00FF, xrpc.ReadInt64(0x114));
	}

	[Fact]
	public void OrSetsTheBitsThatAreOneInTheMask() {
		// Traced: 0x0F0F OR 0x8000 gives 0x8F0F.
		Put(0x100, Enumerable.Repeat((byte)0x0F, 28).ToArray());
		xrpc.OrUInt16(0x100, 0x8000);
		// The unchecked cast is needed because 0xF000 is greater than short.MaxValue.
		xrpc.OrInt16(0x102, unchecked((short)0xF000));
		xrpc.OrUInt32(0x104, 0x80000000);
		xrpc.OrInt32(0x108, unchecked((int)0xF0000000));
		xrpc.OrUInt64(0x10C, 0x8000000000000000);
		xrpc.OrInt64(0x114, unchecked((long)0xF000000000000000));
		Assert.Equal(0x8F0F, xrpc.ReadUInt16(0x100));
		Assert.Equal(unchecked((short)0xFF0F), xrpc.ReadInt16(0x102));
		Assert.Equal(0x8F0F0F0Fu, xrpc.ReadUInt32(0x104));
		Assert.Equal(unchecked((int)0xFF0F0F0F), xrpc.ReadInt32(0x108));
		Assert.Equal(0x8F0F0F0F0F0F0F0Ful, xrpc.ReadUInt64(0x10C));
		Assert.Equal(unchecked((long)0xFF0F0F0F0F0F0F0F), xrpc.ReadInt64(0x114));
	}
}
