/*
 * Internal contract for storing a native pointer in an object and reading it back.
 */
namespace WinRTBridge
{
    internal interface IIntPtrMarshaler
    {
        void SetIntPtr(object o, nint ptr);

        nint GetIntPtr(object o);
    }
}
