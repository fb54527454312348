/*
 * The engine's named-state writer: each Write passes the field name and buffer to the native
 * transfer function of NamedSerializationTransferFunctions.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine.Serialization;

namespace WinRTBridge
{
    internal sealed class NamedSerializationWriter : ISerializedNamedStateWriter
    {
        private readonly NamedSerialization_Transfer _transfer;

        public NamedSerializationWriter(NamedSerializationTransferFunctions functions)
        {
            _transfer = Marshal.GetDelegateForFunctionPointer<NamedSerialization_Transfer>(functions.Transfer);
        }

        public void Write(string name, IntPtr data, int size)
        {
            _transfer(name, data, size);
        }
    }
}
