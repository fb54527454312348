/*
 * The engine's PPtr remapper over the native function that Bridge.SetupSerializationRemapper
 * hands in: it maps an instance id to a handled-object id, read back here as the object.
 */
using UnityEngine.Serialization;

namespace WinRTBridge
{
    internal sealed class SerializationWeaverRemapper : IPPtrRemapper
    {
        private readonly SerializationWeaverRemapper_GetScriptingWrapper _getScriptingWrapper;

        public SerializationWeaverRemapper(SerializationWeaverRemapper_GetScriptingWrapper getScriptingWrapper)
        {
            _getScriptingWrapper = getScriptingWrapper;
        }

        public object GetScriptingWrapper(int instanceId)
        {
            return GCHandledObjectTable.GCHandleToObject(_getScriptingWrapper(instanceId));
        }
    }
}
