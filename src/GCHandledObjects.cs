/*
 * Declares the WinRT class that maps managed objects to long handle ids and back. It tracks those
 * handles in blocks with reference counts, converts handled objects to primitives and strings, and
 * offers validation and bulk freeing. Its static members match IGCHandledObjectsStatic, as named
 * by the Static attribute, and every member is extern.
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
    [Windows.Foundation.Metadata.StaticAttribute(typeof(IGCHandledObjectsStatic), 0x1000000)]
    public sealed class GCHandledObjects : IGCHandledObjects, Windows.Foundation.IStringable
    {
        extern public GCHandledObjects();

        static extern public long ArrayToGCHandle([In] object o);

        static extern public void FreeRetainedGCHandledObject([In] long handleId);

        static extern public object GCHandleToObject([In] long handleId);

        static extern public object GCHandleToPinnedArrayObject([In] long handleId);

        /// <summary>
        /// Static count, separate from the instance AllocatedObjectCount property below.
        /// </summary>
        static extern public int AllocatedObjectCountInternal { get; }

        static extern public long ObjectToGCHandleRetain([In] object o);

        static extern public long ObjectToGCHandle([In] object o);

        extern public long GetPointerToReferences([In] int blockId);

        extern public bool ConvertObjectToBool([In] long handle);

        extern public Int32 ConvertObjectToInt32([In] long handle);

        extern public Single ConvertObjectToSingle([In] long handle);

        extern public Double ConvertObjectToDouble([In] long handle);

        extern public string ConvertObjectToString([In] long handle);

        extern public int BlockCount { get; }

        extern public void FreeHandles();

        extern public int AllocatedObjectCount { get; }

        extern public void ValidateBlocks();

        /// <summary>
        /// Takes the expected block id, slot within the block, reference count and reference
        /// pointer for one handle, so that entry can be checked against them.
        /// </summary>
        extern public void ValidateObject([In] long handleId, [In] int blockId, [In] int handleIdInBlock, [In] int referenceCount, [In] int ptrToReferences);

        /// <summary>
        /// checkForLeaks decides whether freeing also checks for objects that are still allocated.
        /// </summary>
        extern public void FreeAllBlocks([In] bool checkForLeaks);

        extern string Windows.Foundation.IStringable.ToString();
    }
}
