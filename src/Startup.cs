// The C++ runtime's part of the module: its start, the load phases, the exit lists and the
// teardown of the native statics.
using System.Runtime.InteropServices;

namespace System.Runtime.CompilerServices {
    /// <summary>Marks the module initializer, which .NET Framework's library does not define.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

internal partial class Module1 {
    /// <summary>The native DllMain notification in progress; uint.MaxValue while none runs.</summary>
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    /// <summary>Per-process initialization is done.</summary>
    internal static bool initializedPerProcess;
    /// <summary>Native initialization is done.</summary>
    internal static bool initializedNative;
    /// <summary>Native initialization was done by this module's start, so its teardown runs _cexit.</summary>
    internal static bool initializedNativeFromStart;
    /// <summary>The number of initialized domains.</summary>
    internal static int domainCount;
    /// <summary>The process exit list: its begin and end, both encoded, and its size in 4-byte slots.</summary>
    internal static unsafe void** __onexitbegin_m;
    internal static unsafe void** __onexitend_m;
    internal static uint __exit_list_size;
    /// <summary>The module object, a CModNetModule in host memory.</summary>
    internal static nint atlModule;
    /// <summary>The application object and the DllMain notifier record, in host memory.</summary>
    internal static unsafe CModNetApp* application;
    internal static unsafe PostDllMain* postDllMain;

    /// <summary>The initializer tables, as method tokens: the native statics, then the resets of the
    /// domain's own state that every load of a domain runs.</summary>
    private static readonly int[] nativeInitializers = {
        MethodToken(nameof(ConstructNativeStatics)), MethodToken(nameof(RegisterRawDllMainExit)), MethodToken(nameof(RegisterAtexitCleanup)),
    };
    private static readonly int[] appDomainInitializers = {
        MethodToken(nameof(ClearUnloadEventsRegistered)), MethodToken(nameof(ClearExitStarted)), MethodToken(nameof(ClearExitCallbackDone)),
        MethodToken(nameof(ClearUnloadProgress)), MethodToken(nameof(ClearShutdownProgress)),
    };
    private static int MethodToken(string name) {
        return typeof(Module1).GetMethod(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).MetadataToken;
    }

    /// <summary>
    /// The module's start, as the static constructor of a C++/CLI module runs it.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static unsafe void ModuleStart() {
        CrtImplementationDetails.LanguageSupport support;
        ConstructLanguageSupport(&support);
        try {
            Initialize(&support);
        }
        finally {
            DestructLanguageSupport(&support);
        }
    }
    /// <summary>
    /// Whether the module has per-process initialization to do: the process exit list, which the
    /// native initializers queue their exit routines on, so it has whenever the native phase has.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasPerProcess() {
        return HasNative();
    }
    /// <summary>
    /// Whether the module has native initialization to do: native statics to construct.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasNative() {
        return nativeInitializers.Length != 0;
    }
    /// <summary>
    /// Runs DefaultDomainCallback in the default domain, the only one this process has.
    /// </summary>
    internal static unsafe void DoCallBackInDefaultDomain() {
        Marshal.ThrowExceptionForHR(DefaultDomainCallback(null));
    }
    /// <summary>
    /// The load sequence. Each phase stores its failure text first, so a failure is reported with
    /// the text of the phase that raised it.
    /// </summary>
    internal static unsafe void RunLoadPhases(CrtImplementationDetails.LanguageSupport* support) {
        if (!CanRunManagedInitializer()) {
            throw new System.InvalidOperationException("The module cannot start while a native DllMain notification runs.");
        }
        if (NeedsInitialization()) {
            InitializeDefaultAppDomain(support);
        }
        if (HasPerProcess() && !initializedPerProcess) {
            SetHandleTarget((gcroot*)support, "The C++ module failed to load during process initialization.\n");
            registerProgress = CrtImplementationDetails.Progress.State.Started;
            if (_initatexit_m() == 0) {
                throw new System.InvalidOperationException("The process exit list could not be set up.");
            }
            initializedPerProcess = true;
            registerProgress = CrtImplementationDetails.Progress.State.Completed;
        }
        if (HasNative() && !initializedNative) {
            SetHandleTarget((gcroot*)support, "The C++ module failed to load during native initialization.\n");
            startupProgress = CrtImplementationDetails.Progress.State.Started;
            if (__native_startup_state == __enative_startup_state.__initializing) {
                throw new System.InvalidOperationException("The native statics are already being initialized.");
            }
            if (__native_startup_state == __enative_startup_state.__uninitialized) {
                __native_startup_state = __enative_startup_state.__initializing;
                _initterm_m(nativeInitializers);
                __native_startup_state = __enative_startup_state.__initialized;
                initializedNativeFromStart = true;
            }
            initializedNative = true;
            startupProgress = CrtImplementationDetails.Progress.State.Completed;
        }
        SetHandleTarget((gcroot*)support, "The C++ module failed to load during appdomain initialization.\n");
        _initterm_m(appDomainInitializers);
        shutdownProgress = CrtImplementationDetails.Progress.State.Started;
        _initatexit_app_domain();
        shutdownProgress = CrtImplementationDetails.Progress.State.Completed;
        unloadProgress = CrtImplementationDetails.Progress.State.Started;
        RegisterUnloadEvents(support);
        unloadEventsRegistered = 1;
        unloadProgress = CrtImplementationDetails.Progress.State.Completed;
    }
    /// <summary>
    /// Runs a table of initializers, resolving each method token as the runtime does.
    /// </summary>
    internal static unsafe void _initterm_m(int[] methodTokens) {
        foreach (int token in methodTokens) {
            ((delegate*<void>)ResolveMethodPointer((delegate*<void*>)token))();
        }
    }
    /// <summary>
    /// The process-wide teardown, run when the last domain goes: only when anything was set up.
    /// </summary>
    internal static unsafe void UninitializeDefaultDomain() {
        if ((HasPerProcess() && initializedPerProcess) || (HasNative() && initializedNative)) {
            DefaultDomainExitCallback(null);
        }
    }
    internal static object GetAppDomainLock() {
        System.ValueType handle = GetAppDomainHandleValue();
        return handle != null ? ((GCHandle)handle).Target : null;
    }
    internal static unsafe void SetAppDomainLock(object lockObject) {
        appDomainHandle = GCHandle.ToIntPtr(GCHandle.Alloc(lockObject)).ToPointer();
    }
    internal static unsafe void FreeAppDomainLock() {
        if (appDomainHandle != null) {
            GCHandle.FromIntPtr(new System.IntPtr(appDomainHandle)).Free();
            appDomainHandle = null;
        }
    }
    /// <summary>
    /// Queues a routine on the process exit list under the domain lock. The list's size counts
    /// the 4-byte slots that _initatexit_m allocated; an entry is an encoded pointer of native
    /// width, and a full list doubles. Returns -1 when the list was never set up.
    /// </summary>
    internal static unsafe int _atexit_m(delegate*<void> func) {
        bool locked = false;
        try {
            locked = TryEnterAppDomainLock();
            if (__onexitbegin_m == null) {
                return -1;
            }
            void** begin = (void**)_decode_pointer(__onexitbegin_m);
            uint used = (uint)((nint)_decode_pointer(__onexitend_m) - (nint)begin);
            if (used + (uint)sizeof(void*) > __exit_list_size * 4u) {
                begin = (void**)Marshal.ReAllocHGlobal((System.IntPtr)begin, (System.IntPtr)(__exit_list_size * 8u)).ToPointer();
                __exit_list_size *= 2u;
                __onexitbegin_m = (void**)_encode_pointer(begin);
            }
            void** end = (void**)((nint)begin + used);
            *end = _encode_pointer(func);
            __onexitend_m = (void**)_encode_pointer(end + 1);
            return 0;
        }
        finally {
            if (locked) {
                TryExitAppDomainLock();
            }
        }
    }
    internal static unsafe void _exit_callback() {
        if (RunExitList(ref __onexitbegin_m, ref __onexitend_m, ref __exit_list_size)) {
            exitCallbackDone = true;
        }
    }
    internal static unsafe void _app_exit_callback() {
        RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain, ref __exit_list_size_app_domain);
    }
    /// <summary>
    /// Runs an exit list last in first out, each routine once, then frees it, empties its fields
    /// and releases the list's reference on the domain lock. Returns false when there is no list.
    /// </summary>
    private static unsafe bool RunExitList(ref void** encodedBegin, ref void** encodedEnd, ref uint size) {
        if (size == 0) {
            return false;
        }
        void** begin = (void**)_decode_pointer(encodedBegin);
        try {
            void** end = (void**)_decode_pointer(encodedEnd);
            void* encodedNull = _encoded_null();
            while (--end >= begin) {
                if (*end != null && *end != encodedNull) {
                    delegate*<void> routine = (delegate*<void>)_decode_pointer(*end);
                    *end = encodedNull;
                    routine();
                }
            }
        }
        finally {
            Marshal.FreeHGlobal((System.IntPtr)begin);
            encodedBegin = null;
            encodedEnd = null;
            size = 0u;
            ReleaseAtexitReference();
        }
        return true;
    }
    /// <summary>
    /// The native statics' initializer: tells the host which file the module is, then constructs
    /// the module object (lock count 0 at 8, its critical section at 16 and the flag at 40), the
    /// application object and the DllMain notifier, which sends the attach.
    /// </summary>
    internal static unsafe void ConstructNativeStatics() {
        fixed (char* path = typeof(CrtImplementationDetails.ThisModule).Assembly.Location) {
            LoadLibraryW(path);
        }
        nint module = (nint)@new(44u);
        *(int*)module = 0;
        *(int*)(module + 4) = 44;
        *(int*)(module + 8) = 0;
        *(int*)(module + 12) = 0;
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*)(module + 16));
        if (hr < 0) {
            _com_issue_error(hr);
        }
        *(byte*)(module + 40) = 1;
        atlModule = module;
        application = (CModNetApp*)@new((uint)sizeof(CModNetApp));
        AppConstruct((CPiApp*)application);
        postDllMain = InitPostDllMain((PostDllMain*)@new((uint)sizeof(PostDllMain)));
    }
    /// <summary>
    /// The exit routine that RegisterAtexitCleanup queues: tears the native statics down in the
    /// reverse order of their construction.
    /// </summary>
    internal static unsafe void DestroyNativeStatics() {
        ReleasePostDllMain(postDllMain);
        delete(postDllMain);
        postDllMain = null;
        ExitApp(application);
        DestroyApp(application);
        delete(application);
        application = null;
        DestroyModule((CModNetModule*)atlModule);
        delete((void*)atlModule);
        atlModule = 0;
    }
    internal static unsafe void DestroyAtlDllModule(ATL.CAtlDllModuleT* module) {
        DestroyAtlModule((ATL.CAtlModuleT*)module);
    }
    /// <summary>
    /// Undoes what the module object's construction set up: its critical section and its size.
    /// </summary>
    internal static unsafe void TermAtlModule(ATL.CAtlModule* module) {
        DeleteAutoCriticalSection((ATL.CComAutoDeleteCriticalSection*)((nint)module + 16));
        *(int*)((nint)module + 4) = 0;
    }
}
