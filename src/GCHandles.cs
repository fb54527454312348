/*
 * Declares the extern WinRT class that creates strong and weak Int32 handles to objects, passed
 * either directly or as long wrappers, and that releases handles, looks them up and pins arrays.
 */
using System;
using System.Runtime.InteropServices;
using BridgeInterface;

namespace WinRTBridge
{
    [Windows.Foundation.Metadata.Threading(Windows.Foundation.Metadata.ThreadingModel.Both)]
    [Windows.Foundation.Metadata.MarshalingBehavior(Windows.Foundation.Metadata.MarshalingType.Agile)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    [Windows.Foundation.Metadata.Activatable(0x1000000)]
    public sealed class GCHandles : IGCHandles, Windows.Foundation.IStringable
    {
        extern public GCHandles();

        extern public Int32 Create([In] object objWrapper);

        extern public Int32 CreateWeak([In] object objWrapper);

        extern public void Release([In] Int32 handle);

        extern public object GetObject([In] Int32 handle);

        extern public Int32 CreateGC([In] long objWrapper);

        extern public Int32 CreateWeakGC([In] long objWrapper);

        extern public long GetObjectGC([In] Int32 handle);

        /// <summary>
        /// Returns the pin handle and reports the array's address and length through out Int32
        /// values.
        /// </summary>
        extern public Int32 PinArray([In] long objWrapper, out Int32 addr, out Int32 len);

        extern string Windows.Foundation.IStringable.ToString();
    }
}
