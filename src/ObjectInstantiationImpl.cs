/*
 * Creates objects from type ids for the engine; a failure comes back as the exception's
 * handled-object id instead of being thrown across the boundary.
 */
using System;

namespace WinRTBridge
{
    internal sealed class ObjectInstantiationImpl : BridgeInterface.IObjectInstantiation
    {
        public long CreateObjectFromTypeId(int typeId, out long exception)
        {
            exception = 0;
            try
            {
                return GCHandledObjectTable.ObjectToGCHandle(Activator.CreateInstance(TypeInformationImpl.GetTypeFromId(typeId)));
            }
            catch (Exception e)
            {
                exception = GCHandledObjectTable.ObjectToGCHandle(e);
                return 0;
            }
        }
    }
}
