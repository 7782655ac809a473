/*
 * Mirrors a native four-byte CStringA value so managed code can hold it in place; copying and
 * destroying go through Module1's native assignment and destructor.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace NativeInterop
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal unsafe struct CStringA
    {
        [SpecialName]
        public static unsafe void CopyFrom(CStringA* pDst, CStringA* pSrc)
        {
            Module1.CStringA_operator_assign(pDst, pSrc);
        }

        [SpecialName]
        public static unsafe void Destroy(CStringA* pString)
        {
            Module1.CStringA_dtor(pString);
        }

    }
}
