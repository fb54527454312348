/*
 * Stand-in for the engine's BridgeInterface contract: the interfaces, delegates and the
 * ExceptionDescription type through which the engine's player drives the bridge. Members are the
 * ones src/ implements or calls; the engine's own code is not rebuilt.
 */
using System;

namespace BridgeInterface
{
    public interface IBridge
    {
        IExceptionHandling ExceptionHandling { get; }
        IGCHandles GCHandles { get; }
        IMarshalling Marshalling { get; }
        IMethodTools MethodTools { get; }
        IMonoBehaviourSerialization MonoBehaviourSerialization { get; }
        IObjectInstantiation ObjectInstantiation { get; }
        ITypeInformation TypeInformation { get; }
        IUnityEngineObjectTools UnityEngineObjectTools { get; }
        IUtils Utils { get; }
        IDebugOutput DebugOutput { get; }
        IGCHandledObjects GCHandledObjects { get; }
        IArrayTools ArrayTools { get; }
        IScriptingPinnedArray CreateArrayFromNativeArray(object[] objs);
        ISerializationReader CreateSerializationReader(SerializationReader_Read read, SerializationReader_ReadPPtr readPPtr, SerializationReader_ReadStruct readGUIStyle, SerializationReader_ReadStruct readRectOffset, SerializationReader_ReadAnimationCurve readAnimationCurve);
        ISerializationWriter CreateSerializationWriter(SerializationWriter_Write write, SerializationWriter_WritePPtr writePPtr, SerializationWriter_WriteStruct writeGUIStyle, SerializationWriter_WriteStruct writeRectOffset, SerializationWriter_WriteAnimationCurve writeAnimationCurve);
        void SetupSerializationReader(int align, int read, int readPPtr, int readGUIStyle, int readRectOffset, int readAnimationCurve, int readGradient, int readPropertyName);
        void SetupSerializationWriter(int align, int write, int writePPtr, int writeGUIStyle, int writeRectOffset, int writeAnimationCurve, int writeGradient, int writePropertyName);
        void SetupSerializationRemapper(int remapper);
        void SetupNamedSerializationReader(int namedSerializationFunctions);
        void SetupNamedSerializationWriter(int namedSerializationFunctions);
        void IncrementEngineVersion();
    }

    public interface IArrayTools
    {
        long GetArrayPointerToElement(long arrayObject);
        long GetArrayIntPtrValue(long arrayObject, int index);
        void SetArrayIntPtrValue(long arrayObject, int index, long value);
        void SetArrayTypeValue(long arrayObject, int index, int typeId);
        int GetArrayTypeValue(long arrayObject, int index);
        void SetArrayStringValue(long arrayObject, int index, string value);
        string GetArrayStringValue(long arrayObject, int index);
        void SetArrayValue(long arrayObject, int index, long value);
        long GetArrayValue(long arrayObject, int index);
        int GetArrayLength(long arrayObject);
        object GetArrayObject(long arrayObject);
    }

    public struct ExceptionDescription
    {
        public string ExceptionType;
        public string Message;
    }

    public delegate void ExceptionHandler(long exceptionHandle);

    public delegate void ExceptionLogger(string text);

    public interface IExceptionHandling
    {
        void Initialize(ExceptionHandler handler, ExceptionLogger logger);
        void RaiseException(int exceptionType, string exceptionMessage);
        ExceptionDescription GetExceptionDescription(long handleId);
    }

    public interface IGCHandles
    {
        int Create(object objWrapper);
        int CreateWeak(object objWrapper);
        void Release(int handle);
        object GetObject(int handle);
        int CreateGC(long objWrapper);
        int CreateWeakGC(long objWrapper);
        long GetObjectGC(int handle);
        int PinArray(long objWrapper, out int addr, out int len);
    }

    public interface IGCHandledObjects
    {
        long GetPointerToReferences(int blockId);
        bool ConvertObjectToBool(long handle);
        int ConvertObjectToInt32(long handle);
        float ConvertObjectToSingle(long handle);
        double ConvertObjectToDouble(long handle);
        string ConvertObjectToString(long handle);
        int BlockCount { get; }
        void FreeHandles();
        int AllocatedObjectCount { get; }
        void ValidateBlocks();
        void ValidateObject(long handleId, int blockId, int handleIdInBlock, int referenceCount, int ptrToReferences);
        void FreeAllBlocks(bool checkForLeaks);
    }

    public interface ITypeInformation
    {
        int GetBlittableStructSizeOf(int typeId);
        int GetObjectTypeIdFromObjectHandle(long objectHandle);
        Windows.UI.Xaml.Interop.TypeName GetTypeFromTypeId(int typeId);
        int GetTypeIdFromObject(object obj);
        int GetTypeIdFromSystemTypeObjectHandle(long objectHandle);
        int GetTypeIdFromType(Windows.UI.Xaml.Interop.TypeName type);
        long GetTypeObjectHandleFromTypeId(int typeId);
        bool IsArrayOfBlittableElements(Windows.UI.Xaml.Interop.TypeName arrayType);
        bool IsArrayOfEnumElements(Windows.UI.Xaml.Interop.TypeName arrayType);
    }

    public interface IObjectInstantiation
    {
        long CreateObjectFromTypeId(int typeId, out long exception);
    }

    public interface IUtils
    {
        bool IsDebuggerAttached();
        long ThrowNewArgumentException(string message);
        long ThrowNewArgumentNullException(string paramName);
        long ThrowNewException(string message);
        long ThrowNewIndexOutOfRangeException(string message);
        long ThrowNewInvalidCastException(string message);
        long ThrowNewInvalidOperationException(string message);
        long ThrowNewNotImplementedException(string message);
        long ThrowNewNullReferenceException(string message);
        long ThrowNewSecurityException(string message);
        long ThrowNewUnityException(string message);
    }

    /// <summary>
    /// The service interfaces on this line and the four below have no members in this stub, whereas
    /// the engine's own services of these names declare the methods that the player calls through
    /// IBridge.
    /// </summary>
    public interface IMarshalling { }
    public interface IMethodTools { }
    public interface IMonoBehaviourSerialization { }
    public interface IUnityEngineObjectTools { }
    public interface IDebugOutput { }
    public interface IScriptingPinnedArray { }

    // Pointers cross as long, as elsewhere in the bridge; a PPtr is the engine's instance id.
    public delegate void SerializationReader_Read(long data, int size);
    public delegate int SerializationReader_ReadPPtr();
    public delegate void SerializationReader_ReadStruct(long ptr);
    public delegate void SerializationReader_ReadAnimationCurve(long ptr);
    public delegate void SerializationWriter_Write(long data, int size);
    public delegate void SerializationWriter_WritePPtr(int instanceId);
    public delegate void SerializationWriter_WriteStruct(long ptr);
    public delegate void SerializationWriter_WriteAnimationCurve(long ptr);

    public interface ISerializationReader
    {
        void Read(long data, int size);
        int ReadPPtr();
        void ReadGUIStyle(long ptr);
        void ReadRectOffset(long ptr);
        void ReadAnimationCurve(long ptr);
    }

    public interface ISerializationWriter
    {
        void Write(long data, int size);
        void WritePPtr(int instanceId);
        void WriteGUIStyle(long ptr);
        void WriteRectOffset(long ptr);
        void WriteAnimationCurve(long ptr);
    }
}
