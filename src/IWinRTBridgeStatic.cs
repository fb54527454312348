/*
 * Static WinRT interface that pairs the engine version read with access to the shared bridge
 * instance.
 */
namespace WinRTBridge
{
    [Windows.Foundation.Metadata.Guid(727535997, 50261, 22667, 115, 146, 83, 24, 70, 235, 60, 168)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    [Windows.Foundation.Metadata.ExclusiveTo(typeof(global::WinRTBridge.Bridge))]
    internal interface IWinRTBridgeStatic
    {
        int GetEngineVersion();

        global::WinRTBridge.Bridge GetInstance();
    }
}
