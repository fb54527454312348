/*
 * Static WinRT interface, exclusive to ObjectInstantiationImpl.
 */
using System.Runtime.InteropServices;

namespace WinRTBridge
{
    [Windows.Foundation.Metadata.Guid(3328091172, 16175, 22080, 124, 175, 246, 216, 94, 148, 167, 213)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    [Windows.Foundation.Metadata.ExclusiveTo(typeof(ObjectInstantiationImpl))]
    internal interface IObjectInstantiationStatic
    {
        /// <summary>
        /// Returns the new object as a long and reports any exception as a long through the out
        /// parameter.
        /// </summary>
        long CreateObjectFromTypeId([In] int typeId, out long exception);
    }
}
