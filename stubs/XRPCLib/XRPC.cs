// Stand-in for XRPCLib, the outside library that reaches a target console over its debug link,
// and for the console itself, which is a device: its memory is a plain byte store in this process.
// Only the members that XRPCMemoryExtensions calls are here. A real XRPC assembly takes its place.
using System.Collections.Generic;

namespace XRPCLib
{
	public class XRPC
	{
		public TargetConsole xbCon = new TargetConsole();
	}

	public class TargetConsole
	{
		public DebugTarget DebugTarget = new DebugTarget();
	}

	public class DebugTarget
	{
		// A byte never written reads as 0.
		private readonly Dictionary<uint, byte> memory = new Dictionary<uint, byte>();

		// Copies the count bytes at offset into data.
		public void GetMemory(uint offset, uint count, byte[] data, out uint done) {
			for (uint i = 0; i < count; i++) {
				byte value;
				memory.TryGetValue(offset + i, out value);
				data[i] = value;
			}
			done = count;
		}

		// Stores the first count bytes of data at offset.
		public void SetMemory(uint offset, uint count, byte[] data, out uint done) {
			for (uint i = 0; i < count; i++) {
				memory[offset + i] = data[i];
			}
			done = count;
		}
	}
}
