/*
 * Factory interface, exclusive to ScriptingPinnedArrayWrapper, whose single method builds that class
 * around a given target object.
 */
using System.Runtime.InteropServices;

namespace WinRTBridge
{
    [Windows.Foundation.Metadata.Guid(3475520451, 52106, 23213, 112, 231, 88, 157, 68, 9, 255, 239)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    [Windows.Foundation.Metadata.ExclusiveTo(typeof(ScriptingPinnedArrayWrapper))]
    internal interface IScriptingPinnedArrayFactory
    {
        ScriptingPinnedArrayWrapper CreateScriptingPinnedArray([In] object target);
    }
}
