/*
 * Stand-in for the Windows Runtime metadata types that .NET 10 lacks: only the attributes,
 * enum members and types that src/ names, carrying no behaviour.
 */
using System;

namespace Windows.Foundation.Metadata
{
    public enum MarshalingType { Agile }
    public enum ThreadingModel { Both }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class MarshalingBehaviorAttribute : Attribute { public MarshalingBehaviorAttribute(MarshalingType behavior) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ThreadingAttribute : Attribute { public ThreadingAttribute(ThreadingModel model) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class VersionAttribute : Attribute { public VersionAttribute(uint version) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ActivatableAttribute : Attribute { public ActivatableAttribute(uint version) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class StaticAttribute : Attribute { public StaticAttribute(Type type, uint version) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ExclusiveToAttribute : Attribute { public ExclusiveToAttribute(Type type) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class GuidAttribute : Attribute
    {
        public GuidAttribute(uint a, ushort b, ushort c, byte d, byte e, byte f, byte g, byte h, byte i, byte j, byte k) { }
    }
}

namespace Windows.Foundation
{
    public interface IStringable
    {
        string ToString();
    }
}

namespace Windows.UI.Xaml.Interop
{
    /// <summary>
    /// This stub holds only Name, whereas the Windows Runtime TypeName struct also has a Kind field
    /// that tells primitive, metadata and custom types apart.
    /// </summary>
    public struct TypeName
    {
        public string Name;
    }
}
