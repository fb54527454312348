/*
 * Lists the static members of GCHandledObjects for WinRT. The Guid identifies the interface, and
 * ExclusiveTo limits it to that class, so these signatures must match its static extern members.
 */
using System.Runtime.InteropServices;

namespace WinRTBridge
{
    [Windows.Foundation.Metadata.Guid(2891057072, 53174, 20890, 98, 169, 125, 171, 34, 43, 128, 57)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    [Windows.Foundation.Metadata.ExclusiveTo(typeof(GCHandledObjects))]
    internal interface IGCHandledObjectsStatic
    {
        long ArrayToGCHandle([In] object o);

        void FreeRetainedGCHandledObject([In] long handleId);

        object GCHandleToObject([In] long handleId);

        object GCHandleToPinnedArrayObject([In] long handleId);

        int AllocatedObjectCountInternal { get; }

        long ObjectToGCHandleRetain([In] object o);

        long ObjectToGCHandle([In] object o);
    }
}
