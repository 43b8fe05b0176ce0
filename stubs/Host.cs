// Stand-in for the C++ runtime's managed helpers and the maker's framework's error raisers, which
// take managed objects or raise managed exceptions and so cannot live in the native stand-in.
internal partial class Module1 {
    public static partial void ThrowModuleLoadException(string message, System.Exception innerException) {
        throw new CrtImplementationDetails.ModuleLoadException(message, innerException);
    }
    public static partial void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException) {
        throw new CrtImplementationDetails.ModuleLoadException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }
    /// <summary>Runs the handler once when the domain unloads or the process exits, whichever comes first.</summary>
    public static partial void RegisterModuleUninitializer(System.EventHandler handler) {
        System.AppDomain.CurrentDomain.DomainUnload += handler;
        System.AppDomain.CurrentDomain.ProcessExit += handler;
    }
    public static partial void _com_issue_error(int hr) {
        throw new System.Runtime.InteropServices.COMException(null, hr);
    }
    public static partial void AfxThrowOleException(int hr) {
        throw new System.Runtime.InteropServices.COMException(null, hr);
    }
    public static partial void AfxThrowMemoryException() {
        throw new System.OutOfMemoryException();
    }
    public static partial void AfxThrowInvalidArgException() {
        throw new System.ArgumentException();
    }
}

namespace CrtImplementationDetails {
    /// <summary>Raised when a load phase of the module fails; the message names the phase.</summary>
    internal sealed class ModuleLoadException : System.Exception {
        internal ModuleLoadException(string message, System.Exception innerException, System.Exception nestedException = null)
            : base(message, innerException) {
            NestedException = nestedException;
        }
        /// <summary>The failure raised while undoing the failed load, if any.</summary>
        internal System.Exception NestedException { get; }
    }
}
