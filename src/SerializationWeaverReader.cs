/*
 * The engine's serialized-state reader over the native read functions that
 * Bridge.SetupSerializationReader hands in, one method per function.
 */
using System;
using UnityEngine.Serialization;

namespace WinRTBridge
{
    /// <summary>
    /// Each method calls its delegate once with the same arguments, so the order of calls the
    /// engine makes is the order the native functions see.
    /// </summary>
    internal sealed class SerializationWeaverReader : ISerializedStateReader
    {
        private readonly SerializationWeaverReader_Align _align;
        private readonly SerializationWeaverReader_Read _read;
        private readonly SerializationWeaverReader_ReadPPtr _readPPtr;
        private readonly SerializationWeaverReader_ReadStruct _readGUIStyle;
        private readonly SerializationWeaverReader_ReadStruct _readRectOffset;
        private readonly SerializationWeaverReader_ReadStruct _readAnimationCurve;
        private readonly SerializationWeaverReader_ReadStruct _readGradient;
        private readonly SerializationWeaver_TransferPropertyName _transferPropertyName;

        /// <summary>
        /// Four parameters share the ReadStruct type, so swapping GUIStyle, RectOffset,
        /// AnimationCurve and Gradient compiles, and only the argument position keeps them apart.
        /// </summary>
        public SerializationWeaverReader(SerializationWeaverReader_Align align, SerializationWeaverReader_Read read, SerializationWeaverReader_ReadPPtr readPPtr, SerializationWeaverReader_ReadStruct readGUIStyle, SerializationWeaverReader_ReadStruct readRectOffset, SerializationWeaverReader_ReadStruct readAnimationCurve, SerializationWeaverReader_ReadStruct readGradient, SerializationWeaver_TransferPropertyName transferPropertyName)
        {
            // No argument is checked for null; a null delegate fails only when its method is
            // called, with NullReferenceException.
            _align = align;
            _read = read;
            _readPPtr = readPPtr;
            _readGUIStyle = readGUIStyle;
            _readRectOffset = readRectOffset;
            _readAnimationCurve = readAnimationCurve;
            _readGradient = readGradient;
            _transferPropertyName = transferPropertyName;
        }

        public void Align()
        {
            _align();
        }

        /// <summary>
        /// The buffer address and byte count go to the native function unchanged.
        /// </summary>
        public void Read(IntPtr data, int size)
        {
            _read(data, size);
        }

        /// <summary>
        /// The result is the engine's instance id for the referenced object, returned as is.
        /// </summary>
        public int ReadPPtr()
        {
            return _readPPtr();
        }

        public void ReadGUIStyle(IntPtr ptr)
        {
            _readGUIStyle(ptr);
        }

        public void ReadRectOffset(IntPtr ptr)
        {
            _readRectOffset(ptr);
        }

        public void ReadAnimationCurve(IntPtr ptr)
        {
            _readAnimationCurve(ptr);
        }

        public void ReadGradient(IntPtr ptr)
        {
            _readGradient(ptr);
        }

        /// <summary>
        /// The name goes through the delegate's string marshaling on each call.
        /// </summary>
        public void TransferPropertyName(string name)
        {
            _transferPropertyName(name);
        }
    }
}
