using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace NativeInterop
{
    /// <summary>
    /// Sequential layout with a fixed size of 4 bytes; instances are only handled through pointers
    /// passed to native helpers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal unsafe struct PointerPairOps
    {
        [SpecialName]
        public static unsafe void ConnectNodes(PointerPairOps* first, PointerPairOps* second)
        {
            Module1.nch(first, second);
        }

        [SpecialName]
        public static unsafe void ReleaseNode(PointerPairOps* node)
        {
            Module1.nck(node);
        }

    }
}
