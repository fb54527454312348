/*
 * Factory interface, exclusive to SerializationWriterWrapper, that takes the same five delegates in the
 * same order as Bridge.CreateSerializationWriter; because GUIStyle and RectOffset share the
 * WriteStruct type, swapping them still compiles.
 */
using System.Runtime.InteropServices;
using BridgeInterface;

namespace WinRTBridge
{
    [Windows.Foundation.Metadata.Guid(4145434, 62444, 21505, 78, 133, 132, 63, 164, 155, 42, 44)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    [Windows.Foundation.Metadata.ExclusiveTo(typeof(SerializationWriterWrapper))]
    internal interface ISerializationWriterFactory
    {
        SerializationWriterWrapper CreateSerializationWriter([In] SerializationWriter_Write serializationWriter_Write, [In] SerializationWriter_WritePPtr serializationWriter_WritePPtr, [In] SerializationWriter_WriteStruct serializationWriter_WriteGUIStyle, [In] SerializationWriter_WriteStruct serializationWriter_WriteRectOffset, [In] SerializationWriter_WriteAnimationCurve serializationWriter_WriteAnimationCurve);
    }
}
