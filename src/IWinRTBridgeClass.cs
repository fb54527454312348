/*
 * Instance WinRT interface, marked exclusive to the Bridge runtime class, that declares the
 * two factories wrapping WinRT delegates into a serialization reader or writer. Bridge implements
 * both with the same signatures, so any change here needs the same change in Bridge.
 */
using System.Runtime.InteropServices;
using BridgeInterface;

namespace WinRTBridge
{
    [Windows.Foundation.Metadata.Guid(2565732968, 34884, 24164, 85, 94, 31, 117, 16, 116, 146, 253)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    [Windows.Foundation.Metadata.ExclusiveTo(typeof(global::WinRTBridge.Bridge))]
    internal interface IWinRTBridgeClass
    {
        ISerializationReader CreateSerializationReader([In] SerializationReader_Read serializationReader_Read, [In] SerializationReader_ReadPPtr serializationReader_ReadPPtr, [In] SerializationReader_ReadStruct serializationReader_ReadGUIStyle, [In] SerializationReader_ReadStruct serializationReader_ReadRectOffset, [In] SerializationReader_ReadAnimationCurve serializationReader_ReadAnimationCurve);

        /// <summary>
        /// Delegate order mirrors CreateSerializationReader: main transfer, PPtr, GUIStyle,
        /// RectOffset, then AnimationCurve.
        /// </summary>
        ISerializationWriter CreateSerializationWriter([In] SerializationWriter_Write serializationWriter_Write, [In] SerializationWriter_WritePPtr serializationWriter_WritePPtr, [In] SerializationWriter_WriteStruct serializationWriter_WriteGUIStyle, [In] SerializationWriter_WriteStruct serializationWriter_WriteRectOffset, [In] SerializationWriter_WriteAnimationCurve serializationWriter_WriteAnimationCurve);
    }
}
