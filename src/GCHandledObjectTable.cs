/*
 * Maps managed objects to long handle ids and back for the other services. Handles live in blocks
 * of BlockSize slots; each block keeps a native array of Int32 reference counts that the engine
 * reaches through GetPointerToReferences. A handle id is blockId * BlockSize + slot + 1, so 0
 * stands for null. ObjectToGCHandle gives a handle with no reference, freed by the next
 * FreeHandles; ObjectToGCHandleRetain gives one with a reference, freed once
 * FreeRetainedGCHandledObject drops its count to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace WinRTBridge
{
    /// <summary>
    /// The block list is static, so all instances share one table, and the instance members only
    /// read or change that shared state.
    /// </summary>
    internal sealed class GCHandledObjectTable : BridgeInterface.IGCHandledObjects
    {
        /// <summary>
        /// With 256 slots, each block's native count array takes 256 * 4 = 1024 bytes.
        /// </summary>
        internal const int BlockSize = 256;

        private sealed class Block
        {
            public readonly object[] Objects = new object[BlockSize];
            /// <summary>
            /// AllocHGlobal does not zero the memory; Allocate writes a slot's count before the
            /// slot is used, and only FreeAllBlocks releases it.
            /// </summary>
            public readonly IntPtr References = Marshal.AllocHGlobal(BlockSize * sizeof(int));
            /// <summary>
            /// Count is the number of non-null slots, which Allocate uses to find a block with room
            /// and ValidateBlocks checks.
            /// </summary>
            public int Count;

            public int GetReferences(int slot)
            {
                // The offset is slot * 4, so slot 3 reads bytes 12 to 15 of the count array.
                return Marshal.ReadInt32(References, slot * sizeof(int));
            }

            public void SetReferences(int slot, int references)
            {
                Marshal.WriteInt32(References, slot * sizeof(int), references);
            }

            public void Free(int slot)
            {
                // Clearing the slot makes it free again for Allocate's IndexOf search and makes
                // Find reject its id.
                Objects[slot] = null;
                SetReferences(slot, 0);
                Count--;
            }
        }

        /// <summary>
        /// Blocks are only removed all at once by FreeAllBlocks, so a block's index stays fixed and
        /// its handle ids stay decodable.
        /// </summary>
        static private readonly List<Block> _blocks = new List<Block>();

        private static long Allocate(object o, int references)
        {
            // Null takes no slot and maps to 0, the id GCHandleToObject turns back into null.
            if (o == null)
                return 0;

            // The first block with a free slot wins, so lower ids are reused before the list
            // grows.
            int blockId = _blocks.FindIndex(b => b.Count < BlockSize);
            if (blockId < 0)
            {
                // The new block's index equals the old count, so it is the last entry after Add.
                blockId = _blocks.Count;
                _blocks.Add(new Block());
            }
            Block block = _blocks[blockId];
            // Count below BlockSize guarantees a null slot, so IndexOf cannot return -1 here.
            int slot = Array.IndexOf(block.Objects, null);
            block.Objects[slot] = o;
            block.SetReferences(slot, references);
            block.Count++;
            // Example: block 1, slot 4 gives 1 * 256 + 4 + 1 = 261; the long cast keeps the
            // product from overflowing int.
            return (long)blockId * BlockSize + slot + 1;
        }

        private static Block Find(long handleId, out int slot)
        {
            // Example: id 261 gives index 260, block 1, slot 4; id 0 or a negative id gives a
            // negative index.
            long index = handleId - 1;
            int blockId = (int)(index / BlockSize);
            slot = (int)(index % BlockSize);
            // The index < 0 test comes first, so the short-circuit skips the array access with a
            // negative slot.
            if (index < 0 || blockId >= _blocks.Count || _blocks[blockId].Objects[slot] == null)
                throw new ArgumentException("No handled object has the id " + handleId, "handleId");

            return _blocks[blockId];
        }

        public static long ObjectToGCHandle(object o)
        {
            // With zero references the id is only valid until the next FreeHandles.
            return Allocate(o, 0);
        }

        public static long ObjectToGCHandleRetain(object o)
        {
            // The count of 1 keeps the slot through FreeHandles until FreeRetainedGCHandledObject
            // or the engine lowers it to 0.
            return Allocate(o, 1);
        }

        // A ScriptingPinnedArrayWrapper from the engine stands for the array it holds.
        public static long ArrayToGCHandle(object o)
        {
            ScriptingPinnedArrayWrapper pinned = o as ScriptingPinnedArrayWrapper;
            // Any other object, including null, is handled as is.
            return ObjectToGCHandle(pinned != null ? pinned.Target : o);
        }

        public static void FreeRetainedGCHandledObject(long handleId)
        {
            int slot;
            Block block = Find(handleId, out slot);
            // An id from ObjectToGCHandle starts at 0, so one call drops it to -1 and frees it at
            // once; Free then resets the count to 0.
            int references = block.GetReferences(slot) - 1;
            block.SetReferences(slot, references);
            if (references <= 0)
                block.Free(slot);
        }

        public static object GCHandleToObject(long handleId)
        {
            // Only 0 is read as null; any other id goes through Find, which throws
            // ArgumentException for a freed or unknown id.
            if (handleId == 0)
                return null;

            int slot;
            return Find(handleId, out slot).Objects[slot];
        }

        public static object GCHandleToPinnedArrayObject(long handleId)
        {
            // A non-array object throws InvalidCastException, though the result is still typed as
            // object.
            return (Array)GCHandleToObject(handleId);
        }

        public static int AllocatedObjectCountInternal
        {
            get
            {
                // The sum counts occupied slots of every block, whether or not they hold
                // references.
                return _blocks.Sum(b => b.Count);
            }
        }

        public long GetPointerToReferences(int blockId)
        {
            // The engine reads and writes counts straight in this memory; a blockId out of range
            // throws ArgumentOutOfRangeException.
            return _blocks[blockId].References.ToInt64();
        }

        public bool ConvertObjectToBool(long handle)
        {
            // The Convert methods use IConvertible, so id 0 gives false or 0, and an object
            // without it throws InvalidCastException.
            return Convert.ToBoolean(GCHandleToObject(handle));
        }

        public Int32 ConvertObjectToInt32(long handle)
        {
            // Convert.ToInt32 rounds a double to even, so 2.5 gives 2 and 3.5 gives 4.
            return Convert.ToInt32(GCHandleToObject(handle));
        }

        public Single ConvertObjectToSingle(long handle)
        {
            return Convert.ToSingle(GCHandleToObject(handle));
        }

        public Double ConvertObjectToDouble(long handle)
        {
            return Convert.ToDouble(GCHandleToObject(handle));
        }

        public string ConvertObjectToString(long handle)
        {
            return Convert.ToString(GCHandleToObject(handle));
        }

        public int BlockCount
        {
            get
            {
                return _blocks.Count;
            }
        }

        public void FreeHandles()
        {
            // Every occupied slot with a count of 0 is freed, including retained ids whose count
            // the engine lowered in native memory; empty blocks stay allocated.
            foreach (Block block in _blocks)
                for (int slot = 0; slot < BlockSize; slot++)
                    if (block.Objects[slot] != null && block.GetReferences(slot) == 0)
                        block.Free(slot);
        }

        public int AllocatedObjectCount
        {
            get
            {
                return AllocatedObjectCountInternal;
            }
        }

        public void ValidateBlocks()
        {
            for (int blockId = 0; blockId < _blocks.Count; blockId++)
            {
                Block block = _blocks[blockId];
                // The used slots are recounted from the objects to check against the block's
                // stored Count.
                int[] used = Enumerable.Range(0, BlockSize).Where(slot => block.Objects[slot] != null).ToArray();
                if (used.Length != block.Count || used.Any(slot => block.GetReferences(slot) < 0))
                    throw new InvalidOperationException("Handled-object block " + blockId + " is inconsistent");
            }
        }

        // ptrToReferences is the block's GetPointerToReferences cut to Int32.
        public void ValidateObject(long handleId, int blockId, int handleIdInBlock, int referenceCount, int ptrToReferences)
        {
            int slot;
            Block block = Find(handleId, out slot);
            // The id is decoded first, then its block, slot, count and count-array address must
            // all match what the caller gives, the address compared after the same cut to Int32.
            if (blockId >= _blocks.Count || block != _blocks[blockId] || slot != handleIdInBlock
                || block.GetReferences(slot) != referenceCount || (int)block.References.ToInt64() != ptrToReferences)
                throw new InvalidOperationException("Handled object " + handleId + " does not match its block entry");
        }

        public void FreeAllBlocks(bool checkForLeaks)
        {
            // The count is taken before clearing, and the exception comes after the memory is
            // freed and the list emptied, so every id issued earlier is invalid either way.
            int leaked = AllocatedObjectCountInternal;
            foreach (Block block in _blocks)
                Marshal.FreeHGlobal(block.References);
            _blocks.Clear();
            if (checkForLeaks && leaked > 0)
                throw new InvalidOperationException(leaked + " handled objects were still allocated");
        }
    }
}
