/*
 * The engine's native table of named transfer functions, copied by Bridge's
 * SetupNamedSerializationReader/Writer with Marshal.PtrToStructure.
 */
using System;
using System.Runtime.InteropServices;

namespace WinRTBridge
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct NamedSerializationTransferFunctions
    {
        public IntPtr Transfer;
    }
}
