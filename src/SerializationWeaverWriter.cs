/*
 * The engine's serialized-state writer over the native write functions that
 * Bridge.SetupSerializationWriter hands in, one method per function.
 */
using System;
using UnityEngine.Serialization;

namespace WinRTBridge
{
    /// <summary>
    /// Like the reader, each method makes one call to its native function, so the engine's order of
    /// writes is kept.
    /// </summary>
    internal sealed class SerializationWeaverWriter : ISerializedStateWriter
    {
        /// <summary>
        /// Align uses Serialization_Align, a different delegate type from the reader's, though both
        /// take and return nothing.
        /// </summary>
        private readonly Serialization_Align _align;
        private readonly SerializationWeaverWriter_Write _write;
        private readonly SerializationWeaverWriter_WritePPtr _writePPtr;
        private readonly SerializationWeaverWriter_WriteStruct _writeGUIStyle;
        private readonly SerializationWeaverWriter_WriteStruct _writeRectOffset;
        private readonly SerializationWeaverWriter_WriteStruct _writeAnimationCurve;
        private readonly SerializationWeaverWriter_WriteStruct _writeGradient;
        private readonly SerializationWeaver_TransferPropertyName _transferPropertyName;

        /// <summary>
        /// The four WriteStruct parameters share one type, so only their position separates
        /// GUIStyle, RectOffset, AnimationCurve and Gradient, and a swap still compiles.
        /// </summary>
        public SerializationWeaverWriter(Serialization_Align align, SerializationWeaverWriter_Write write, SerializationWeaverWriter_WritePPtr writePPtr, SerializationWeaverWriter_WriteStruct writeGUIStyle, SerializationWeaverWriter_WriteStruct writeRectOffset, SerializationWeaverWriter_WriteStruct writeAnimationCurve, SerializationWeaverWriter_WriteStruct writeGradient, SerializationWeaver_TransferPropertyName transferPropertyName)
        {
            // Nothing is checked for null; a null delegate throws NullReferenceException only when
            // its method is called.
            _align = align;
            _write = write;
            _writePPtr = writePPtr;
            _writeGUIStyle = writeGUIStyle;
            _writeRectOffset = writeRectOffset;
            _writeAnimationCurve = writeAnimationCurve;
            _writeGradient = writeGradient;
            _transferPropertyName = transferPropertyName;
        }

        public void Align()
        {
            _align();
        }

        /// <summary>
        /// The native function gets the address and byte count as passed.
        /// </summary>
        public void Write(IntPtr data, int size)
        {
            _write(data, size);
        }

        /// <summary>
        /// The instance id goes to the native function unchanged.
        /// </summary>
        public void WritePPtr(int instanceId)
        {
            _writePPtr(instanceId);
        }

        public void WriteGUIStyle(IntPtr ptr)
        {
            _writeGUIStyle(ptr);
        }

        public void WriteRectOffset(IntPtr ptr)
        {
            _writeRectOffset(ptr);
        }

        public void WriteAnimationCurve(IntPtr ptr)
        {
            _writeAnimationCurve(ptr);
        }

        public void WriteGradient(IntPtr ptr)
        {
            _writeGradient(ptr);
        }

        /// <summary>
        /// The name is marshaled as a string on each call.
        /// </summary>
        public void TransferPropertyName(string name)
        {
            _transferPropertyName(name);
        }
    }
}
