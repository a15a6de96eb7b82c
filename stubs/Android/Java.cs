// Stand-in for the Java side of Xamarin.Android (Java.Lang, Java.Interop, Android.Runtime): only
// the members the Android head calls.
using System;
using System.Diagnostics;

namespace Java.Lang
{
    /// <summary>Base of every Android object.</summary>
    public class Object : IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing) { }
    }

    /// <summary>The VM's memory figures, read from this process.</summary>
    public class Runtime : Object
    {
        public static Runtime GetRuntime() => new Runtime();
        public long MaxMemory() => GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
        public long TotalMemory() => Process.GetCurrentProcess().WorkingSet64;
        public long FreeMemory() => Math.Max(0, TotalMemory() - GC.GetTotalMemory(false));
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer, TransferLocalRef, TransferGlobalRef }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        /// <summary>Resource ids are fixed in Resource.Designer.cs; nothing to update here.</summary>
        public static void UpdateIdValues() { }
    }

    public static class Extensions
    {
        public static T JavaCast<T>(this Java.Lang.Object instance) where T : class => instance as T;
    }
}
