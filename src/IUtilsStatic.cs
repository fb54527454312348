/*
 * Static WinRT interface with a debugger check and with methods that take a message for common
 * exception kinds and each return a long; unlike the other static interfaces here, it has no
 * ExclusiveTo attribute.
 */
using System.Runtime.InteropServices;

namespace WinRTBridge
{
    [Windows.Foundation.Metadata.Guid(3461921482, 56592, 24473, 107, 183, 57, 140, 34, 146, 99, 226)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    internal interface IUtilsStatic
    {
        bool IsDebuggerAttached();

        long ThrowNewArgumentException([In] string message);

        /// <summary>
        /// The only one of these that takes a parameter name rather than a message.
        /// </summary>
        long ThrowNewArgumentNullException([In] string paramName);

        long ThrowNewException([In] string message);

        long ThrowNewIndexOutOfRangeException([In] string message);

        long ThrowNewInvalidCastException([In] string message);

        long ThrowNewInvalidOperationException([In] string message);

        long ThrowNewNotImplementedException([In] string message);

        long ThrowNewNullReferenceException([In] string message);

        long ThrowNewSecurityException([In] string message);

        long ThrowNewUnityException([In] string message);
    }
}
