/*
 * Reads and writes elements of arrays passed as handled-object ids: IntPtr arrays hold
 * pointer-sized values, other arrays hold objects, which cross as type ids (for Type elements),
 * strings or handled-object ids.
 */
using System;
using System.Runtime.InteropServices;

namespace WinRTBridge
{
    /// <summary>
    /// Each method resolves the handled-object id again on every call, so an id freed by
    /// GCHandledObjects.FreeHandles makes any of them throw ArgumentException.
    /// </summary>
    internal sealed class ArrayToolsImpl : BridgeInterface.IArrayTools
    {
        /// <summary>
        /// The cast accepts any array of reference-type elements through array covariance, such as
        /// a string[]; storing an element of another type into such an array then throws
        /// ArrayTypeMismatchException.
        /// </summary>
        private static object[] GetObjects(long arrayObject)
        {
            return (object[])GCHandledObjectTable.GCHandleToObject(arrayObject);
        }

        /// <summary>
        /// A handle to an object[] makes this cast throw InvalidCastException, so the IntPtr
        /// methods and the object methods cannot be mixed on one array.
        /// </summary>
        private static IntPtr[] GetIntPtrs(long arrayObject)
        {
            return (IntPtr[])GCHandledObjectTable.GCHandleToObject(arrayObject);
        }

        // Valid while the array is pinned (GCHandles.PinArray).
        public long GetArrayPointerToElement(long arrayObject)
        {
            // The address is of element 0 and is returned as a full 64-bit value, unlike
            // GCHandles.PinArray, which cuts it to Int32.
            return Marshal.UnsafeAddrOfPinnedArrayElement((Array)GetArrayObject(arrayObject), 0).ToInt64();
        }

        public long GetArrayIntPtrValue(long arrayObject, int index)
        {
            // ToInt64 widens the pointer-sized element so it fits the long on both 32-bit and
            // 64-bit processes.
            return GetIntPtrs(arrayObject)[index].ToInt64();
        }

        public void SetArrayIntPtrValue(long arrayObject, int index, long value)
        {
            // On a 32-bit process new IntPtr(long) throws OverflowException when value does not
            // fit in 32 bits.
            GetIntPtrs(arrayObject)[index] = new IntPtr(value);
        }

        public void SetArrayTypeValue(long arrayObject, int index, int typeId)
        {
            // An id that TypeInformationImpl never issued throws ArgumentOutOfRangeException from
            // its list.
            GetObjects(arrayObject)[index] = TypeInformationImpl.GetTypeFromId(typeId);
        }

        public int GetArrayTypeValue(long arrayObject, int index)
        {
            // A non-Type element throws InvalidCastException; a Type seen here for the first time
            // gets a new id.
            return TypeInformationImpl.GetTypeId((Type)GetObjects(arrayObject)[index]);
        }

        public void SetArrayStringValue(long arrayObject, int index, string value)
        {
            GetObjects(arrayObject)[index] = value;
        }

        public string GetArrayStringValue(long arrayObject, int index)
        {
            // A null element comes back as null.
            return (string)GetObjects(arrayObject)[index];
        }

        public void SetArrayValue(long arrayObject, int index, long value)
        {
            // A value of 0 stores null in the element.
            GetObjects(arrayObject)[index] = GCHandledObjectTable.GCHandleToObject(value);
        }

        public long GetArrayValue(long arrayObject, int index)
        {
            // Each call allocates a new id with no reference, even for the same element, and a
            // null element gives 0.
            return GCHandledObjectTable.ObjectToGCHandle(GetObjects(arrayObject)[index]);
        }

        public int GetArrayLength(long arrayObject)
        {
            // The cast to Array lets this work for IntPtr arrays as well as object arrays.
            return ((Array)GetArrayObject(arrayObject)).Length;
        }

        public object GetArrayObject(long arrayObject)
        {
            return GCHandledObjectTable.GCHandleToObject(arrayObject);
        }
    }
}
