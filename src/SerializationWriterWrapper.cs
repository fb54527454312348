/*
 * A serialization writer over the five WinRT delegates of Bridge.CreateSerializationWriter, in
 * its order: main transfer, PPtr, GUIStyle, RectOffset, AnimationCurve.
 */
using BridgeInterface;

namespace WinRTBridge
{
    /// <summary>
    /// Each method is a direct call to its delegate with the same arguments and no checks.
    /// </summary>
    internal sealed class SerializationWriterWrapper : ISerializationWriter
    {
        private readonly SerializationWriter_Write _write;
        private readonly SerializationWriter_WritePPtr _writePPtr;
        private readonly SerializationWriter_WriteStruct _writeGUIStyle;
        private readonly SerializationWriter_WriteStruct _writeRectOffset;
        /// <summary>
        /// The AnimationCurve delegate has its own type, while GUIStyle and RectOffset share
        /// WriteStruct.
        /// </summary>
        private readonly SerializationWriter_WriteAnimationCurve _writeAnimationCurve;

        /// <summary>
        /// The GUIStyle and RectOffset arguments share a type, so swapping them compiles and only
        /// the order keeps them right.
        /// </summary>
        public SerializationWriterWrapper(SerializationWriter_Write write, SerializationWriter_WritePPtr writePPtr, SerializationWriter_WriteStruct writeGUIStyle, SerializationWriter_WriteStruct writeRectOffset, SerializationWriter_WriteAnimationCurve writeAnimationCurve)
        {
            _write = write;
            _writePPtr = writePPtr;
            _writeGUIStyle = writeGUIStyle;
            _writeRectOffset = writeRectOffset;
            _writeAnimationCurve = writeAnimationCurve;
        }

        /// <summary>
        /// The data pointer and size pass through as long and int without conversion.
        /// </summary>
        public void Write(long data, int size)
        {
            _write(data, size);
        }

        /// <summary>
        /// The instance id goes to the delegate as given.
        /// </summary>
        public void WritePPtr(int instanceId)
        {
            _writePPtr(instanceId);
        }

        public void WriteGUIStyle(long ptr)
        {
            _writeGUIStyle(ptr);
        }

        public void WriteRectOffset(long ptr)
        {
            _writeRectOffset(ptr);
        }

        public void WriteAnimationCurve(long ptr)
        {
            _writeAnimationCurve(ptr);
        }
    }
}
