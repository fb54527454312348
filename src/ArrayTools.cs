/*
 * Declares the WinRT runtime class that reads and writes elements of arrays passed as long
 * handles: pointer-sized values, type ids, strings and raw values by index, plus the length, an
 * element pointer and the array object itself. Every member is extern, so the class carries
 * signatures and metadata with no managed bodies.
 */
using System.Runtime.InteropServices;
using BridgeInterface;

namespace WinRTBridge
{
    [Windows.Foundation.Metadata.Threading(Windows.Foundation.Metadata.ThreadingModel.Both)]
    [Windows.Foundation.Metadata.MarshalingBehavior(Windows.Foundation.Metadata.MarshalingType.Agile)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    [Windows.Foundation.Metadata.Activatable(0x1000000)]
    public sealed class ArrayTools : IArrayTools, Windows.Foundation.IStringable
    {
        extern public ArrayTools();

        /// <summary>
        /// Array handles and returned addresses are both long, so they keep 64 bits on any
        /// platform.
        /// </summary>
        extern public long GetArrayPointerToElement([In] long arrayObject);

        extern public long GetArrayIntPtrValue([In] long arrayObject, [In] int index);

        extern public void SetArrayIntPtrValue([In] long arrayObject, [In] int index, [In] long value);

        extern public void SetArrayTypeValue([In] long arrayObject, [In] int index, [In] int typeId);

        extern public int GetArrayTypeValue([In] long arrayObject, [In] int index);

        extern public void SetArrayStringValue([In] long arrayObject, [In] int index, [In] string value);

        extern public string GetArrayStringValue([In] long arrayObject, [In] int index);

        extern public void SetArrayValue([In] long arrayObject, [In] int index, [In] long value);

        extern public long GetArrayValue([In] long arrayObject, [In] int index);

        extern public int GetArrayLength([In] long arrayObject);

        extern public object GetArrayObject([In] long arrayObject);

        /// <summary>
        /// Explicit implementation, so this ToString is reached only through IStringable.
        /// </summary>
        extern string Windows.Foundation.IStringable.ToString();
    }
}
