/*
 * Holds one static instance of each bridge service, built by the static constructor, and exposes
 * them through instance properties, so every Bridge object returns the same shared objects. Native
 * code passes raw function addresses to the Setup methods. These turn the addresses into managed
 * delegates and pass reader, writer, remapper and named-serialization objects to the engine
 * serializer's SetInstance methods. The Create methods instead wrap WinRT delegates or an object
 * array in new wrapper objects and return them without registering anything.
 * IncrementEngineVersion bumps a version counter atomically, and the static GetEngineVersion reads
 * it back.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace WinRTBridge
{
    [Windows.Foundation.Metadata.MarshalingBehavior(Windows.Foundation.Metadata.MarshalingType.Agile)]
    [Windows.Foundation.Metadata.Threading(Windows.Foundation.Metadata.ThreadingModel.Both)]
    [Windows.Foundation.Metadata.Version(0x1000000)]
    [Windows.Foundation.Metadata.Activatable(0x1000000)]
    [Windows.Foundation.Metadata.Static(typeof(IWinRTBridgeStatic), 0x1000000)]
    internal sealed partial class Bridge : BridgeInterface.IBridge, IWinRTBridgeClass
    {
        /// <summary>
        /// Service fields are static and assigned in the static constructor, so they exist before
        /// any member of Bridge is reached and are shared by all instances.
        /// </summary>
        static private ExceptionHandlingImpl _exceptionHandling;
        static private GCHandleTable _gcHandles;

        /// <summary>
        /// Internal shortcut that returns the concrete GCHandleTable, where the GCHandles property
        /// exposes it only as IGCHandles.
        /// </summary>
        internal static GCHandleTable GetGCHandles()
        {
            return _gcHandles;
        }

        static private MarshallingImpl _marshalling;
        static private MethodToolsImpl _methodTools;
        static private MonoBehaviourSerializer _monoBehaviourSerialization;
        static private ObjectInstantiationImpl _objectInstantiation;
        static private TypeInformationImpl _typeInformation;
        static private UnityEngineObjectToolsImpl _unityEngineObjectTools;
        static private UtilsImpl _utils;
        static private BridgeInterface.IDebugOutput _debugOutput;
        static private GCHandledObjectTable _gcHandledObjects;
        static private ArrayToolsImpl _arrayTools;
        /// <summary>
        /// Starts at 0 and is changed only by IncrementEngineVersion; Interlocked.Increment wraps
        /// it to Int32.MinValue after Int32.MaxValue.
        /// </summary>
        static private Int32 _engineVersion;
        /// <summary>
        /// Cached singleton, null until the first GetInstance call.
        /// </summary>
        static private Bridge _bridge;

        /// <summary>
        /// Creates the Bridge on the first call and returns that object afterwards; the public
        /// constructor can still make more instances, which share the same static services.
        /// </summary>
        public static Bridge GetInstance()
        {
            if (_bridge == null)
                _bridge = new Bridge();

            return _bridge;
        }
        /// <summary>
        /// Each property below returns a static service from the static constructor, so the result
        /// does not depend on which Bridge instance is asked.
        /// </summary>
        public BridgeInterface.IExceptionHandling ExceptionHandling
        {
            get
            {
                return _exceptionHandling;
            }
        }
        public BridgeInterface.IGCHandles GCHandles
        {
            get
            {
                return _gcHandles;
            }
        }
        public BridgeInterface.IMarshalling Marshalling
        {
            get
            {
                return _marshalling;
            }
        }
        public BridgeInterface.IMethodTools MethodTools
        {
            get
            {
                return _methodTools;
            }
        }
        public BridgeInterface.IMonoBehaviourSerialization MonoBehaviourSerialization
        {
            get
            {
                return _monoBehaviourSerialization;
            }
        }
        public BridgeInterface.IObjectInstantiation ObjectInstantiation
        {
            get
            {
                return _objectInstantiation;
            }
        }
        public BridgeInterface.ITypeInformation TypeInformation
        {
            get
            {
                return _typeInformation;
            }
        }
        public BridgeInterface.IUnityEngineObjectTools UnityEngineObjectTools
        {
            get
            {
                return _unityEngineObjectTools;
            }
        }
        public BridgeInterface.IUtils Utils
        {
            get
            {
                return _utils;
            }
        }
        public BridgeInterface.IDebugOutput DebugOutput
        {
            get
            {
                return _debugOutput;
            }
        }
        public BridgeInterface.IGCHandledObjects GCHandledObjects
        {
            get
            {
                return _gcHandledObjects;
            }
        }
        public BridgeInterface.IArrayTools ArrayTools
        {
            get
            {
                return _arrayTools;
            }
        }

        /// <summary>
        /// Wraps the array in a new ScriptingPinnedArrayWrapper on each call; nothing is cached.
        /// </summary>
        public BridgeInterface.IScriptingPinnedArray CreateArrayFromNativeArray([System.Runtime.InteropServices.WindowsRuntime.ReadOnlyArray]object[] objs)
        {
            return new ScriptingPinnedArrayWrapper(objs);
        }
        /// <summary>
        /// Bundles the five WinRT delegates into a new SerializationReaderWrapper for the caller;
        /// unlike SetupSerializationReader it registers nothing with the serializer.
        /// </summary>
        public BridgeInterface.ISerializationReader CreateSerializationReader(BridgeInterface.SerializationReader_Read serializationReader_Read, BridgeInterface.SerializationReader_ReadPPtr serializationReader_ReadPPtr, BridgeInterface.SerializationReader_ReadStruct serializationReader_ReadGUIStyle, BridgeInterface.SerializationReader_ReadStruct serializationReader_ReadRectOffset, BridgeInterface.SerializationReader_ReadAnimationCurve serializationReader_ReadAnimationCurve)
        {
            return new SerializationReaderWrapper(serializationReader_Read, serializationReader_ReadPPtr, serializationReader_ReadGUIStyle, serializationReader_ReadRectOffset, serializationReader_ReadAnimationCurve);
        }
        public BridgeInterface.ISerializationWriter CreateSerializationWriter(BridgeInterface.SerializationWriter_Write serializationWriter_Write, BridgeInterface.SerializationWriter_WritePPtr serializationWriter_WritePPtr, BridgeInterface.SerializationWriter_WriteStruct serializationWriter_WriteGUIStyle, BridgeInterface.SerializationWriter_WriteStruct serializationWriter_WriteRectOffset, BridgeInterface.SerializationWriter_WriteAnimationCurve serializationWriter_WriteAnimationCurve)
        {
            return new SerializationWriterWrapper(serializationWriter_Write, serializationWriter_WritePPtr, serializationWriter_WriteGUIStyle, serializationWriter_WriteRectOffset, serializationWriter_WriteAnimationCurve);
        }
        /// <summary>
        /// Each Int32 is a native function address: new IntPtr widens it and
        /// Marshal.GetDelegateForFunctionPointer makes a delegate of the matching type. The
        /// GUIStyle, RectOffset, AnimationCurve and Gradient addresses all become the same
        /// ReadStruct delegate type, so their order in the argument list is what tells them apart.
        /// </summary>
        public void SetupSerializationReader(Int32 serializationReader_Align, Int32 serializationReader_Read, Int32 serializationReader_ReadPPtr, Int32 serializationReader_ReadGUIStyle, Int32 serializationReader_ReadRectOffset, Int32 serializationReader_ReadAnimationCurve, Int32 serializationReader_ReadGradient, Int32 serializationReader_ReadPropertyName)
        {
            global::UnityEngine.Serialization.SerializedStateReader.SetInstance(new SerializationWeaverReader(
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverReader_Align>(new IntPtr(serializationReader_Align)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverReader_Read>(new IntPtr(serializationReader_Read)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverReader_ReadPPtr>(new IntPtr(serializationReader_ReadPPtr)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverReader_ReadStruct>(new IntPtr(serializationReader_ReadGUIStyle)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverReader_ReadStruct>(new IntPtr(serializationReader_ReadRectOffset)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverReader_ReadStruct>(new IntPtr(serializationReader_ReadAnimationCurve)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverReader_ReadStruct>(new IntPtr(serializationReader_ReadGradient)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaver_TransferPropertyName>(new IntPtr(serializationReader_ReadPropertyName))
            ));
        }
        /// <summary>
        /// Mirrors SetupSerializationReader for writing; the align address becomes a
        /// Serialization_Align delegate, and the property-name address uses the same
        /// SerializationWeaver_TransferPropertyName type as on the reader side.
        /// </summary>
        public void SetupSerializationWriter(Int32 serializationWriter_Align, Int32 serializationWriter_Write, Int32 serializationWriter_WritePPtr, Int32 serializationWriter_WriteGUIStyle, Int32 serializationWriter_WriteRectOffset, Int32 serializationWriter_WriteAnimationCurve, Int32 serializationWriter_WriteGradient, Int32 serializationWriter_WritePropertyName)
        {
            global::UnityEngine.Serialization.SerializedStateWriter.SetInstance(new SerializationWeaverWriter(
                Marshal.GetDelegateForFunctionPointer<Serialization_Align>(new IntPtr(serializationWriter_Align)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverWriter_Write>(new IntPtr(serializationWriter_Write)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverWriter_WritePPtr>(new IntPtr(serializationWriter_WritePPtr)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverWriter_WriteStruct>(new IntPtr(serializationWriter_WriteGUIStyle)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverWriter_WriteStruct>(new IntPtr(serializationWriter_WriteRectOffset)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverWriter_WriteStruct>(new IntPtr(serializationWriter_WriteAnimationCurve)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverWriter_WriteStruct>(new IntPtr(serializationWriter_WriteGradient)),
                Marshal.GetDelegateForFunctionPointer<SerializationWeaver_TransferPropertyName>(new IntPtr(serializationWriter_WritePropertyName))
            ));
        }
        /// <summary>
        /// Turns one native address into a GetScriptingWrapper delegate and registers the resulting
        /// remapper with PPtrRemapper.
        /// </summary>
        public void SetupSerializationRemapper(Int32 serializationRemapper_Remapper)
        {
            global::UnityEngine.Serialization.PPtrRemapper.SetInstance(new SerializationWeaverRemapper(
                Marshal.GetDelegateForFunctionPointer<SerializationWeaverRemapper_GetScriptingWrapper>(new IntPtr(serializationRemapper_Remapper))
            ));
        }
        /// <summary>
        /// Here the Int32 is the address of a native NamedSerializationTransferFunctions struct;
        /// Marshal.PtrToStructure copies it into a managed struct before the named reader is built.
        /// </summary>
        public void SetupNamedSerializationReader(Int32 namedSerializationFunctions)
        {
            global::UnityEngine.Serialization.SerializedNamedStateReader.SetInstance(new NamedSerializationReader(
                Marshal.PtrToStructure<NamedSerializationTransferFunctions>(new IntPtr(namedSerializationFunctions))
            ));
        }
        /// <summary>
        /// Same struct copy as SetupNamedSerializationReader, registered as the named writer.
        /// </summary>
        public void SetupNamedSerializationWriter(Int32 namedSerializationFunctions)
        {
            global::UnityEngine.Serialization.SerializedNamedStateWriter.SetInstance(new NamedSerializationWriter(
                Marshal.PtrToStructure<NamedSerializationTransferFunctions>(new IntPtr(namedSerializationFunctions))
            ));
        }

        /// <summary>
        /// Atomic add, so concurrent calls each count: two threads calling at once from 4 leave 6.
        /// </summary>
        public void IncrementEngineVersion()
        {
            Interlocked.Increment(ref _engineVersion);
        }

        /// <summary>
        /// Plain read without Interlocked; an Int32 read is atomic, so callers see a whole value.
        /// </summary>
        public static Int32 GetEngineVersion()
        {
            return _engineVersion;
        }

        /// <summary>
        /// Does nothing, because all state is static and every instance works on the same services
        /// and counter.
        /// </summary>
        public Bridge()
        {
        }

        /// <summary>
        /// Runs once before Bridge is first used: builds every service, sets the version to 0 and
        /// leaves the singleton null so GetInstance creates it.
        /// </summary>
        static Bridge()
        {
            _exceptionHandling = new ExceptionHandlingImpl();
            _gcHandles = new GCHandleTable();
            _marshalling = new MarshallingImpl();
            _methodTools = new MethodToolsImpl();
            _monoBehaviourSerialization = new MonoBehaviourSerializer();
            _objectInstantiation = new ObjectInstantiationImpl();
            _typeInformation = new TypeInformationImpl();
            _unityEngineObjectTools = new UnityEngineObjectToolsImpl();
            _utils = new UtilsImpl();
            _debugOutput = new DebugOutput();
            _gcHandledObjects = new GCHandledObjectTable();
            _arrayTools = new ArrayToolsImpl();
            _engineVersion = 0;
            _bridge = null;
        }
    }
}
