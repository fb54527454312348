/*
 * Gives each type the engine asks about an integer id, counted from 0 in the order types are
 * first seen, and answers layout questions about types and array element types. A TypeName's
 * Name is the type's assembly-qualified name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Windows.UI.Xaml.Interop;

namespace WinRTBridge
{
    /// <summary>
    /// The id maps are static, so every instance and the static helpers used by the other services
    /// share one numbering.
    /// </summary>
    internal sealed class TypeInformationImpl : BridgeInterface.ITypeInformation
    {
        /// <summary>
        /// The list and the dictionary are kept in step: _types[id] is the type and _typeIds[type]
        /// is id.
        /// </summary>
        static private readonly List<Type> _types = new List<Type>();
        static private readonly Dictionary<Type, int> _typeIds = new Dictionary<Type, int>();

        internal static int GetTypeId(Type type)
        {
            int typeId;
            // Example: the first type seen gets 0 and the second gets 1, and asking again for the
            // first still gives 0.
            if (!_typeIds.TryGetValue(type, out typeId))
            {
                typeId = _types.Count;
                _types.Add(type);
                _typeIds.Add(type, typeId);
            }
            return typeId;
        }

        internal static Type GetTypeFromId(int typeId)
        {
            // An id never issued, or a negative id, throws ArgumentOutOfRangeException.
            return _types[typeId];
        }

        private static bool IsBlittable(Type type)
        {
            // Bool and char count as not blittable because their marshaled form can differ from
            // their managed one.
            if (type.IsPrimitive)
                return type != typeof(bool) && type != typeof(char);

            // Every instance field, public or private, is checked recursively, so {int, float} is
            // blittable, {int, bool} is not, and a struct without fields is.
            return type.IsValueType && type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).All(f => IsBlittable(f.FieldType));
        }

        public int GetBlittableStructSizeOf(int typeId)
        {
            // This is the marshaled size, in which a bool field takes 4 bytes.
            return Marshal.SizeOf(GetTypeFromId(typeId));
        }

        public int GetObjectTypeIdFromObjectHandle(long objectHandle)
        {
            // Id 0 resolves to null, so GetType then throws NullReferenceException.
            return GetTypeId(GCHandledObjectTable.GCHandleToObject(objectHandle).GetType());
        }

        public TypeName GetTypeFromTypeId(int typeId)
        {
            // The assembly-qualified name lets GetTypeIdFromType read the type back with
            // Type.GetType.
            return new TypeName { Name = GetTypeFromId(typeId).AssemblyQualifiedName };
        }

        public int GetTypeIdFromObject(object obj)
        {
            return GetTypeId(obj.GetType());
        }

        public int GetTypeIdFromSystemTypeObjectHandle(long objectHandle)
        {
            // A handle to anything but a Type throws InvalidCastException.
            return GetTypeId((Type)GCHandledObjectTable.GCHandleToObject(objectHandle));
        }

        public int GetTypeIdFromType(TypeName type)
        {
            // With throwOnError set, a name that does not resolve throws instead of returning
            // null.
            return GetTypeId(Type.GetType(type.Name, true));
        }

        public long GetTypeObjectHandleFromTypeId(int typeId)
        {
            return GCHandledObjectTable.ObjectToGCHandle(GetTypeFromId(typeId));
        }

        public bool IsArrayOfBlittableElements(TypeName arrayType)
        {
            // A non-array type has no element type, so IsBlittable then throws
            // NullReferenceException.
            return IsBlittable(Type.GetType(arrayType.Name, true).GetElementType());
        }

        public bool IsArrayOfEnumElements(TypeName arrayType)
        {
            // A non-array type gives a null element type and throws NullReferenceException here.
            return Type.GetType(arrayType.Name, true).GetElementType().IsEnum;
        }
    }
}
