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
    internal static bool nh;
    /// <summary>Native initialization is done.</summary>
    internal static bool nj;
    /// <summary>Native initialization was done by this module's start, so its teardown runs _cexit.</summary>
    internal static bool nn;
    /// <summary>The number of initialized domains.</summary>
    internal static int nk;
    /// <summary>The process exit list: its begin and end, both encoded, and its size in 4-byte slots.</summary>
    internal static unsafe void** ns;
    internal static unsafe void** nt;
    internal static uint nr;
    /// <summary>The module object, a CModNetModule in host memory.</summary>
    internal static nint rh;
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
        b.LanguageSupport support;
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
    internal static bool bts() {
        return btt();
    }
    /// <summary>
    /// Whether the module has native initialization to do: native statics to construct.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool btt() {
        return nativeInitializers.Length != 0;
    }
    /// <summary>
    /// Runs DefaultDomainCallback in the default domain, the only one this process has.
    /// </summary>
    internal static unsafe void btv() {
        Marshal.ThrowExceptionForHR(DefaultDomainCallback(null));
    }
    /// <summary>
    /// The load sequence. Each phase stores its failure text first, so a failure is reported with
    /// the text of the phase that raised it.
    /// </summary>
    internal static unsafe void buj(b.LanguageSupport* support) {
        if (!CanRunManagedInitializer()) {
            throw new System.InvalidOperationException("The module cannot start while a native DllMain notification runs.");
        }
        if (NeedsInitialization()) {
            InitializeDefaultAppDomain(support);
        }
        if (bts() && !nh) {
            SetHandleTarget((d*)support, "The C++ module failed to load during process initialization.\n");
            registerProgress = b.Progress.State.Started;
            if (_initatexit_m() == 0) {
                throw new System.InvalidOperationException("The process exit list could not be set up.");
            }
            nh = true;
            registerProgress = b.Progress.State.Completed;
        }
        if (btt() && !nj) {
            SetHandleTarget((d*)support, "The C++ module failed to load during native initialization.\n");
            startupProgress = b.Progress.State.Started;
            if (__native_startup_state == __enative_startup_state.__initializing) {
                throw new System.InvalidOperationException("The native statics are already being initialized.");
            }
            if (__native_startup_state == __enative_startup_state.__uninitialized) {
                __native_startup_state = __enative_startup_state.__initializing;
                _initterm_m(nativeInitializers);
                __native_startup_state = __enative_startup_state.__initialized;
                nn = true;
            }
            nj = true;
            startupProgress = b.Progress.State.Completed;
        }
        SetHandleTarget((d*)support, "The C++ module failed to load during appdomain initialization.\n");
        _initterm_m(appDomainInitializers);
        shutdownProgress = b.Progress.State.Started;
        _initatexit_app_domain();
        shutdownProgress = b.Progress.State.Completed;
        unloadProgress = b.Progress.State.Started;
        RegisterUnloadEvents(support);
        unloadEventsRegistered = 1;
        unloadProgress = b.Progress.State.Completed;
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
    internal static unsafe void bum() {
        if ((bts() && nh) || (btt() && nj)) {
            DefaultDomainExitCallback(null);
        }
    }
    internal static object buz() {
        System.ValueType handle = GetAppDomainHandleValue();
        return handle != null ? ((GCHandle)handle).Target : null;
    }
    internal static unsafe void buy(object lockObject) {
        appDomainHandle = GCHandle.ToIntPtr(GCHandle.Alloc(lockObject)).ToPointer();
    }
    internal static unsafe void bva() {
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
            if (ns == null) {
                return -1;
            }
            void** begin = (void**)_decode_pointer(ns);
            uint used = (uint)((nint)_decode_pointer(nt) - (nint)begin);
            if (used + (uint)sizeof(void*) > nr * 4u) {
                begin = (void**)Marshal.ReAllocHGlobal((System.IntPtr)begin, (System.IntPtr)(nr * 8u)).ToPointer();
                nr *= 2u;
                ns = (void**)_encode_pointer(begin);
            }
            void** end = (void**)((nint)begin + used);
            *end = _encode_pointer(func);
            nt = (void**)_encode_pointer(end + 1);
            return 0;
        }
        finally {
            if (locked) {
                TryExitAppDomainLock();
            }
        }
    }
    internal static unsafe void _exit_callback() {
        if (RunExitList(ref ns, ref nt, ref nr)) {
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
        fixed (char* path = typeof(b.ThisModule).Assembly.Location) {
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
        rh = module;
        application = (CModNetApp*)@new((uint)sizeof(CModNetApp));
        AppConstruct((CPiApp*)application);
        postDllMain = InitPostDllMain((PostDllMain*)@new((uint)sizeof(PostDllMain)));
    }
    /// <summary>
    /// The exit routine that RegisterAtexitCleanup queues: tears the native statics down in the
    /// reverse order of their construction.
    /// </summary>
    internal static unsafe void bzp() {
        ReleasePostDllMain(postDllMain);
        delete(postDllMain);
        postDllMain = null;
        ExitApp(application);
        DestroyApp(application);
        delete(application);
        application = null;
        DestroyModule((CModNetModule*)rh);
        delete((void*)rh);
        rh = 0;
    }
    internal static unsafe void bvx(ATL.ai* module) {
        DestroyAtlModule((ATL.aj*)module);
    }
    /// <summary>
    /// Undoes what the module object's construction set up: its critical section and its size.
    /// </summary>
    internal static unsafe void bwv(ATL.CAtlModule* module) {
        DeleteAutoCriticalSection((ATL.CComAutoDeleteCriticalSection*)((nint)module + 16));
        *(int*)((nint)module + 4) = 0;
    }
}
