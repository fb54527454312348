/*
 * Stand-in for the engine's UnityEngine types that the bridge hands its serialization objects to:
 * each SetInstance keeps the instance in Instance, where the engine (or a test) reads it back.
 * Pointers are native addresses; a PPtr is the engine's instance id.
 */
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}

namespace UnityEngine.Serialization
{
    public interface ISerializedStateReader
    {
        void Align();
        void Read(IntPtr data, int size);
        int ReadPPtr();
        void ReadGUIStyle(IntPtr ptr);
        void ReadRectOffset(IntPtr ptr);
        void ReadAnimationCurve(IntPtr ptr);
        void ReadGradient(IntPtr ptr);
        void TransferPropertyName(string name);
    }

    public interface ISerializedStateWriter
    {
        void Align();
        void Write(IntPtr data, int size);
        void WritePPtr(int instanceId);
        void WriteGUIStyle(IntPtr ptr);
        void WriteRectOffset(IntPtr ptr);
        void WriteAnimationCurve(IntPtr ptr);
        void WriteGradient(IntPtr ptr);
        void TransferPropertyName(string name);
    }

    public interface IPPtrRemapper
    {
        object GetScriptingWrapper(int instanceId);
    }

    public interface ISerializedNamedStateReader
    {
        void Read(string name, IntPtr data, int size);
    }

    public interface ISerializedNamedStateWriter
    {
        void Write(string name, IntPtr data, int size);
    }

    /// <summary>Keeps the instance that SetInstance registers.</summary>
    public abstract class Registered<T>
    {
        public static T Instance { get; private set; }
        public static void SetInstance(T instance) { Instance = instance; }
    }

    public sealed class SerializedStateReader : Registered<ISerializedStateReader> { }
    public sealed class SerializedStateWriter : Registered<ISerializedStateWriter> { }
    public sealed class PPtrRemapper : Registered<IPPtrRemapper> { }
    public sealed class SerializedNamedStateReader : Registered<ISerializedNamedStateReader> { }
    public sealed class SerializedNamedStateWriter : Registered<ISerializedNamedStateWriter> { }
}
