/*
 * Factory interface, exclusive to SerializationReaderWrapper, that takes the same five delegates in the
 * same order as Bridge.CreateSerializationReader; because GUIStyle and RectOffset share the
 * ReadStruct type, swapping them still compiles.
 */
using System.Runtime.InteropServices;
using BridgeInterface;

namespace WinRTBridge
{
    [Windows.Foundation.Metadata.Guid(1567719401, 61689, 22755, 127, 19, 216, 99, 200, 230, 162, 43)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    [Windows.Foundation.Metadata.ExclusiveTo(typeof(SerializationReaderWrapper))]
    internal interface ISerializationReaderFactory
    {
        SerializationReaderWrapper CreateSerializationReader([In] SerializationReader_Read serializationReader_Read, [In] SerializationReader_ReadPPtr serializationReader_ReadPPtr, [In] SerializationReader_ReadStruct serializationReader_ReadGUIStyle, [In] SerializationReader_ReadStruct serializationReader_ReadRectOffset, [In] SerializationReader_ReadAnimationCurve serializationReader_ReadAnimationCurve);
    }
}
