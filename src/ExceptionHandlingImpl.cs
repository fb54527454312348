/*
 * Keeps the engine's exception handler and logger. RaiseException builds the exception of the
 * given type id (TypeInformationImpl) with the message, logs its text and hands its handled-object
 * id to the handler.
 */
using System;
using BridgeInterface;

namespace WinRTBridge
{
    internal sealed class ExceptionHandlingImpl : IExceptionHandling
    {
        private ExceptionHandler _handler;
        private ExceptionLogger _logger;

        public void Initialize(ExceptionHandler handler, ExceptionLogger logger)
        {
            _handler = handler;
            _logger = logger;
        }

        public void RaiseException(int exceptionType, string exceptionMessage)
        {
            Exception exception = (Exception)Activator.CreateInstance(TypeInformationImpl.GetTypeFromId(exceptionType), exceptionMessage);
            _logger(exception.ToString());
            _handler(GCHandledObjectTable.ObjectToGCHandle(exception));
        }

        public ExceptionDescription GetExceptionDescription(long handleId)
        {
            Exception exception = (Exception)GCHandledObjectTable.GCHandleToObject(handleId);
            return new ExceptionDescription { ExceptionType = exception.GetType().FullName, Message = exception.Message };
        }
    }
}
