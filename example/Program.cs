/*
 * Host example: does the engine's part only. It activates the runtime class WinRTBridge.Bridge by
 * name, as the engine's activation does, and drives it through BridgeInterface.IBridge.
 */
using System;
using BridgeInterface;

Type bridgeType = Type.GetType("WinRTBridge.Bridge, WinRTBridge", true);
IBridge bridge = (IBridge)Activator.CreateInstance(bridgeType);
bridge.IncrementEngineVersion();
Console.WriteLine("engine version: " + bridgeType.GetMethod("GetEngineVersion").Invoke(null, null));

int handle = bridge.GCHandles.Create("hello from the host");
Console.WriteLine("handle " + handle + ": " + bridge.GCHandles.GetObject(handle));
bridge.GCHandles.Release(handle);

long array = bridge.GCHandles.GetObjectGC(bridge.GCHandles.Create(new object[] { "a", "b" }));
int typeId = bridge.TypeInformation.GetObjectTypeIdFromObjectHandle(array);
Console.WriteLine("array of " + bridge.ArrayTools.GetArrayLength(array) + ", first: " + bridge.ArrayTools.GetArrayStringValue(array, 0) + ", type " + bridge.TypeInformation.GetTypeFromTypeId(typeId).Name);
