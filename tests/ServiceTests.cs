/*
 * Tests each service that IBridge exposes. Objects cross as long handles, which HandleOf and
 * ObjectOf convert, and types cross as Int32 ids that TypeId gets by assembly-qualified name. The
 * services keep static state across Bridge instances and across tests, so tests read a baseline
 * first or clear that state themselves.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BridgeInterface;
using Windows.UI.Xaml.Interop;
using WinRTBridge;

// The services keep static state, as in the engine's player: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ServiceTests
{
    private readonly IBridge _bridge = new Bridge();

    /// <summary>
    /// Throws ArgumentException for a handle whose object has been freed, as the handled-object
    /// test expects.
    /// </summary>
    internal static object ObjectOf(long handle)
    {
        return GCHandledObjectTable.GCHandleToObject(handle);
    }

    internal static long HandleOf(object o)
    {
        return GCHandledObjectTable.ObjectToGCHandle(o);
    }

    private static TypeName NameOf(Type type)
    {
        return new TypeName { Name = type.AssemblyQualifiedName };
    }

    private int TypeId(Type type)
    {
        return _bridge.TypeInformation.GetTypeIdFromType(NameOf(type));
    }

    [Fact]
    public void BridgeInstancesShareServicesAndEngineVersion()
    {
        // The version is read first because earlier tests may already have raised the shared
        // value; two increments through different instances must add exactly 2.
        int version = Bridge.GetEngineVersion();
        _bridge.IncrementEngineVersion();
        Bridge.GetInstance().IncrementEngineVersion();
        Assert.Equal(version + 2, Bridge.GetEngineVersion());
        Assert.Same(_bridge.GCHandles, Bridge.GetInstance().GCHandles);
    }

    [Fact]
    public void GCHandlesKeepLookUpPinAndRelease()
    {
        IGCHandles handles = _bridge.GCHandles;
        int first = handles.Create("first");
        // The weak handle still finds "second" because the interned string literal stays
        // referenced.
        int second = handles.CreateWeakGC(HandleOf("second"));
        Assert.Equal("first", handles.GetObject(first));
        Assert.Equal("second", ObjectOf(handles.GetObjectGC(second)));

        long array = HandleOf(new int[] { 7, 8, 9 });
        int addr, len;
        // PinArray reports the element count, 3, and the first element's address as an Int32,
        // which must match GetArrayPointerToElement.
        int pin = handles.PinArray(array, out addr, out len);
        Assert.Equal(3, len);
        Assert.Equal((int)_bridge.ArrayTools.GetArrayPointerToElement(array), addr);
        handles.Release(pin);
        handles.Release(first);
        Assert.Throws<KeyNotFoundException>(() => handles.GetObject(first));
    }

    [Fact]
    public void HandledObjectsLiveByTheirReferenceCounts()
    {
        IGCHandledObjects objects = _bridge.GCHandledObjects;
        // Clears the blocks left by earlier tests, so that "12" takes slot 0 of block 0 and the
        // retained 2.5 takes slot 1, as ValidateObject below expects.
        objects.FreeAllBlocks(false);
        long number = HandleOf("12");
        long retained = GCHandledObjectTable.ObjectToGCHandleRetain(2.5);
        Assert.Equal(12, objects.ConvertObjectToInt32(number));
        Assert.Equal("2.5", objects.ConvertObjectToString(retained));
        int references = (int)objects.GetPointerToReferences(0);
        objects.ValidateObject(retained, 0, 1, 1, references);
        Assert.Throws<InvalidOperationException>(() => objects.ValidateObject(retained, 0, 1, 2, references));

        // FreeHandles drops objects whose count is zero. "12" goes and the retained 2.5 stays,
        // which leaves one allocated object and makes the old number handle throw.
        objects.FreeHandles();
        Assert.Equal(1, objects.AllocatedObjectCount);
        Assert.Throws<ArgumentException>(() => ObjectOf(number));

        // The engine keeps a handle alive through the block's reference counts.
        long kept = HandleOf("kept");
        // Writing 1 into block 0's first count is what keeps "kept" alive, so the test relies on
        // "kept" taking the slot that "12" left.
        Marshal.WriteInt32(new IntPtr(objects.GetPointerToReferences(0)), 0, 1);
        objects.FreeHandles();
        Assert.Equal("kept", ObjectOf(kept));
        Marshal.WriteInt32(new IntPtr(objects.GetPointerToReferences(0)), 0, -1);
        Assert.Throws<InvalidOperationException>(() => objects.ValidateBlocks());

        // Once 2.5 is freed, "kept" is the only object left. FreeAllBlocks(true) reports it with
        // InvalidOperationException, yet BlockCount shows the blocks were freed anyway.
        GCHandledObjectTable.FreeRetainedGCHandledObject(retained);
        Assert.Equal(1, objects.AllocatedObjectCount);
        Assert.Throws<InvalidOperationException>(() => objects.FreeAllBlocks(true));
        Assert.Equal(0, objects.BlockCount);
    }

    [Fact]
    public void ArrayToolsReadAndWriteElements()
    {
        IArrayTools tools = _bridge.ArrayTools;
        // One object array holds a string, a type id and an object handle, and each is read back
        // in the form it was stored in.
        long objects = HandleOf(new object[3]);
        tools.SetArrayStringValue(objects, 0, "text");
        tools.SetArrayTypeValue(objects, 1, TypeId(typeof(Guid)));
        tools.SetArrayValue(objects, 2, HandleOf(42));
        Assert.Equal("text", tools.GetArrayStringValue(objects, 0));
        Assert.Equal(TypeId(typeof(Guid)), tools.GetArrayTypeValue(objects, 1));
        Assert.Equal(42, ObjectOf(tools.GetArrayValue(objects, 2)));
        Assert.Equal(3, tools.GetArrayLength(objects));

        long pointers = HandleOf(new IntPtr[2]);
        tools.SetArrayIntPtrValue(pointers, 1, 0x1234);
        Assert.Equal(0x1234, tools.GetArrayIntPtrValue(pointers, 1));
        Assert.Throws<IndexOutOfRangeException>(() => tools.GetArrayIntPtrValue(pointers, 2));
    }

    [Fact]
    public void RaisedExceptionsReachHandlerAndLogger()
    {
        var handled = new List<long>();
        var logged = new List<string>();
        // Initialize must come first. Each RaiseException then passes a handle to the handler and
        // a text to the logger, in the order of the raises.
        _bridge.ExceptionHandling.Initialize(handled.Add, logged.Add);
        _bridge.ExceptionHandling.RaiseException(TypeId(typeof(InvalidOperationException)), "first");
        _bridge.ExceptionHandling.RaiseException(TypeId(typeof(ArgumentException)), "second");

        // The description gives the full type name and the message separately, while the logged
        // text starts with them joined as "Type: message".
        ExceptionDescription description = _bridge.ExceptionHandling.GetExceptionDescription(handled[1]);
        Assert.Equal("System.ArgumentException", description.ExceptionType);
        Assert.Equal("second", description.Message);
        Assert.StartsWith("System.InvalidOperationException: first", logged[0]);
    }

    [Fact]
    public void TypeIdsRoundTripAndDescribeLayout()
    {
        ITypeInformation types = _bridge.TypeInformation;
        int guid = TypeId(typeof(Guid));
        Assert.Equal(guid, types.GetTypeIdFromObject(Guid.Empty));
        Assert.Equal(typeof(Guid).AssemblyQualifiedName, types.GetTypeFromTypeId(guid).Name);
        Assert.Equal(guid, types.GetTypeIdFromSystemTypeObjectHandle(types.GetTypeObjectHandleFromTypeId(guid)));
        // Guid is 16 bytes. The KeyValuePair array is not blittable because of its string, and -1
        // is outside the id range.
        Assert.Equal(16, types.GetBlittableStructSizeOf(guid));
        Assert.False(types.IsArrayOfBlittableElements(NameOf(typeof(KeyValuePair<int, string>[]))));
        Assert.True(types.IsArrayOfEnumElements(NameOf(typeof(DayOfWeek[]))));
        Assert.Throws<ArgumentOutOfRangeException>(() => types.GetTypeFromTypeId(-1));
    }

    [Fact]
    public void ObjectsAreCreatedFromTypeIdsOrReportTheirException()
    {
        long exception;
        long list = _bridge.ObjectInstantiation.CreateObjectFromTypeId(TypeId(typeof(List<int>)), out exception);
        Assert.IsType<List<int>>(ObjectOf(list));
        Assert.Equal(0, exception);

        // The string type has no parameterless constructor, so the call returns 0 and exception
        // holds a handle to a MissingMethodException instead.
        Assert.Equal(0, _bridge.ObjectInstantiation.CreateObjectFromTypeId(TypeId(typeof(string)), out exception));
        Assert.IsType<MissingMethodException>(ObjectOf(exception));
        _bridge.ObjectInstantiation.CreateObjectFromTypeId(int.MaxValue, out exception);
        Assert.IsType<ArgumentOutOfRangeException>(ObjectOf(exception));
    }

    [Fact]
    public void UtilsCreateTheExceptionsTheEngineThrows()
    {
        Assert.Equal(System.Diagnostics.Debugger.IsAttached, _bridge.Utils.IsDebuggerAttached());
        // The Throw methods return a handle to a new exception object rather than throwing it.
        var unity = (Exception)ObjectOf(_bridge.Utils.ThrowNewUnityException("first"));
        var security = (Exception)ObjectOf(_bridge.Utils.ThrowNewSecurityException("second"));
        var argumentNull = (ArgumentNullException)ObjectOf(_bridge.Utils.ThrowNewArgumentNullException("value"));
        Assert.IsType<UnityEngine.UnityException>(unity);
        Assert.Equal("first", unity.Message);
        Assert.Equal("System.Security.SecurityException: second", security.GetType().FullName + ": " + security.Message);
        Assert.Equal("value", argumentNull.ParamName);
    }
}
