/*
 * Static WinRT interface of TypeInformationImpl that converts between integer type ids, TypeName
 * values, objects and long object handles. It also reports blittable struct sizes and whether an
 * array's elements are blittable or enums.
 */
using System.Runtime.InteropServices;
using Windows.UI.Xaml.Interop;

namespace WinRTBridge
{
    [Windows.Foundation.Metadata.Guid(3299680006, 45020, 23383, 102, 89, 49, 116, 226, 24, 237, 81)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    [Windows.Foundation.Metadata.ExclusiveTo(typeof(TypeInformationImpl))]
    internal interface ITypeInformationStatic
    {
        int GetBlittableStructSizeOf([In] int typeId);

        int GetObjectTypeIdFromObjectHandle([In] long objectHandle);

        /// <summary>
        /// TypeName comes from Windows.UI.Xaml.Interop and is the WinRT form for passing a type
        /// across the boundary.
        /// </summary>
        TypeName GetTypeFromTypeId([In] int typeId);

        int GetTypeIdFromObject([In] object obj);

        int GetTypeIdFromSystemTypeObjectHandle([In] long objectHandle);

        int GetTypeIdFromType([In] TypeName type);

        long GetTypeObjectHandleFromTypeId([In] int typeId);

        bool IsArrayOfBlittableElements([In] TypeName arrayType);

        bool IsArrayOfEnumElements([In] TypeName arrayType);
    }
}
