/*
 * Declares the extern WinRT class that registers an exception handler and a logger, raises
 * exceptions from a numeric type and a message, and fetches exception descriptions by handle id.
 */
using System.Runtime.InteropServices;
using BridgeInterface;

namespace WinRTBridge
{
    [Windows.Foundation.Metadata.Threading(Windows.Foundation.Metadata.ThreadingModel.Both)]
    [Windows.Foundation.Metadata.MarshalingBehavior(Windows.Foundation.Metadata.MarshalingType.Agile)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    [Windows.Foundation.Metadata.Activatable(0x1000000)]
    public sealed class ExceptionHandling : IExceptionHandling, Windows.Foundation.IStringable
    {
        extern public ExceptionHandling();

        extern public void Initialize([In] ExceptionHandler handler, [In] ExceptionLogger logger);

        extern public void RaiseException([In] int exceptionType, [In] string exceptionMessage);

        /// <summary>
        /// The handle id is a long, the same width used for object handles across the bridge.
        /// </summary>
        extern public BridgeInterface.ExceptionDescription GetExceptionDescription([In] long handleId);

        extern string Windows.Foundation.IStringable.ToString();
    }
}
