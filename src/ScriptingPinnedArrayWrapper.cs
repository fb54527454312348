/*
 * The engine's handle on an array it built from native objects; GCHandledObjects.ArrayToGCHandle
 * takes it back as the array it holds.
 */
namespace WinRTBridge
{
    internal sealed class ScriptingPinnedArrayWrapper : BridgeInterface.IScriptingPinnedArray
    {
        internal readonly object[] Target;

        public ScriptingPinnedArrayWrapper(object[] target)
        {
            Target = target;
        }
    }
}
