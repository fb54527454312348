/*
 * A serialization reader over the five WinRT delegates of Bridge.CreateSerializationReader, in
 * its order: main transfer, PPtr, GUIStyle, RectOffset, AnimationCurve.
 */
using BridgeInterface;

namespace WinRTBridge
{
    /// <summary>
    /// Each method forwards straight to its delegate with the same arguments and adds no checks.
    /// </summary>
    internal sealed class SerializationReaderWrapper : ISerializationReader
    {
        private readonly SerializationReader_Read _read;
        private readonly SerializationReader_ReadPPtr _readPPtr;
        /// <summary>
        /// The GUIStyle and RectOffset delegates share one type, so swapping their constructor
        /// arguments still compiles and only the position keeps them apart.
        /// </summary>
        private readonly SerializationReader_ReadStruct _readGUIStyle;
        private readonly SerializationReader_ReadStruct _readRectOffset;
        private readonly SerializationReader_ReadAnimationCurve _readAnimationCurve;

        /// <summary>
        /// The delegates are stored as given; a null one fails only when its method is called, with
        /// NullReferenceException.
        /// </summary>
        public SerializationReaderWrapper(SerializationReader_Read read, SerializationReader_ReadPPtr readPPtr, SerializationReader_ReadStruct readGUIStyle, SerializationReader_ReadStruct readRectOffset, SerializationReader_ReadAnimationCurve readAnimationCurve)
        {
            _read = read;
            _readPPtr = readPPtr;
            _readGUIStyle = readGUIStyle;
            _readRectOffset = readRectOffset;
            _readAnimationCurve = readAnimationCurve;
        }

        /// <summary>
        /// The native address and byte count pass through unchanged as long and int.
        /// </summary>
        public void Read(long data, int size)
        {
            _read(data, size);
        }

        /// <summary>
        /// The instance id is returned exactly as the delegate gives it.
        /// </summary>
        public int ReadPPtr()
        {
            return _readPPtr();
        }

        public void ReadGUIStyle(long ptr)
        {
            _readGUIStyle(ptr);
        }

        public void ReadRectOffset(long ptr)
        {
            _readRectOffset(ptr);
        }

        public void ReadAnimationCurve(long ptr)
        {
            _readAnimationCurve(ptr);
        }
    }
}
