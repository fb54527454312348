/*
 * Gives the engine Int32 handles to objects: strong, weak or pinned GCHandles kept under numbers
 * counted from 1. The *GC members take and return objects as handled-object ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WinRTBridge
{
    internal sealed class GCHandleTable : BridgeInterface.IGCHandles
    {
        private readonly Dictionary<Int32, GCHandle> _handles = new Dictionary<Int32, GCHandle>();
        private Int32 _lastHandle;

        private Int32 Add(object obj, GCHandleType type)
        {
            _handles.Add(++_lastHandle, GCHandle.Alloc(obj, type));
            return _lastHandle;
        }

        public Int32 Create(object objWrapper)
        {
            return Add(objWrapper, GCHandleType.Normal);
        }

        public Int32 CreateWeak(object objWrapper)
        {
            return Add(objWrapper, GCHandleType.Weak);
        }

        public void Release(Int32 handle)
        {
            _handles[handle].Free();
            _handles.Remove(handle);
        }

        public object GetObject(Int32 handle)
        {
            return _handles[handle].Target;
        }

        public Int32 CreateGC(long objWrapper)
        {
            return Create(GCHandledObjectTable.GCHandleToObject(objWrapper));
        }

        public Int32 CreateWeakGC(long objWrapper)
        {
            return CreateWeak(GCHandledObjectTable.GCHandleToObject(objWrapper));
        }

        public long GetObjectGC(Int32 handle)
        {
            return GCHandledObjectTable.ObjectToGCHandle(GetObject(handle));
        }

        // The array stays pinned until Release(handle); addr is cut to Int32 like the engine's addresses.
        public Int32 PinArray(long objWrapper, out Int32 addr, out Int32 len)
        {
            Array array = (Array)GCHandledObjectTable.GCHandleToObject(objWrapper);
            Int32 handle = Add(array, GCHandleType.Pinned);
            addr = (Int32)_handles[handle].AddrOfPinnedObject().ToInt64();
            len = array.Length;
            return handle;
        }
    }
}
