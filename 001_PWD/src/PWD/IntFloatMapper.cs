/*
 * Both fields share offset 0, so writing one reinterprets its bits as the other.
 */
using System.Runtime.InteropServices;

using PWD;

namespace PWD {
	[StructLayout(LayoutKind.Explicit)]
	public struct IntFloatMapper {
		[FieldOffset(0)] public int valueInt;
		[FieldOffset(0)] public float valueFloat;
	}
}
