/*
 * Reports whether a debugger is attached, and creates the exceptions the engine throws, each
 * returned as a handled-object id.
 */
using System;
using System.Diagnostics;
using System.Security;

namespace WinRTBridge
{
    /// <summary>
    /// None of the ThrowNew methods throws; each returns an id with no reference, so the engine
    /// must use it before the next FreeHandles.
    /// </summary>
    internal sealed class UtilsImpl : BridgeInterface.IUtils
    {
        /// <summary>
        /// Each call allocates a new id for the exception.
        /// </summary>
        private static long ToHandle(Exception exception)
        {
            return GCHandledObjectTable.ObjectToGCHandle(exception);
        }

        public bool IsDebuggerAttached()
        {
            // The answer is read again on every call, so it follows a debugger attaching or
            // detaching.
            return Debugger.IsAttached;
        }

        public long ThrowNewArgumentException(string message)
        {
            // The text becomes the exception's message.
            return ToHandle(new ArgumentException(message));
        }

        public long ThrowNewArgumentNullException(string paramName)
        {
            // The text is used as the parameter name, not as the message.
            return ToHandle(new ArgumentNullException(paramName));
        }

        public long ThrowNewException(string message)
        {
            return ToHandle(new Exception(message));
        }

        public long ThrowNewIndexOutOfRangeException(string message)
        {
            return ToHandle(new IndexOutOfRangeException(message));
        }

        public long ThrowNewInvalidCastException(string message)
        {
            return ToHandle(new InvalidCastException(message));
        }

        public long ThrowNewInvalidOperationException(string message)
        {
            return ToHandle(new InvalidOperationException(message));
        }

        public long ThrowNewNotImplementedException(string message)
        {
            return ToHandle(new NotImplementedException(message));
        }

        public long ThrowNewNullReferenceException(string message)
        {
            return ToHandle(new NullReferenceException(message));
        }

        public long ThrowNewSecurityException(string message)
        {
            return ToHandle(new SecurityException(message));
        }

        public long ThrowNewUnityException(string message)
        {
            // The exception is the engine's own UnityEngine.UnityException, built with the
            // message.
            return ToHandle(new UnityEngine.UnityException(message));
        }
    }
}
