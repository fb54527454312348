/*
 * Signatures of the engine's native serialization functions, which Bridge's Setup methods turn
 * from addresses into delegates. Marshal.GetDelegateForFunctionPointer needs non-generic types.
 * Data and struct pointers are native addresses; a PPtr is the engine's instance id.
 */
using System;

namespace WinRTBridge
{
    internal delegate void SerializationWeaverReader_Align();
    internal delegate void SerializationWeaverReader_Read(IntPtr data, int size);
    internal delegate int SerializationWeaverReader_ReadPPtr();
    internal delegate void SerializationWeaverReader_ReadStruct(IntPtr ptr);
    internal delegate void SerializationWeaver_TransferPropertyName(string name);
    internal delegate void Serialization_Align();
    internal delegate void SerializationWeaverWriter_Write(IntPtr data, int size);
    internal delegate void SerializationWeaverWriter_WritePPtr(int instanceId);
    internal delegate void SerializationWeaverWriter_WriteStruct(IntPtr ptr);

    // Returns the handled-object id of the scripting object for an instance id.
    internal delegate long SerializationWeaverRemapper_GetScriptingWrapper(int instanceId);

    // Transfers size bytes at data under a field name: NamedSerializationTransferFunctions.Transfer.
    internal delegate void NamedSerialization_Transfer(string name, IntPtr data, int size);
}
