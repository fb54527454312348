/*
 * Checks that the bridge's serialization entry points pass each call to the function it was given.
 * CreateSerializationReader and CreateSerializationWriter take managed delegates directly. The
 * Setup methods take Int32 native addresses, so LowPage turns each delegate into a callable stub,
 * and the test reads back and calls the object placed in the matching static Instance. Every
 * delegate appends a tagged string to _calls, so one list assertion checks both routing and call
 * order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BridgeInterface;
using UnityEngine.Serialization;
using WinRTBridge;

public class SerializationTests
{
    private readonly IBridge _bridge = new Bridge();
    private readonly List<string> _calls = new List<string>();

    // Int32 native addresses, as the engine passes them: x86-64 stubs (movabs rax, target; jmp rax) in a page below 2 GB.
    private static class LowPage
    {
        [DllImport("libc")]
        private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

        /// <summary>
        /// The page is mapped once, when LowPage is first used, and all tests share it; its 4096
        /// bytes hold 256 of the 16-byte slots that Store and Function hand out.
        /// </summary>
        private static readonly IntPtr _page = mmap(IntPtr.Zero, 4096, 7, 0x62, -1, IntPtr.Zero);
        /// <summary>
        /// Keeps each delegate passed to Function reachable, so the garbage collector cannot
        /// reclaim it while native code may still jump to the pointer taken from it.
        /// </summary>
        private static readonly List<Delegate> _alive = new List<Delegate>();
        /// <summary>
        /// Byte offset of the next free slot; it only grows.
        /// </summary>
        private static int _used;

        /// <summary>
        /// For example, with _used at 32 this writes at page + 32, moves _used to 48 and returns
        /// page + 48 - 16, which is page + 32 again.
        /// </summary>
        public static int Store(IntPtr value)
        {
            Marshal.WriteIntPtr(_page, _used, value);
            _used += 16;
            return (int)(_page + _used - 16);
        }

        /// <summary>
        /// Fills one slot with a 12-byte stub: two opcode bytes at offset 0, the delegate's 8-byte
        /// function pointer at offset 2 and the jump at offset 10. The slot's start is the address
        /// the bridge calls.
        /// </summary>
        public static int Function(Delegate target)
        {
            _alive.Add(target);
            int stub = (int)_page + _used;
            Marshal.WriteInt16(_page, _used, unchecked((short)0xB848));
            Marshal.WriteIntPtr(_page, _used + 2, Marshal.GetFunctionPointerForDelegate(target));
            Marshal.WriteInt16(_page, _used + 10, unchecked((short)0xE0FF));
            _used += 16;
            return stub;
        }
    }

    [Fact]
    public void PinnedArrayFromNativeArrayReachesArrayTools()
    {
        IScriptingPinnedArray pinned = _bridge.CreateArrayFromNativeArray(new object[] { "a", "b" });
        long array = GCHandledObjectTable.ArrayToGCHandle(pinned);
        Assert.Equal(2, _bridge.ArrayTools.GetArrayLength(array));
        Assert.Equal("b", _bridge.ArrayTools.GetArrayStringValue(array, 1));
    }

    [Fact]
    public void CreatedReaderPassesEachCallToItsDelegate()
    {
        // ReadPPtr's delegate returns 5 and records nothing. Read and ReadAnimationCurve are never
        // called, so only the two struct reads appear in _calls.
        ISerializationReader reader = _bridge.CreateSerializationReader((d, n) => _calls.Add("Read " + d + " " + n), () => 5,
            p => _calls.Add("GUIStyle " + p), p => _calls.Add("RectOffset " + p), p => _calls.Add("AnimationCurve " + p));
        reader.ReadGUIStyle(3);
        reader.ReadRectOffset(4);
        Assert.Equal(5, reader.ReadPPtr());
        Assert.Equal(new[] { "GUIStyle 3", "RectOffset 4" }, _calls);
    }

    [Fact]
    public void CreatedWriterPassesEachCallToItsDelegate()
    {
        ISerializationWriter writer = _bridge.CreateSerializationWriter((d, n) => _calls.Add("Write " + d + " " + n), id => _calls.Add("PPtr " + id),
            p => _calls.Add("GUIStyle " + p), p => _calls.Add("RectOffset " + p), p => _calls.Add("AnimationCurve " + p));
        writer.WritePPtr(5);
        writer.WriteGUIStyle(3);
        writer.WriteRectOffset(4);
        Assert.Equal(new[] { "PPtr 5", "GUIStyle 3", "RectOffset 4" }, _calls);
    }

    [Fact]
    public void SetupReaderRegistersTheNativeReadFunctions()
    {
        // The eight addresses follow the parameter order: align, read, readPPtr, GUIStyle,
        // RectOffset, AnimationCurve, Gradient, then property name. If the GUIStyle and RectOffset
        // addresses were routed crosswise, the list would read "RectOffset 3".
        _bridge.SetupSerializationReader(
            LowPage.Function(new SerializationWeaverReader_Align(() => _calls.Add("Align"))),
            LowPage.Function(new SerializationWeaverReader_Read((d, n) => _calls.Add("Read " + d + " " + n))),
            LowPage.Function(new SerializationWeaverReader_ReadPPtr(() => 9)),
            LowPage.Function(new SerializationWeaverReader_ReadStruct(p => _calls.Add("GUIStyle " + p))),
            LowPage.Function(new SerializationWeaverReader_ReadStruct(p => _calls.Add("RectOffset " + p))),
            LowPage.Function(new SerializationWeaverReader_ReadStruct(p => _calls.Add("AnimationCurve " + p))),
            LowPage.Function(new SerializationWeaverReader_ReadStruct(p => _calls.Add("Gradient " + p))),
            LowPage.Function(new SerializationWeaver_TransferPropertyName(name => _calls.Add("Name " + name))));
        // SerializedStateReader.Instance is filled by the Setup call above, so it is read only
        // afterwards.
        ISerializedStateReader reader = SerializedStateReader.Instance;
        reader.Align();
        reader.Read(1, 2);
        reader.ReadGUIStyle(3);
        reader.ReadRectOffset(4);
        reader.ReadAnimationCurve(5);
        reader.ReadGradient(6);
        reader.TransferPropertyName("m_Speed");
        // ReadPPtr is checked by its return value, 9, because its delegate records nothing.
        Assert.Equal(9, reader.ReadPPtr());
        Assert.Equal(new[] { "Align", "Read 1 2", "GUIStyle 3", "RectOffset 4", "AnimationCurve 5", "Gradient 6", "Name m_Speed" }, _calls);
    }

    [Fact]
    public void SetupWriterRegistersTheNativeWriteFunctions()
    {
        _bridge.SetupSerializationWriter(
            LowPage.Function(new Serialization_Align(() => _calls.Add("Align"))),
            LowPage.Function(new SerializationWeaverWriter_Write((d, n) => _calls.Add("Write " + d + " " + n))),
            LowPage.Function(new SerializationWeaverWriter_WritePPtr(id => _calls.Add("PPtr " + id))),
            LowPage.Function(new SerializationWeaverWriter_WriteStruct(p => _calls.Add("GUIStyle " + p))),
            LowPage.Function(new SerializationWeaverWriter_WriteStruct(p => _calls.Add("RectOffset " + p))),
            LowPage.Function(new SerializationWeaverWriter_WriteStruct(p => _calls.Add("AnimationCurve " + p))),
            LowPage.Function(new SerializationWeaverWriter_WriteStruct(p => _calls.Add("Gradient " + p))),
            LowPage.Function(new SerializationWeaver_TransferPropertyName(name => _calls.Add("Name " + name))));
        ISerializedStateWriter writer = SerializedStateWriter.Instance;
        writer.Align();
        writer.Write(1, 2);
        writer.WritePPtr(9);
        writer.WriteGUIStyle(3);
        writer.WriteRectOffset(4);
        writer.WriteAnimationCurve(5);
        writer.WriteGradient(6);
        writer.TransferPropertyName("m_Speed");
        Assert.Equal(new[] { "Align", "Write 1 2", "PPtr 9", "GUIStyle 3", "RectOffset 4", "AnimationCurve 5", "Gradient 6", "Name m_Speed" }, _calls);
    }

    [Fact]
    public void SetupRemapperMapsInstanceIdsToObjects()
    {
        // The native function returns an object handle for "object " + id, and the remapper must
        // turn that handle back into the object itself.
        _bridge.SetupSerializationRemapper(LowPage.Function(new SerializationWeaverRemapper_GetScriptingWrapper(id => GCHandledObjectTable.ObjectToGCHandle("object " + id))));
        Assert.Equal("object 7", PPtrRemapper.Instance.GetScriptingWrapper(7));
        Assert.Equal("object 8", PPtrRemapper.Instance.GetScriptingWrapper(8));
    }

    [Fact]
    public void SetupNamedReaderAndWriterCallTheNativeTransfer()
    {
        NamedSerialization_Transfer transfer = (name, d, n) => _calls.Add(name + " " + d + " " + n);
        // The named setups take the address of a slot that holds the function address, one level
        // of indirection more than the other setups, so Store wraps the stub. The reader and the
        // writer share the same slot.
        int functions = LowPage.Store(new IntPtr(LowPage.Function(transfer)));
        _bridge.SetupNamedSerializationReader(functions);
        _bridge.SetupNamedSerializationWriter(functions);
        SerializedNamedStateReader.Instance.Read("m_Speed", 1, 4);
        SerializedNamedStateWriter.Instance.Write("m_Name", 2, 8);
        Assert.Equal(new[] { "m_Speed 1 4", "m_Name 2 8" }, _calls);
    }
}
