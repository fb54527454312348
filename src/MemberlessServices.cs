/*
 * The services whose interfaces name no member: Bridge hands them out, and the engine calls
 * nothing on them here.
 */
namespace WinRTBridge
{
    internal sealed class MarshallingImpl : BridgeInterface.IMarshalling { }
    internal sealed class MethodToolsImpl : BridgeInterface.IMethodTools { }
    internal sealed class MonoBehaviourSerializer : BridgeInterface.IMonoBehaviourSerialization { }
    internal sealed class UnityEngineObjectToolsImpl : BridgeInterface.IUnityEngineObjectTools { }
    internal sealed class DebugOutput : BridgeInterface.IDebugOutput { }
}
