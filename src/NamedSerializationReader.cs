/*
 * The engine's named-state reader: each Read passes the field name and buffer to the native
 * transfer function of NamedSerializationTransferFunctions.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine.Serialization;

namespace WinRTBridge
{
    internal sealed class NamedSerializationReader : ISerializedNamedStateReader
    {
        private readonly NamedSerialization_Transfer _transfer;

        public NamedSerializationReader(NamedSerializationTransferFunctions functions)
        {
            _transfer = Marshal.GetDelegateForFunctionPointer<NamedSerialization_Transfer>(functions.Transfer);
        }

        public void Read(string name, IntPtr data, int size)
        {
            _transfer(name, data, size);
        }
    }
}
