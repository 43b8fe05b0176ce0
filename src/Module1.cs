internal partial class Module1 {
    /// <summary>
    /// DomainUnload sets this to 1 with Interlocked.Exchange, so only the first unload callback
    /// that finds 0 runs the exit work. ClearExitStarted puts it back to 0. FixedAddressValueType
    /// keeps this value-type static at one fixed address for its whole lifetime, and the same holds
    /// for every field below.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int exitStarted;
    /// <summary>
    /// Progress marker that ClearStartupProgress resets to Uninitialized. The registration, unload
    /// and shutdown markers below are each reset the same way by their own Clear method, and no
    /// Clear method touches more than one field.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State startupProgress;
    /// <summary>
    /// ClearExitCallbackDone sets this back to false.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool exitCallbackDone;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State unloadProgress;
    /// <summary>
    /// Gate for DomainUnload: while this is 0 the unload handler returns at once and leaves
    /// exitStarted untouched. ClearUnloadEventsRegistered writes 0 here.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int unloadEventsRegistered;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State registerProgress;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State shutdownProgress;
    /// <summary>
    /// Capacity of the app-domain exit list, counted in slots. _initatexit_app_domain sets it to
    /// 32, which matches its 128-byte block at 4 bytes per slot.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    /// <summary>
    /// Start of the app-domain exit list. It is stored in the form returned by _encode_pointer, so
    /// it is not a usable address until it has been passed through _decode_pointer.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void** __onexitbegin_app_domain;
    /// <summary>
    /// End marker of the same list. _initatexit_app_domain makes it equal to the start, which means
    /// the list holds no entries yet.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void** __onexitend_app_domain;
    /// <summary>
    /// Raw GCHandle value. GetAppDomainHandleValue rebuilds a GCHandle from it only when it is
    /// non-null. EnsureAppDomainHandle clears it to null whenever it creates a new lock object.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void* appDomainHandle;
    /// <summary>
    /// Counts users of the app-domain lock. EnsureAppDomainHandle adds one on every call, and
    /// ReleaseAtexitReference subtracts one and frees the lock when the count reaches exactly 0.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int atexitRefCount;
    /// <summary>
    /// Every DllImport here binds to winhost with SetLastError = true, so the runtime saves the
    /// thread's last Win32 error after each call. SuppressUnmanagedCodeSecurity drops the per-call
    /// stack walk for unmanaged-code permission. InitPostDllMain sends reason 1 and
    /// ReleasePostDllMain sends reason 0 for the same instance handle.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InternalDllMain(HINSTANCE__* instance, uint reason, void* reserved);
    /// <summary>
    /// A nonzero result makes InitPostDllMain record the module as a DLL. Both the attach call and
    /// the detach call to InternalDllMain depend on that stored result.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int AfxIsModuleDll();
    /// <summary>
    /// Supplies the instance handle that InitPostDllMain saves at byte offset 4 of its block.
    /// ReleasePostDllMain reads that saved value instead of calling this again.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* AfxGetInstanceHandleHelper();
    /// <summary>
    /// The raw DllMain helpers below call this with a null instance, passing reason 1 at start and
    /// reason 0 at exit.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RawDllMain(HINSTANCE__* instance, uint reason, void* reserved);
    /// <summary>
    /// Unlike most declarations in this class, this one has no DllImport attribute. It carries only
    /// MethodImplOptions.Unmanaged with PreserveSig, so no library name or calling convention is
    /// given on the managed side. __security_init_cookie, AfxGetStaticModuleState,
    /// _com_issue_errorex and SetExceptionMode are declared the same way.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();
    /// <summary>
    /// C runtime imports use Cdecl, where the caller removes the arguments from the stack. The
    /// Win32 imports use StdCall, where the callee does.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int errorCode);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint milliseconds);
    /// <summary>
    /// Initialize's catch blocks call this with the message held in the LanguageSupport handle. The
    /// second argument is the caught exception, or null when the thrown object was not a
    /// System.Exception.
    /// </summary>
    public static partial void ThrowModuleLoadException(string message, System.Exception innerException);
    /// <summary>
    /// Overload that takes only a message. Initialize uses the two-argument form, which also
    /// carries the exception that caused the failure.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string message);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ModuleLoadFailed();
    /// <summary>
    /// Cleanup calls this when the cleanup itself throws. It passes the exception that started the
    /// failed load together with the new one; the new one is null for a thrown object that is not a
    /// System.Exception.
    /// </summary>
    public static partial void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException);
    /// <summary>
    /// RegisterUnloadEvents passes a handler wrapping DomainUnload here.
    /// </summary>
    public static partial void RegisterModuleUninitializer(System.EventHandler handler);
    /// <summary>
    /// DefaultDomainExitCallback calls this only when native startup was performed from the start.
    /// Right after it, the native startup state goes back to __uninitialized.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void terminate();
    /// <summary>
    /// _initatexit_m and _initatexit_app_domain pass their newly allocated exit lists through this
    /// before storing them. The stored begin pointers are therefore encoded values, not plain
    /// addresses.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* pointer);
    /// <summary>
    /// Reverses _encode_pointer. Use it on the begin fields before treating them as addresses.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* pointer);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);
    /// <summary>
    /// From here on, ThisCall declarations take the C++ object pointer as their first argument. The
    /// thiscall convention passes that argument as the implicit this.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinAppRun(CWinApp* app);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* WinAppGetInstanceHandle(CWinApp* app);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void WinAppWinHelp(CWinApp* app, uint data, uint command);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void WinAppHtmlHelp(CWinApp* app, uint data, uint command);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void WinAppWinHelpInternal(CWinApp* app, uint data, uint command);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinAppOnDdeCommand(CWinApp* app, char* command);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void WinAppDoWaitCursor(CWinApp* app, int code);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinAppDoMessageBox(CWinApp* app, char* prompt, uint type, uint helpId);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinAppSaveAllModified(CWinApp* app);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinAppInitApplication(CWinApp* app);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void WinAppAddToRecentFileList(CWinApp* app, char* pathName);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CDocument* WinAppOpenDocumentFile(CWinApp* app, char* fileName);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinAppLoadSysPolicies(CWinApp* app);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinAppRestartInstance(CWinApp* app);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void WinAppCleanup(CWinApp* app);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ThreadDelete(CWinThread* thread);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CWnd* ThreadGetMainWnd(CWinThread* thread);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ThreadProcessMessageFilter(CWinThread* thread, int code, tagMSG* message);
    /// <summary>
    /// Like AppExitInstance, AppInitInstance, AppConstruct and AppDestruct, this takes a CPiApp
    /// pointer. DestroyApp and ExitApp reach these methods by casting their CModNetApp argument.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int AppProcessWndProcException(CPiApp* app, CException* exception, tagMSG* message);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ThreadPreTranslateMessage(CWinThread* thread, tagMSG* message);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinAppOnIdle(CWinApp* app, int count);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ThreadPumpMessage(CWinThread* thread);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ThreadIsIdleMessage(CWinThread* thread, tagMSG* message);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int AppExitInstance(CPiApp* app);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe IConnectionPoint* CmdTargetGetConnectionHook(CCmdTarget* target, _GUID* iid);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CmdTargetGetExtraConnectionPoints(CCmdTarget* target, CPtrArray* connectionPoints);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe IUnknown* CmdTargetGetInterfaceHook(CCmdTarget* target, void* iid);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CmdTargetOnCreateAggregates(CCmdTarget* target);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_EVENTSINKMAP* CmdTargetGetEventSinkMap(CCmdTarget* target);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_INTERFACEMAP* CmdTargetGetInterfaceMap(CCmdTarget* target);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_CONNECTIONMAP* CmdTargetGetConnectionMap(CCmdTarget* target);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_DISPMAP* CmdTargetGetDispatchMap(CCmdTarget* target);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_OLECMDMAP* CmdTargetGetCommandMap(CCmdTarget* target);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CmdTargetGetTypeLib(CCmdTarget* target, uint lcid, ITypeLib** typeLib);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CTypeLibCache* CmdTargetGetTypeLibCache(CCmdTarget* target);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint CmdTargetGetTypeInfoCount(CCmdTarget* target);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CmdTargetGetDispatchIid(CCmdTarget* target, _GUID* iid);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CmdTargetIsInvokeAllowed(CCmdTarget* target, int dispatchId);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CmdTargetOnFinalRelease(CCmdTarget* target);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CmdTargetOnCmdMsg(CCmdTarget* target, uint id, int code, void* extra, AFX_CMDHANDLERINFO* handlerInfo);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CRuntimeClass* AppGetRuntimeClass(CPiApp* app);
    /// <summary>
    /// Returns the value after the atomic increment. The AddRef helpers and IncrementModuleRefCount
    /// return that value directly as the new count.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedIncrement(int* addend);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int UnRegisterTypeLib(_GUID* libId, ushort majorVersion, ushort minorVersion, uint lcid, tagSYSKIND sysKind);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int CoCreateInstance(_GUID* classId, IUnknown* outer, uint context, _GUID* iid, void** result);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int StringFromGUID2(_GUID* guid, char* buffer, int length);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int wcscat_s(char* destination, uint size, char* source);
    /// <summary>
    /// CopyStringChecked turns the result code of this call into exceptions; the size argument
    /// counts characters.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int wcscpy_s(char* destination, uint size, char* source);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LoadTypeLib(char* fileName, ITypeLib** typeLib);
    /// <summary>
    /// ConstructComBstr and AssignBstrFromString treat a null return for non-null input as running
    /// out of memory.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* SysAllocString(char* source);
    /// <summary>
    /// FreeComBstr, FreeDispIdString and ReleaseBstrData release their BSTRs through this.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void SysFreeString(char* bstr);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint SysStringLen(char* bstr);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegisterTypeLib(ITypeLib* typeLib, char* fullPath, char* helpDir);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int SetThreadLocale(uint locale);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern uint GetThreadLocale();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int AfxDllCanUnloadNow();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int AfxDeactivateActCtx(uint flags, uint cookie);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_MODULE_STATE* AfxGetStaticModuleState();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_MAINTAIN_STATE2* MaintainState2Construct(AFX_MAINTAIN_STATE2* state, AFX_MODULE_STATE* moduleState);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WinAppExitInstance(CWinApp* app);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int AppInitInstance(CPiApp* app);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void PiCOMErrorHandler(int hr, IErrorInfo* errorInfo);
    /// <summary>
    /// Returns the value after the atomic decrement. DecrementModuleLockCount and ReleaseBstrData
    /// test that value, so 0 means the last reference has just gone.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int InterlockedDecrement(int* addend);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_MSGMAP* GetThisMessageMap();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void AppDestruct(CPiApp* app);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CPiApp* AppConstruct(CPiApp* app);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* memory);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* criticalSection);
    /// <summary>
    /// InitCriticalSectionSafe wraps this call and turns one specific structured exception into
    /// E_OUTOFMEMORY.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* criticalSection);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint GetModuleFileNameW(HINSTANCE__* module, char* fileName, uint size);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* GetModuleHandleW(char* moduleName);
    /// <summary>
    /// FreeAutoVectorPtr, ReleaseBstrData and FreeSbyteString release memory through FreeMemory,
    /// the counterpart of this allocator.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* AllocateMemory(uint size);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FreeMemory(void* memory);
    /// <summary>
    /// AddStringPair grows both of its arrays with this. Like the CRT _recalloc, it zero-fills the
    /// added bytes and leaves the old block in place when it fails.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _recalloc(void* memory, uint count, uint size);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* LoadLibraryExW(char* fileName, void* file, uint flags);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe HRSRC__* FindResourceW(HINSTANCE__* module, char* name, char* type);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* LoadResource(HINSTANCE__* module, HRSRC__* resource);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint SizeofResource(HINSTANCE__* module, HRSRC__* resource);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int MultiByteToWideChar(uint codePage, uint flags, sbyte* multiByte, int multiByteLength, char* wideChar, int wideCharLength);
    /// <summary>
    /// GetLastHResult reads this value and converts it to an HRESULT.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern uint GetLastError();
    /// <summary>
    /// InitParseBuffer allocates its character buffer here, and FreeParseBuffer releases it with
    /// CoTaskMemFree.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* CoTaskMemAlloc(uint size);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* wcsstr(char* text, char* search);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* criticalSection);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void RaiseException(uint code, uint flags, uint argumentCount, uint* arguments);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* criticalSection);
    /// <summary>
    /// ReallocArray calls this only after checking that the byte count fits in 32 bits.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* CoTaskMemRealloc(void* memory, uint size);
    /// <summary>
    /// CopyMemoryChecked maps its result codes to exceptions, and ocscpy_s only checks whether the
    /// result is 0.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memcpy_s(void* destination, uint destinationSize, void* source, uint count);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegDeleteValueW(HKEY__* key, char* valueName);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegCreateKeyExW(HKEY__* key, char* subKey, uint reserved, char* className, uint options, uint desiredAccess, _SECURITY_ATTRIBUTES* securityAttributes, HKEY__** result, uint* disposition);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int VarUI4FromStr(char* text, uint lcid, uint flags, uint* result);
    /// <summary>
    /// free and malloc manage the heap side of the temporary buffers, the string-map arrays, and
    /// the attachment pointer arrays.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void free(void* memory);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* malloc(uint size);
    /// <summary>
    /// ThrowIfFailed passes every code other than E_OUTOFMEMORY here.
    /// </summary>
    public static partial void AfxThrowOleException(int hr);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* storage, int rethrow);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* exceptionPointers);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* buffer);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ExceptionDelete(CException* exception);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegSetValueExW(HKEY__* key, char* valueName, uint reserved, uint type, byte* data, uint dataSize);
    /// <summary>
    /// The checked copy and move helpers send result code 12 to this method.
    /// </summary>
    public static partial void AfxThrowMemoryException();
    /// <summary>
    /// The checked copy and move helpers send codes 22 and 34 here, and also any code they do not
    /// list.
    /// </summary>
    public static partial void AfxThrowInvalidArgException();
    /// <summary>
    /// CopyStringCountChecked calls this and returns its result when no exception path is taken.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int wcsncpy_s(char* destination, uint size, char* source, uint count);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int lstrcmpiW(char* first, char* second);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegOpenKeyExW(HKEY__* key, char* subKey, uint options, uint desiredAccess, HKEY__** result);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegEnumKeyExW(HKEY__* key, uint index, char* name, uint* nameLength, uint* reserved, char* className, uint* classNameLength, _FILETIME* lastWriteTime);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegQueryInfoKeyW(HKEY__* key, char* className, uint* classNameLength, uint* reserved, uint* subKeyCount, uint* maxSubKeyLength, uint* maxClassLength, uint* valueCount, uint* maxValueNameLength, uint* maxValueLength, uint* securityDescriptorLength, _FILETIME* lastWriteTime);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegCloseKey(HKEY__* key);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int RegDeleteKeyW(HKEY__* key, char* subKey);
    /// <summary>
    /// ocscpy_s, SetRegistryStringValue and SetRegistryMultiStringValue use this length, counted in
    /// characters, to compute byte sizes that include the terminator.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int lstrlenW(char* text);
    /// <summary>
    /// FindExtension, GetFileNameOffset and FindChar step through strings with this instead of
    /// moving the pointer by one code unit. Each step is then one character as the system defines
    /// it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* CharNextW(char* current);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void CoTaskMemFree(void* memory);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FreeLibrary(HINSTANCE__* module);
    /// <summary>
    /// This overload and the ones at the other NativeValueConstruct declarations name their own
    /// export with EntryPoint. Without it, every overload would bind to the single export called
    /// NativeValueConstruct.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", EntryPoint = "NativeValueConstruct", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeValue* NativeValueConstruct(NativeValue* value);
    [System.Runtime.InteropServices.DllImport("winhost", EntryPoint = "NativeValueConstructCopy", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeValue* NativeValueConstruct(NativeValue* value, NativeValue* source);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void NativeValueDestruct(NativeValue* value);
    /// <summary>
    /// AssignBstrFromString requests a 12-byte block here for the shared string data.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint size);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* LocalFree(void* memory);
    /// <summary>
    /// Used to raise failing HRESULTs: from the smart-pointer constructors, from the null checks in
    /// the MAPI accessors, and from AssignBstrFromString.
    /// </summary>
    public static partial void _com_issue_error(int hr);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void VariantInit(tagVARIANT* variant);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _com_issue_errorex(int hr, IUnknown* source, _GUID* iid);
    /// <summary>
    /// ClearVariantWrapper releases the variant's contents through this.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int VariantClear(tagVARIANT* variant);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int _purecall();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ITypeLib* TypeInfoHolderGetTypeLib(CPiTypeInfoHolder* holder, _GUID libId);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CPiTypeInfoHolder* GetTypeInfoHolder();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int LoadRegTypeLib(_GUID* libId, ushort majorVersion, ushort minorVersion, uint lcid, ITypeLib** typeLib);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CPiComCreator* GetComCreator();
    /// <summary>
    /// The result is marshaled as a one-byte bool (U1), so it matches a C++ bool rather than a
    /// 4-byte BOOL.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool ComCreatorInvoke(CPiComCreator* creator, int* result, _GUID* classId, _GUID* iid, IDispatch* dispatch, int dispatchId, _GUID* riid, uint lcid, ushort flags, tagDISPPARAMS* parameters, tagVARIANT* returnValue, tagEXCEPINFO* exceptionInfo, uint* argumentError);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ExceptionShowMessage(CPiException* exception, CWnd* owner);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ExceptionSetErrorCode(CPiException* exception, int errorCode);
    /// <summary>
    /// The two ExceptionSetMessage overloads bind to different exports through EntryPoint: this one
    /// and the one taking an error code and a source.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", EntryPoint = "ExceptionSetMessage", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ExceptionSetMessage(CPiException* exception, char* message);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeValue* ExceptionGetMessage(CPiException* exception, NativeValue* result);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ExceptionCopyConstruct(CPiException* exception, CPiException* source);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CPiException* ExceptionConstruct(CPiException* exception);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void PiOleCheck(int hr, int throwOnError);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ExceptionGetErrorInfo(CPiException* exception, IUnknown** errorInfo);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void PiResetException();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CRuntimeClass* ExceptionGetThisClass();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ObjectIsKindOf(CObject* instance, CRuntimeClass* runtimeClass);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int PiStoreException(CPiException* exception);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);
    [System.Runtime.InteropServices.DllImport("winhost", EntryPoint = "ExceptionSetMessageWithCode", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ExceptionSetMessage(CPiException* exception, char* message, int errorCode, char* source);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* StringGetString(ATL.CStringW* text);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe AFX_MODULE_STATE* AfxGetAppModuleState();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CPiCultureInfo* GetCultureInfo();
    /// <summary>
    /// The bool parameter is also marshaled as a single byte.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void SetExceptionMode([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enabled);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe CPiException* ExceptionConstructWithInner(CPiException* exception, char* message, CPiException* innerException, int errorCode, CPiException.CPiExceptionType exceptionType);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ExceptionWrite(CPiException* exception, CPiWriter* writer);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeValue* ExceptionFormatMessage(CPiException* exception, NativeValue* result, int includeInner);
    /// <summary>
    /// Returns a one-byte bool, the same as ComCreatorInvoke.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern unsafe bool ExceptionHasErrorInfo(CPiException* exception);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe _GUID* ExceptionGetInterfaceId(CPiException* exception);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeValue* NativeValueAssign(NativeValue* value, char* text);
    [System.Runtime.InteropServices.DllImport("winhost", EntryPoint = "NativeValueConstructFromText", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeValue* NativeValueConstruct(NativeValue* value, char* text);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringW* StringConstruct(ATL.CStringW* text, ATL.IAtlStringMgr* stringManager);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.IAtlStringMgr* AfxGetStringManager();
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StringDestruct(ATL.CStringW* text);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReleaseException(CPiException* exception);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ExceptionRead(CPiException* exception, CPiReader* reader);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe char* NativeValueGetString(NativeValue* value);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* calloc(uint count, uint size);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int memmove_s(void* destination, uint destinationSize, void* source, uint count);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* AnsiBufferGet(ATL.CSimpleStringA* buffer);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* AnsiBufferGetWithLength(ATL.CSimpleStringA* buffer, int length);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.CStringA* AnsiStringConstruct(ATL.CStringA* text);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void AnsiStringDestruct(ATL.CStringA* text);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeValue* NativeValueFromString(NativeValue* value, ATL.CStringW* text);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strcpy_s(sbyte* destination, uint size, sbyte* source);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint CultureInfoGetCodePage(CPiCultureInfo* cultureInfo);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int WideCharToMultiByte(uint codePage, uint flags, char* wideChar, int wideCharLength, sbyte* multiByte, int multiByteLength, sbyte* defaultChar, int* usedDefaultChar);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int StringGetLength(ATL.CStringW* text);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StringConcatenate(ATL.CStringW* result, char* first, int firstLength, char* second, int secondLength);
    [System.Runtime.InteropServices.DllImport("winhost", EntryPoint = "NativeValueConstructWithManager", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeValue* NativeValueConstruct(NativeValue* value, ATL.IAtlStringMgr* stringManager);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe ATL.IAtlStringMgr* NativeValueGetStringManager(NativeValue* value);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe HINSTANCE__* LoadLibraryW(char* fileName);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeValue* PiLongToString(NativeValue* result, int number);
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int StringToInt(char* text);
    /// <summary>
    /// The CRef argument is passed by value as a struct, not through a pointer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("winhost", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ComCreatorCreateInstance(CPiComCreator* creator, void** result, _GUID* classId, CPiComCreator.CRef reference);
    /// <summary>
    /// Fills a PostDllMain block of two 4-byte slots. Slot 0 holds the result of AfxIsModuleDll,
    /// and offset 4 holds the instance handle narrowed to 32 bits. InternalDllMain gets reason 1
    /// only when slot 0 is nonzero. ReleasePostDllMain repeats that test before sending reason 0,
    /// so the two calls pair up on the same handle.
    /// </summary>
    internal static unsafe PostDllMain* InitPostDllMain(PostDllMain* self) {
        *(int*)self = 0;
        *(int*)self = AfxIsModuleDll();
        HINSTANCE__* instance = AfxGetInstanceHandleHelper();
        *(int*)((nint)self + 4) = (int)instance;
        if (*(int*)self != 0) {
            InternalDllMain(instance, 1u, null);
        }
        return self;
    }
    /// <summary>
    /// Reads the handle back from offset 4 instead of asking for it again, so the detach goes to
    /// the same instance as the attach. If slot 0 is 0, nothing is sent.
    /// </summary>
    internal static unsafe void ReleasePostDllMain(PostDllMain* self) {
        if (*(int*)self != 0) {
            InternalDllMain((HINSTANCE__*)*(int*)((nint)self + 4), 0u, null);
        }
    }
    /// <summary>
    /// Sends reason 1 with a null instance and returns the block unchanged. The block stores no
    /// state, so nothing here records that the call happened.
    /// </summary>
    internal static unsafe PostRawDllMain* InitPostRawDllMain(PostRawDllMain* self) {
        RawDllMain(null, 1u, null);
        return self;
    }
    /// <summary>
    /// Unlike InitPostRawDllMain, this also queues RawDllMainExit through _atexit_m. The matching
    /// reason 0 call then runs during exit processing and needs no explicit release.
    /// </summary>
    internal static unsafe void RegisterRawDllMainExit() {
        RawDllMain(null, 1u, null);
        _atexit_m((delegate*<void>)(&RawDllMainExit));
    }
    /// <summary>
    /// The exit-time half of the pair: reason 0 with a null instance.
    /// </summary>
    internal static unsafe void RawDllMainExit() {
        RawDllMain(null, 0u, null);
    }
    /// <summary>
    /// Decides from two native reason markers whether managed initialization may run now;
    /// uint.MaxValue means no reason has been recorded. The result is true when no DllMain reason
    /// is recorded, or when any vcclrit reason is. Otherwise it is false while the DllMain reason
    /// is 1 or 0. Example: DllMain reason 1 with vcclrit unset gives false, and DllMain reason 2
    /// gives true.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool CanRunManagedInitializer() {
        if (__native_dllmain_reason == uint.MaxValue) {
            return true;
        }
        if (__native_vcclrit_reason != uint.MaxValue) {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }
    /// <summary>
    /// Returns 0 on every call and ignores the cookie. It has the same shape as
    /// DefaultDomainExitCallback, the other cookie-taking callback in this class.
    /// </summary>
    internal static unsafe int DefaultDomainCallback(void* cookie) {
        System.GC.KeepAlive(int.MaxValue);
        return 0;
    }
    /// <summary>
    /// True when work remains. Either the per-process part exists and has not run, or the native
    /// part exists, has not run, and native startup is still __uninitialized. A native part that is
    /// partway through startup does not count as needing work here.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool NeedsInitialization() {
        return (HasPerProcess() && !initializedPerProcess) || (HasNative() && !initializedNative && __native_startup_state == __enative_startup_state.__uninitialized);
    }

    /// <summary>
    /// With this at 0, DomainUnload's first test fails and the unload handler does nothing.
    /// </summary>
    internal static void ClearUnloadEventsRegistered() {
        unloadEventsRegistered = 0;
    }
    /// <summary>
    /// Putting exitStarted back to 0 lets the next DomainUnload win its Interlocked.Exchange and
    /// run the exit work again.
    /// </summary>
    internal static void ClearExitStarted() {
        exitStarted = 0;
    }
    internal static void ClearExitCallbackDone() {
        exitCallbackDone = false;
    }
    /// <summary>
    /// Resets only the registration marker, leaving the other progress fields as they are.
    /// </summary>
    internal static void ClearRegisterProgress() {
        registerProgress = CrtImplementationDetails.Progress.State.Uninitialized;
    }
    internal static void ClearUnloadProgress() {
        unloadProgress = CrtImplementationDetails.Progress.State.Uninitialized;
    }
    internal static void ClearShutdownProgress() {
        shutdownProgress = CrtImplementationDetails.Progress.State.Uninitialized;
    }
    internal static void ClearStartupProgress() {
        startupProgress = CrtImplementationDetails.Progress.State.Uninitialized;
    }
    /// <summary>
    /// Stores the failure text in the support handle before calling into the default domain.
    /// Initialize's catch reads that handle through GetHandleTarget, so if
    /// DoCallBackInDefaultDomain throws, this text is the message ThrowModuleLoadException
    /// receives.
    /// </summary>
    internal static unsafe void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* support) {
        SetHandleTarget((gcroot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        DoCallBackInDefaultDomain();
    }
    /// <summary>
    /// Same order as InitializeDefaultAppDomain: the message is stored first, then the call that
    /// may fail. The handler registered is DomainUnload, and it only acts once
    /// unloadEventsRegistered is nonzero.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* support) {
        SetHandleTarget((gcroot*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new System.EventHandler(DomainUnload));
    }
    /// <summary>
    /// Cleanup runs _app_exit_callback through this wrapper. DomainUnload calls it directly. In
    /// both paths it runs before any default-domain teardown.
    /// </summary>
    internal static void RunAppExitCallback() {
        _app_exit_callback();
    }
    /// <summary>
    /// Exit counterpart for the default domain. It runs _exit_callback and marks the per-process
    /// part as uninitialized. Only when native startup was done from the start does it call _cexit
    /// and return the native startup state to __uninitialized, which lets NeedsInitialization
    /// report work again. initializedNative is cleared in every case, and the result is 0.
    /// </summary>
    internal static unsafe int DefaultDomainExitCallback(void* cookie) {
        _exit_callback();
        initializedPerProcess = false;
        if (initializedNativeFromStart) {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            initializedNativeFromStart = false;
        }
        initializedNative = false;
        return 0;
    }
    /// <summary>
    /// Runs at most once per exitStarted cycle. Registration is tested first, so a module that
    /// never registered does not consume the flag. The Exchange writes 1 and returns the old value,
    /// so only a caller that saw 0 gets in.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    internal static void DomainUnload(object source, System.EventArgs arguments) {
        if (unloadEventsRegistered != 0 && System.Threading.Interlocked.Exchange(ref exitStarted, 1) == 0) {
            // domainCount counts the initialized domains. The process-wide teardown
            // (UninitializeDefaultDomain) runs only for the domain that brings the count to zero.
            bool lastDomain = System.Threading.Interlocked.Decrement(ref domainCount) == 0;
            // The exit callback runs for every domain that passes the gate, before the teardown
            // that only the last domain performs.
            _app_exit_callback();
            if (lastDomain) {
                UninitializeDefaultDomain();
            }
        }
    }
    /// <summary>
    /// Undo path that Initialize takes after it has counted the domain. It gives the count back and
    /// runs the same exit steps as DomainUnload, but without the exitStarted gate. If these steps
    /// throw, ThrowNestedModuleLoadException receives both the original load failure and the new
    /// exception.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void Cleanup(CrtImplementationDetails.LanguageSupport* support, System.Exception innerException) {
        try {
            // This decrement mirrors Initialize's increment. Example: the first domain to load
            // raised the count from 0 to 1, so its failed load brings it back to 0 and also tears
            // down the default domain.
            bool lastDomain = System.Threading.Interlocked.Decrement(ref domainCount) == 0;
            RunAppExitCallback();
            if (lastDomain) {
                UninitializeDefaultDomain();
            }
        }
        catch (System.Exception ex) {
            ThrowNestedModuleLoadException(innerException, ex);
        }
        catch {
            // Reached only for thrown objects that are not a System.Exception, so there is no
            // exception object to nest.
            ThrowNestedModuleLoadException(innerException, null);
        }
    }
    /// <summary>
    /// Loads the module in three steps: it stores a default failure message, counts this domain in
    /// domainCount, and runs the load phases. On any failure, Cleanup undoes the count, but only if
    /// the count was taken. A module-load exception is then raised with whatever message the
    /// support handle holds at that moment.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void Initialize(CrtImplementationDetails.LanguageSupport* support) {
        // Records whether domainCount was incremented, so the catch blocks call Cleanup only when
        // there is an increment to undo.
        bool flag = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try {
            SetHandleTarget((gcroot*)support, "The C++ module failed to load.\n");
            // The try block is empty and the work sits in the finally. Inside a constrained region
            // a finally block is not broken off by a thread abort, so the increment and the flag
            // assignment either both happen or neither does.
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try {
            }
            finally {
                System.Threading.Interlocked.Increment(ref domainCount);
                flag = true;
            }
            // A failure from here on is reported with the message most recently stored in the
            // support handle, which need not be the default set above.
            RunLoadPhases(support);
        }
        catch (System.Exception ex) {
            if (flag) {
                Cleanup(support, ex);
            }
            ThrowModuleLoadException(GetHandleTarget((gcroot*)support), ex);
        }
        catch {
            if (flag) {
                Cleanup(support, null);
            }
            ThrowModuleLoadException(GetHandleTarget((gcroot*)support), null);
        }
    }
    /// <summary>
    /// Allocates the GCHandle that the support block carries in its first 4 bytes. The load helpers
    /// above store their failure text in it, and DestructLanguageSupport frees it.
    /// </summary>
    internal static unsafe CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* support) {
        AllocateHandle((gcroot*)support);
        return support;
    }
    internal static unsafe void DestructLanguageSupport(CrtImplementationDetails.LanguageSupport* support) {
        FreeHandle((gcroot*)support);
    }
    /// <summary>
    /// Allocates a normal GCHandle with no target and writes its value, narrowed to 32 bits, into
    /// the first slot. From then on, any target set on it stays reachable until FreeHandle runs.
    /// AttachmentHandle, MailAddressHandle and the other handle structs in this class use the same
    /// one-slot layout.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot* AllocateHandle(gcroot* self) {
        System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)self = (int)intPtr.ToPointer();
        return self;
    }
    /// <summary>
    /// Rebuilds the GCHandle from the stored value, frees it, and writes 0 back. Until
    /// AllocateHandle runs again, the slot names no handle, so SetHandleTarget and GetHandleTarget
    /// must not be called on it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(gcroot* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)self = 0;
    }
    /// <summary>
    /// Replaces the target with the text and returns the same gcroot, so the call can be chained.
    /// This handle no longer keeps the previous target reachable.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe gcroot* SetHandleTarget(gcroot* self, string text) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = text;
        return self;
    }
    /// <summary>
    /// Expects a string or null as the target; any other object type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    internal static unsafe string GetHandleTarget(gcroot* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (string)handle.Target;
    }
    /// <summary>
    /// Returns null when no handle value is stored. Otherwise it returns the GCHandle rebuilt with
    /// FromIntPtr, boxed, so callers must unbox it to GCHandle before use.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe System.ValueType GetAppDomainHandleValue() {
        if (appDomainHandle != null) {
            nint intPtr = new System.IntPtr(appDomainHandle);
            return (System.ValueType)System.Runtime.InteropServices.GCHandle.FromIntPtr(intPtr);
        }
        return null;
    }
    /// <summary>
    /// Whether the handle exists is decided only by GetAppDomainLock returning an object, not by
    /// the appDomainHandle field.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool HasAppDomainHandle() {
        return GetAppDomainLock() != null;
    }
    /// <summary>
    /// The first call creates a lock object, clears appDomainHandle and resets the count to 0.
    /// Every call, the first one included, then adds one. Example: three calls leave atexitRefCount
    /// at 3, and three ReleaseAtexitReference calls bring it back to 0 and free the lock.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void EnsureAppDomainHandle() {
        if (!HasAppDomainHandle()) {
            object lockObject = new object();
            appDomainHandle = null;
            SetAppDomainLock(lockObject);
            atexitRefCount = 0;
        }
        atexitRefCount = atexitRefCount + 1;
    }
    /// <summary>
    /// Enters the monitor only when the lock exists and reports whether it did. A caller that gets
    /// true must call TryExitAppDomainLock on the same thread, because Monitor.Exit throws when the
    /// calling thread does not own the lock.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryEnterAppDomainLock() {
        bool entered = false;
        if (HasAppDomainHandle()) {
            System.Threading.Monitor.Enter(GetAppDomainLock());
            entered = true;
        }
        return entered;
    }
    /// <summary>
    /// Exits only if the lock still exists; when it has been freed, the result is false and the
    /// monitor is not touched.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryExitAppDomainLock() {
        bool exited = false;
        if (HasAppDomainHandle()) {
            System.Threading.Monitor.Exit(GetAppDomainLock());
            exited = true;
        }
        return exited;
    }
    /// <summary>
    /// EnsureAppDomainHandle adds a reference on every call, including when the following check
    /// finds no lock. Each call here therefore needs a matching ReleaseAtexitReference.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool EnsureAppDomainHandleAndCheck() {
        EnsureAppDomainHandle();
        return HasAppDomainHandle();
    }
    /// <summary>
    /// Drops one reference and frees the lock only when the count is exactly 0. Calling this with
    /// the count already at 0 moves it to -1 and frees nothing.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static void ReleaseAtexitReference() {
        atexitRefCount = atexitRefCount - 1;
        if (atexitRefCount == 0) {
            FreeAppDomainLock();
        }
    }
    /// <summary>
    /// Builds the module-wide exit list. 128 bytes of unmanaged memory give 32 slots of 4 bytes, a
    /// number recorded in __exit_list_size. The begin pointer is stored encoded, and end starts
    /// equal to begin, so the list is empty. Returns 1 on success. When no app-domain lock is
    /// available it returns 0 and allocates nothing.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_m() {
        int result = 0;
        if (EnsureAppDomainHandleAndCheck()) {
            // AllocHGlobal throws OutOfMemoryException rather than returning zero, so no null
            // check follows.
            System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            __onexitbegin_m = (void**)_encode_pointer(intPtr.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32u;
            result = 1;
        }
        return result;
    }
    /// <summary>
    /// Same construction for the app-domain list fields. It returns 1 even when the check fails and
    /// nothing is allocated, so the result does not tell the two outcomes apart.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain() {
        if (EnsureAppDomainHandleAndCheck()) {
            System.IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (void**)_encode_pointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }
    /// <summary>
    /// The module is located through the ThisModule type, so the handle always belongs to the
    /// module that contains that type, whoever the caller is.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle() {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }
    /// <summary>
    /// The argument is not a callable address. Its value, cast to int, is read as a metadata method
    /// token and resolved inside this module. The result is that method's native entry point,
    /// obtained from GetFunctionPointer.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken) {
        System.ModuleHandle moduleHandle = GetThisModuleHandle();
        System.RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
        System.IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
    /// <summary>
    /// Passes the module to the ATL DLL module teardown; the cast assumes CModNetModule starts with
    /// that base object.
    /// </summary>
    internal static unsafe void DestroyModule(CModNetModule* module) {
        DestroyAtlDllModule((ATL.CAtlDllModuleT*)module);
    }
    /// <summary>
    /// Destroys the application object through AppDestruct, treating it as a CPiApp.
    /// </summary>
    internal static unsafe void DestroyApp(CModNetApp* app) {
        AppDestruct((CPiApp*)app);
    }
    /// <summary>
    /// The module's lock count lives at byte offset 8. The decrement is atomic and returns the new
    /// count, so a result of 0 means the last lock was released.
    /// </summary>
    internal static unsafe int DecrementModuleLockCount(CModNetModule* module) {
        return InterlockedDecrement((int*)((nint)module + 8));
    }
    /// <summary>
    /// Forwards to the CWinApp exit routine and returns its exit code unchanged.
    /// </summary>
    internal static unsafe int ExitApp(CModNetApp* app) {
        return WinAppExitInstance((CWinApp*)app);
    }
    internal static unsafe void DestroyAtlModule(ATL.CAtlModuleT* module) {
        TermAtlModule((ATL.CAtlModule*)module);
    }
    /// <summary>
    /// Dumping, validity checks and serialization do nothing for these objects.
    /// </summary>
    internal static unsafe void DumpObject(CObject* instance, CDumpContext* dc) { }
    internal static unsafe void AssertObjectValid(CObject* instance) { }
    internal static unsafe void SerializeObject(CObject* instance, CArchive* ar) { }
    /// <summary>
    /// Increments the same offset-8 counter that DecrementModuleLockCount decrements, also
    /// atomically. GetModuleRefCount reads it without synchronization, so a concurrent change may
    /// not be visible in that read.
    /// </summary>
    internal static unsafe int IncrementModuleRefCount(ATL.CAtlModule* module) {
        return InterlockedIncrement((int*)((nint)module + 8));
    }
    /// <summary>
    /// Compares the two 16-byte GUIDs one byte at a time. It returns 0 at the first difference and
    /// 1 only when all 16 bytes match. InlineIsEqualGUID gives the same answer with four 32-bit
    /// comparisons.
    /// </summary>
    internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2) {
        byte* first = (byte*)rguid1;
        byte* second = (byte*)rguid2;
        for (int index = 0; index < 16; index++) {
            if (first[index] != second[index]) {
                return 0;
            }
        }
        return 1;
    }
    /// <summary>
    /// Returns a pointer to the last '.' in the final path segment. When that segment has no dot,
    /// it returns the string's terminating null, so the result is never null for non-null input.
    /// Only a backslash ends a segment and discards earlier dots. Examples: "dir\a.tar.gz" gives
    /// ".gz", "v1.2\readme" gives the empty string at the end, and null gives null.
    /// </summary>
    internal static unsafe char* FindExtension(char* psz) {
        if (psz == null) {
            return null;
        }
        char* extension = null;
        char c = *psz;
        while (c != '\0') {
            if (c == '.') {
                extension = psz;
            }
            else if (c == '\\') {
                extension = null;
            }
            // CharNextW advances by what the system treats as one character rather than by a
            // single UTF-16 code unit.
            psz = CharNextW(psz);
            c = *psz;
        }
        return extension != null ? extension : psz;
    }
    /// <summary>
    /// Copies with wcscpy_s and turns its result into exceptions. Results 0 and 80 return normally.
    /// 12 goes to AfxThrowMemoryException, and 22 and 34 go to AfxThrowInvalidArgException. Any
    /// other code also reaches AfxThrowInvalidArgException after the switch. _S1max counts
    /// characters, not bytes.
    /// </summary>
    internal static unsafe void CopyStringChecked(char* _S1, uint _S1max, char* _S2) {
        switch (wcscpy_s(_S1, _S1max, _S2)) {
        case 0:
        case 80:
            return;
        case 12:
            AfxThrowMemoryException();
            AfxThrowInvalidArgException();
            break;
        case 22:
        case 34:
            AfxThrowInvalidArgException();
            break;
        }
        AfxThrowInvalidArgException();
    }
    /// <summary>
    /// Releases the BSTR whose pointer is stored in the wrapper's first slot.
    /// </summary>
    internal static unsafe void FreeComBstr(ATL.CComBSTR* self) {
        SysFreeString((char*)*(int*)self);
    }
    /// <summary>
    /// Returns the character index where the file name begins, just after the last '\', '/' or ':'.
    /// The byte distance between the pointers is halved because each char is 2 bytes. Example: in
    /// "C:\dir\f.txt" the last separator is at index 6, so the result is 7 (14 bytes shifted right
    /// by 1). Null and empty input give 0, and a path ending in a separator gives its full length.
    /// </summary>
    internal static unsafe uint GetFileNameOffset(char* lpszPathName) {
        if (lpszPathName == null) {
            return 0u;
        }
        char* fileName = lpszPathName;
        char* current = lpszPathName;
        if (*lpszPathName != '\0') {
            char* next;
            // The loop condition tests the character after current, so the final character is
            // still examined before the loop ends.
            do {
                next = CharNextW(current);
                char c = *current;
                if (c == '\\' || c == '/' || c == ':') {
                    fileName = next;
                }
                current = next;
            }
            while (*next != '\0');
        }
        return ((uint)((nint)fileName - (nint)lpszPathName) >> 1);
    }
    internal static unsafe int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2) {
        int equal;
        if (*(int*)rguid1 == *(int*)rguid2 && *(int*)((nint)rguid1 + 4) == *(int*)((nint)rguid2 + 4) && *(int*)((nint)rguid1 + 8) == *(int*)((nint)rguid2 + 8) && *(int*)((nint)rguid1 + 12) == *(int*)((nint)rguid2 + 12)) {
            equal = 1;
        }
        else {
            equal = 0;
        }
        return equal;
    }
    /// <summary>
    /// The byte at offset 4 records whether this lock object currently holds the section whose
    /// pointer is at offset 0. The flag is cleared after leaving, so a second call does nothing and
    /// does not leave the section twice.
    /// </summary>
    internal static unsafe void UnlockCriticalSection(ATL.CComCritSecLock* self) {
        if (*(byte*)((nint)self + 4) == 0)
            return;
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)*(int*)self);
        *(sbyte*)((nint)self + 4) = 0;
    }
    internal static unsafe void DestroyCAtlModule(ATL.CAtlModule* module) {
        TermAtlModule(module);
    }
    /// <summary>
    /// Plain read of the offset-8 counter that the interlocked helpers above update.
    /// </summary>
    internal static unsafe int GetModuleRefCount(ATL.CAtlModule* module) {
        return *(int*)((nint)module + 8);
    }
    /// <summary>
    /// Returns 0 and does nothing else.
    /// </summary>
    internal static int _AfxInitManaged() {
        return 0;
    }
    /// <summary>
    /// Gives the registration object fixed COM answers. QueryInterface always fails with the same
    /// negative HRESULT for every interface. AddRef and Release below return the constants 1 and 0
    /// without counting, so reference counts do not govern this object's lifetime.
    /// </summary>
    internal static unsafe int RegObjectQueryInterface(ATL.CRegObject* self, _GUID* iid, void** result) {
        return -2147467263;
    }
    internal static unsafe uint RegObjectAddRef(ATL.CRegObject* self) {
        return 1u;
    }
    internal static unsafe uint RegObjectRelease(ATL.CRegObject* self) {
        return 0u;
    }

    /// <summary>
    /// Map layout: key array pointer at 0, value array pointer at 4, element count at 8. Both
    /// arrays are freed and their pointers zeroed, and the count is reset, so a repeat call finds
    /// zero pointers and only rewrites the count. The strings the arrays point to are not released
    /// here.
    /// </summary>
    internal static unsafe void FreeStringArrays(ATL.CSimpleMap* self) {
        uint keys = (uint)(*(int*)self);
        if (keys != 0) {
            free((void*)keys);
            *(int*)self = 0;
        }
        uint values = (uint)(*(int*)((nint)self + 4));
        if (values != 0) {
            free((void*)values);
            *(int*)((nint)self + 4) = 0;
        }
        *(int*)((nint)self + 8) = 0;
    }
    /// <summary>
    /// The critical section takes the start of the object, and the byte at offset 24 marks it as
    /// initialized. The flag is cleared before DeleteCriticalSection runs, so a second call skips
    /// the delete.
    /// </summary>
    internal static unsafe void DeleteAutoCriticalSection(ATL.CComAutoDeleteCriticalSection* self) {
        ATL.CComAutoDeleteCriticalSection* initialized = (ATL.CComAutoDeleteCriticalSection*)((nint)self + 24);
        if (*(byte*)initialized != 0) {
            *(sbyte*)initialized = 0;
            DeleteCriticalSection((_RTL_CRITICAL_SECTION*)self);
        }
    }
    /// <summary>
    /// Holds the critical section at offset 16 while ClearReplacements runs on the vector at offset
    /// 4, then returns that call's result.
    /// </summary>
    internal static unsafe int LockedGetRegObjectValue(ATL.CRegObject* self) {
        ATL.CRegObject* lpCriticalSection = (ATL.CRegObject*)((nint)self + 16);
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)lpCriticalSection);
        int result = ClearReplacements((ATL.CExpansionVector*)((nint)self + 4));
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)lpCriticalSection);
        return result;
    }
    /// <summary>
    /// Starts from a negative failure HRESULT and sets 0 only when InitializeCriticalSection
    /// returns normally. The exception filter matches one specific structured exception code and
    /// reports it as E_OUTOFMEMORY. Any other exception fails the filter and propagates to the
    /// caller.
    /// </summary>
    internal static unsafe int InitCriticalSectionSafe(ATL.CComCriticalSection* self) {
        int result = -2147467259;
        try {
            InitializeCriticalSection((_RTL_CRITICAL_SECTION*)self);
            result = 0;
        }
        catch when (System.Runtime.InteropServices.Marshal.GetExceptionCode() == -1073741801) {
            result = E_OUTOFMEMORY;
        }
        return result;
    }
    /// <summary>
    /// Copies src including its terminating null, which is length*2+2 bytes. maxSize counts
    /// characters and is doubled to give memcpy_s the destination size in bytes. Example: "abc"
    /// takes 8 bytes, so maxSize must be at least 4. True means memcpy_s returned 0.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ocscpy_s(char* dest, uint maxSize, char* src) {
        int length = lstrlenW(src);
        return 0 == memcpy_s(dest, maxSize * 2u, src, (uint)(length * 2 + 2));
    }
    /// <summary>
    /// Frees the block and zeroes the pointer, so the wrapper no longer refers to the released
    /// memory.
    /// </summary>
    internal static unsafe void FreeAutoVectorPtr(ATL.CAutoVectorPtr* self) {
        FreeMemory((void*)*(int*)self);
        *(int*)self = 0;
    }
    /// <summary>
    /// Has no body. SetStringPairAt's cleanup path calls it, but it releases nothing.
    /// </summary>
    internal static unsafe void DestroyStringPairElement(void* element, char** source) { }
    /// <summary>
    /// Writes the two pointer values, not copies of the strings, into slot nIndex of the key and
    /// value arrays, at byte offset nIndex*4. nIndex must already lie inside both arrays;
    /// AddStringPair ensures this by growing them first. The flag-and-finally pattern calls
    /// DestroyStringPairElement only when a store throws partway.
    /// </summary>
    internal static unsafe void SetStringPairAt(ATL.CSimpleMap* self, int nIndex, char** key, char** val) {
        int offset = nIndex * 4;
        int* keySlot = (int*)(offset + *(int*)self);
        bool keyStored = false;
        try {
            if (keySlot != null) {
                *keySlot = *(int*)key;
            }
            keyStored = true;
        }
        finally {
            if (!keyStored) {
                DestroyStringPairElement(keySlot, (char**)(*(int*)self + offset));
            }
        }
        // Uses the same byte offset in the value array, so a key and its value always share an
        // index.
        int* valueSlot = (int*)(*(int*)((nint)self + 4) + offset);
        bool valueStored = false;
        try {
            if (valueSlot != null) {
                *valueSlot = *(int*)val;
            }
            valueStored = true;
        }
        finally {
            if (!valueStored) {
                DestroyStringPairElement(valueSlot, (char**)(*(int*)((nint)self + 4) + offset));
            }
        }
    }
    /// <summary>
    /// Grows the key and value arrays to count+1 slots, stores the pair at index count, then
    /// increments count. Example: count 2 becomes 3, with the new pair at index 2. A failed
    /// reallocation returns 0 with count unchanged. Each array pointer is replaced only after its
    /// own reallocation succeeds, so the existing block stays valid on failure.
    /// </summary>
    internal static unsafe int AddStringPair(ATL.CSimpleMap* self, char** key, char** val) {
        void* keys = _recalloc((void*)*(int*)self, (uint)(*(int*)((nint)self + 8) + 1), 4u);
        if (keys == null) {
            return 0;
        }
        *(int*)self = (int)keys;
        void* values = _recalloc((void*)*(int*)((nint)self + 4), (uint)(*(int*)((nint)self + 8) + 1), 4u);
        if (values == null) {
            return 0;
        }
        *(int*)((nint)self + 4) = (int)values;
        SetStringPairAt(self, *(int*)((nint)self + 8), key, val);
        *(int*)((nint)self + 8) = *(int*)((nint)self + 8) + 1;
        return 1;
    }
    /// <summary>
    /// Frees the data pointer without checking it; FreeBufferIfHeap is the variant that skips the
    /// inline storage.
    /// </summary>
    internal static unsafe void FreeBuffer(ATL.CTempCharBuffer1024* self) {
        free((void*)*(int*)self);
    }
    /// <summary>
    /// The buffer keeps its data pointer at offset 0 and inline storage from offset 4. It frees
    /// only when the pointer points somewhere else, because the inline space never came from the
    /// heap.
    /// </summary>
    internal static unsafe void FreeBufferIfHeap(ATL.CTempCharBuffer1024* self) {
        if (*(int*)self != (nint)self + 4)
            FreeBuffer(self);
    }
    /// <summary>
    /// On a null result, ThrowIfFailed receives E_OUTOFMEMORY, which sends it on to
    /// AfxThrowMemoryException.
    /// </summary>
    internal static unsafe void AllocateBuffer(ATL.CTempCharBuffer1024* self, uint nBytes) {
        char* buffer = (char*)malloc(nBytes);
        if (buffer == null) {
            ThrowIfFailed(E_OUTOFMEMORY);
        }
        *(int*)self = (int)buffer;
    }
    /// <summary>
    /// Returns storage for nElements UTF-16 characters. The byte count is computed in 64 bits, and
    /// a result above uint.MaxValue is passed to ThrowIfFailed as a failure code. Up to 1024 bytes
    /// the inline storage is used, above that the heap. Example: 512 characters need 1024 bytes and
    /// stay inline; 513 need 1026 and are allocated.
    /// </summary>
    internal static unsafe char* AllocateCharBuffer(ATL.CTempCharBuffer1024* self, uint nElements) {
        uint byteCount = default(uint);
        ulong requested = nElements * 2uL;
        if (requested <= uint.MaxValue) {
            byteCount = (uint)requested;
        }
        else {
            ThrowIfFailed(-2147024809);
        }
        if (byteCount > 1024u) {
            AllocateBuffer(self, byteCount);
        }
        else {
            *(int*)self = (int)((nint)self + 4);
        }
        return (char*)*(int*)self;
    }
    /// <summary>
    /// Turns the thread's last Win32 error into an HRESULT. A value that is 0 or negative as an int
    /// passes through unchanged. A positive value keeps its low 16 bits under 0x80070000. Example:
    /// error 5 becomes 0x80070005, and 0 stays 0.
    /// </summary>
    internal static int GetLastHResult() {
        uint error = GetLastError();
        uint result = ((int)error <= 0) ? error : ((error & 0xFFFFu) | 0x80070000u);
        return (int)result;
    }
    /// <summary>
    /// Parse buffer layout: current length at 0, capacity in characters at 4, buffer pointer at 8.
    /// A request below 100 is raised to 1000, not to 100. Example: 50 gives a 1000-character,
    /// 2000-byte buffer. The first character is set to 0 so the buffer starts as an empty string.
    /// If allocation fails, the pointer stays null and nothing is written through it.
    /// </summary>
    internal static unsafe ATL.CRegParser.CParseBuffer* InitParseBuffer(ATL.CRegParser.CParseBuffer* self, int nInitial) {
        if (nInitial < 100) {
            nInitial = 1000;
        }
        *(int*)self = 0;
        *(int*)((nint)self + 4) = nInitial;
        void* buffer;
        ulong byteCount = (uint)nInitial * 2uL;
        if (byteCount <= uint.MaxValue) {
            buffer = CoTaskMemAlloc((uint)byteCount);
        }
        else {
            buffer = null;
        }
        *(int*)((nint)self + 8) = (int)buffer;
        if (buffer != null) {
            *(short*)buffer = 0;
        }
        return self;
    }
    /// <summary>
    /// Releases the offset-8 buffer with CoTaskMemFree, the counterpart of the CoTaskMemAlloc call
    /// in InitParseBuffer.
    /// </summary>
    internal static unsafe void FreeParseBuffer(ATL.CRegParser.CParseBuffer* self) {
        CoTaskMemFree((void*)*(int*)((nint)self + 8));
    }
    /// <summary>
    /// Multiplies in 64 bits. When the product exceeds uint.MaxValue it returns null without
    /// calling CoTaskMemRealloc, so the original block is untouched. Example: 0x10000 elements of
    /// 0x10000 bytes each overflow and give null.
    /// </summary>
    internal static unsafe void* ReallocArray(void* pvMemory, uint nCount, uint nSize) {
        ulong byteCount = (ulong)nCount * (ulong)nSize;
        if (byteCount > uint.MaxValue) {
            return null;
        }
        return CoTaskMemRealloc(pvMemory, (uint)byteCount);
    }
    /// <summary>
    /// Maps memcpy_s results the same way CopyStringChecked maps wcscpy_s results. Here _S1max is
    /// the destination size in bytes.
    /// </summary>
    internal static unsafe void CopyMemoryChecked(void* _S1, uint _S1max, void* _S2, uint _N) {
        switch (memcpy_s(_S1, _S1max, _S2, _N)) {
        case 0:
        case 80:
            return;
        case 12:
            AfxThrowMemoryException();
            AfxThrowInvalidArgException();
            break;
        case 22:
        case 34:
            AfxThrowInvalidArgException();
            break;
        }
        AfxThrowInvalidArgException();
    }
    /// <summary>
    /// Delegates to AppendParseChars with a count of one character.
    /// </summary>
    internal static unsafe int AppendParseChar(ATL.CRegParser.CParseBuffer* self, char* pch) {
        return AppendParseChars(self, pch, 1);
    }
    /// <summary>
    /// Returns the first position holding ch, stepping with CharNextW. It returns null for null
    /// input and when ch is absent. Searching for '\0' also gives null, because the loop stops at
    /// the terminator before comparing it.
    /// </summary>
    internal static unsafe char* FindChar(char* lpsz, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char ch) {
        if (lpsz == null) {
            return null;
        }
        char c = *lpsz;
        while (c != '\0') {
            if (c == ch) {
                return lpsz;
            }
            lpsz = CharNextW(lpsz);
            c = *lpsz;
        }
        return null;
    }
    /// <summary>
    /// A null value returns 13 without touching the registry. Otherwise the data size includes the
    /// terminating null, so "abc" is written as 8 bytes. The key handle comes from the wrapper's
    /// first slot, and dwType is passed through as given.
    /// </summary>
    internal static unsafe int SetRegistryStringValue(ATL.CRegKey* self, char* pszValueName, char* pszValue, uint dwType) {
        if (pszValue == null) {
            return 13;
        }
        return RegSetValueExW((HKEY__*)*(int*)self, pszValueName, 0u, dwType, (byte*)pszValue, (uint)(lstrlenW(pszValue) * 2 + 2));
    }
    internal static unsafe void FreeBufferU(ATL.CTempCharBuffer256* self) {
        free((void*)*(int*)self);
    }
    internal static unsafe void FreeBufferIfHeapU(ATL.CTempCharBuffer256* self) {
        if (*(int*)self != (nint)self + 4)
            FreeBufferU(self);
    }
    internal static unsafe void AllocateBufferU(ATL.CTempCharBuffer256* self, uint nBytes) {
        char* buffer = (char*)malloc(nBytes);
        if (buffer == null) {
            ThrowIfFailed(E_OUTOFMEMORY);
        }
        *(int*)self = (int)buffer;
    }
    /// <summary>
    /// Same scheme as AllocateCharBuffer with a 256-byte inline area. 128 characters stay inline;
    /// 129 need 258 bytes and go to the heap, and FreeBufferIfHeapU frees only in that case.
    /// </summary>
    internal static unsafe char* AllocateCharBufferU(ATL.CTempCharBuffer256* self, uint nElements) {
        uint byteCount = default(uint);
        ulong requested = nElements * 2uL;
        if (requested <= uint.MaxValue) {
            byteCount = (uint)requested;
        }
        else {
            ThrowIfFailed(-2147024809);
        }
        if (byteCount > 256u) {
            AllocateBufferU(self, byteCount);
        }
        else {
            *(int*)self = (int)((nint)self + 4);
        }
        return (char*)*(int*)self;
    }
    /// <summary>
    /// The data is a series of null-terminated strings ending with an empty one. Each pass adds one
    /// string's length including its terminator. The loop stops after the empty string, whose
    /// length with terminator is 1, so the total also counts the final null. Example: "a\0bc\0\0"
    /// gives 2+3+1 characters, which is 12 bytes. Type 7 is written; a null value returns 13.
    /// </summary>
    internal static unsafe int SetRegistryMultiStringValue(ATL.CRegKey* self, char* pszValueName, char* pszValue) {
        if (pszValue == null) {
            return 13;
        }
        uint length;
        char* current;
        uint totalBytes = 0u;
        current = pszValue;
        do {
            length = (uint)(lstrlenW(current) + 1);
            // Moves past the string and its terminator, length*2 bytes, to the start of the next
            // string.
            current = (char*)((int)(length * 2) + (nint)current);
            totalBytes = length * 2 + totalBytes;
        }
        while (length != 1);
        return RegSetValueExW((HKEY__*)*(int*)self, pszValueName, 0u, 7u, (byte*)pszValue, totalBytes);
    }
    internal static unsafe void FreeByteBuffer(ATL.CTempByteBuffer256* self) {
        free((void*)*(int*)self);
    }
    internal static unsafe void FreeByteBufferIfHeap(ATL.CTempByteBuffer256* self) {
        if (*(int*)self != (nint)self + 4)
            FreeByteBuffer(self);
    }
    internal static unsafe void AllocateByteBuffer(ATL.CTempByteBuffer256* self, uint nBytes) {
        byte* buffer = (byte*)malloc(nBytes);
        if (buffer == null) {
            ThrowIfFailed(E_OUTOFMEMORY);
        }
        *(int*)self = (int)buffer;
    }
    /// <summary>
    /// E_OUTOFMEMORY is sent to AfxThrowMemoryException, and any other code reaches
    /// AfxThrowOleException. There is no success check, so callers pass only failure codes, as
    /// every call in this class does.
    /// </summary>
    internal static void ThrowIfFailed(int hr) {
        if (hr == E_OUTOFMEMORY) {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }
    /// <summary>
    /// The byte version of the temporary buffer. The element count already is a byte count, so 256
    /// elements stay inline and 257 go to the heap through AllocateByteBuffer.
    /// </summary>
    internal static unsafe byte* AllocateByteBufferElements(ATL.CTempByteBuffer256* self, uint nElements) {
        uint byteCount = default(uint);
        ulong requested = nElements;
        if (requested <= uint.MaxValue) {
            byteCount = (uint)requested;
        }
        else {
            ThrowIfFailed(-2147024809);
        }
        if (byteCount > 256u) {
            AllocateByteBuffer(self, byteCount);
        }
        else {
            *(int*)self = (int)((nint)self + 4);
        }
        return (byte*)*(int*)self;
    }
    /// <summary>
    /// Maps one hex digit to a value from 0 to 15 by subtracting a fixed offset for its range.
    /// Examples: '7' minus 48 is 7, 'B' (66) minus 55 is 11, 'f' (102) minus 87 is 15. Any other
    /// character gives 0, the same as '0', so the result cannot reveal a bad digit.
    /// </summary>
    internal static byte HexCharToByte([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] char ch) {
        if (ch >= '0' && ch <= '9') {
            return (byte)(ch - 48);
        }
        if (ch >= 'A' && ch <= 'F') {
            return (byte)(ch - 55);
        }
        if (ch >= 'a' && ch <= 'f') {
            return (byte)(ch - 87);
        }
        return 0;
    }
    /// <summary>
    /// Like CopyStringChecked, but copies at most _Count characters. It returns the wcsncpy_s
    /// result when no exception path is taken, so a caller can tell 80 apart from 0. _SizeInChars
    /// is the destination size in characters.
    /// </summary>
    internal static unsafe int CopyStringCountChecked(char* _Dest, uint _SizeInChars, char* _Source, uint _Count) {
        int result = wcsncpy_s(_Dest, _SizeInChars, _Source, _Count);
        switch (result) {
        case 0:
        case 80:
            return result;
        case 12:
            AfxThrowMemoryException();
            AfxThrowInvalidArgException();
            return result;
        case 22:
        case 34:
            AfxThrowInvalidArgException();
            return result;
        }
        AfxThrowInvalidArgException();
        return 0;
    }
    /// <summary>
    /// The key handle sits at offset 0 and a second 4-byte field at offset 4; both are zeroed. The
    /// result is RegCloseKey's status, or 0 when no key was open.
    /// </summary>
    internal static unsafe int CloseRegKeyWithResult(ATL.CRegKey* self) {
        int result = 0;
        uint key = (uint)(*(int*)self);
        if (key != 0) {
            result = RegCloseKey((HKEY__*)key);
            *(int*)self = 0;
        }
        *(int*)((nint)self + 4) = 0;
        return result;
    }
    /// <summary>
    /// Does the same as CloseRegKeyWithResult but discards RegCloseKey's status.
    /// </summary>
    internal static unsafe void CloseRegKey(ATL.CRegKey* self) {
        uint key = (uint)(*(int*)self);
        if (key != 0) {
            RegCloseKey((HKEY__*)key);
            *(int*)self = 0;
        }
        *(int*)((nint)self + 4) = 0;
    }
    /// <summary>
    /// Same mapping as GetLastHResult, applied to a given error code: 2 becomes 0x80070002, and 0
    /// stays 0.
    /// </summary>
    internal static int HResultFromWin32(uint nError) {
        uint result = (((int)nError <= 0) ? nError : ((nError & 0xFFFFu) | 0x80070000u));
        return (int)result;
    }
    /// <summary>
    /// Queues DestroyNativeStatics through _atexit_m, so the native statics are destroyed with the
    /// module's other exit callbacks.
    /// </summary>
    internal static unsafe void RegisterAtexitCleanup() {
        _atexit_m((delegate*<void>)(&DestroyNativeStatics));
    }
    /// <summary>
    /// Frees the BSTR name held in the first slot of the name-to-DISPID pair.
    /// </summary>
    internal static unsafe void FreeDispIdString(ATL.CComTypeInfoHolder.stringdispid* self) {
        SysFreeString((char*)*(int*)self);
    }
    /// <summary>
    /// Releases one reference on the shared data block and then zeroes the wrapper's pointer, so
    /// the same wrapper cannot release that block twice.
    /// </summary>
    internal static unsafe void ReleaseBstrWrapper(_bstr_t* self) {
        uint data = (uint)(*(int*)self);
        if (data != 0) {
            ReleaseBstrData((_bstr_t.Data_t*)data);
            *(int*)self = 0;
        }
    }
    /// <summary>
    /// Data block layout: BSTR at 0, narrow-character copy at 4, reference count at 8. When the
    /// atomic decrement reaches 0, the BSTR is freed with SysFreeString, the narrow copy with
    /// FreeMemory, and the block itself with delete. Returns the new count.
    /// </summary>
    internal static unsafe uint ReleaseBstrData(_bstr_t.Data_t* self) {
        uint count = (uint)InterlockedDecrement((int*)((nint)self + 8));
        if (count == 0 && self != null) {
            uint bstr = (uint)(*(int*)self);
            if (bstr != 0) {
                SysFreeString((char*)bstr);
            }
            uint ansi = (uint)(*(int*)((nint)self + 4));
            if (ansi != 0) {
                FreeMemory((void*)ansi);
            }
            delete(self);
        }
        return count;
    }
    /// <summary>
    /// The wrapper begins with the VARIANT itself, so it is cleared in place.
    /// </summary>
    internal static unsafe void ClearVariantWrapper(_variant_t* self) {
        VariantClear((tagVARIANT*)self);
    }
    /// <summary>
    /// Releases the object as a CPiException; the cast assumes the mail error object begins with
    /// that layout.
    /// </summary>
    internal static unsafe void DisposeMailError(ENetMailError* self) {
        ReleaseException((CPiException*)self);
    }
    /// <summary>
    /// Registers or unregisters through UpdateRegistryFromResourceS with registry script resource
    /// 107. The other Register*Component methods below differ only in the resource number they
    /// pass.
    /// </summary>
    internal static int RegisterMailErrorComponent(int bRegister) {
        return UpdateRegistryFromResourceS(atlModule, 107u, bRegister, 0);
    }
    /// <summary>
    /// The status code is stored as a 4-byte value at byte offset 40 of the error object.
    /// </summary>
    internal static unsafe tagSmtpStatusCode GetSmtpStatusCode(ENetMailError* self) {
        return (tagSmtpStatusCode)(*(int*)((nint)self + 40));
    }
    /// <summary>
    /// Reports one type info. A null out pointer returns a negative HRESULT without writing
    /// anything. Otherwise *pctinfo becomes 1 and 0 is returned. Every GetTypeInfoCount overload
    /// below follows this same pattern.
    /// </summary>
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplMailError* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    /// <summary>
    /// Returns null, so no description text is supplied; every Get*Description method in this class
    /// does the same.
    /// </summary>
    internal static unsafe char* GetMailErrorDescription() {
        return null;
    }
    /// <summary>
    /// The mail error object keeps its reference count at offset 8, as CComObjectMapi does, while
    /// most other AddRef helpers here use offset 4. Returns the new count.
    /// </summary>
    internal static unsafe uint AddRef(ATL.CComObjectMailError* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 8));
    }
    /// <summary>
    /// A null outer unknown produces a plain object; a non-null one produces an aggregated object.
    /// This kind accepts aggregation, unlike the attachment and content type factories below.
    /// </summary>
    internal static unsafe int CreateMailErrorInstance(void* pv, _GUID* riid, void** ppv) {
        int result;
        if (pv == null) {
            result = CreateMailErrorObject(null, riid, ppv);
        }
        else {
            result = CreateMailErrorAggregate(pv, riid, ppv);
        }
        return result;
    }
    /// <summary>
    /// The aggregated wrapper keeps its count at offset 4, unlike the plain mail error object.
    /// </summary>
    internal static unsafe uint AddRef(ATL.CComAggObjectMailError* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    /// <summary>
    /// The critical section starts at offset 4 of this object, and its initialized flag is at 4+24
    /// = 28. The flag is cleared before the delete, in the same order as DeleteAutoCriticalSection.
    /// </summary>
    internal static unsafe void DeleteModuleCriticalSection(ATL.cm* self) {
        ATL.CComAutoDeleteCriticalSection* criticalSection = (ATL.CComAutoDeleteCriticalSection*)((nint)self + 4);
        ATL.CComAutoDeleteCriticalSection* initialized = (ATL.CComAutoDeleteCriticalSection*)((nint)criticalSection + 24);
        if (*(byte*)initialized != 0) {
            *(sbyte*)initialized = 0;
            DeleteCriticalSection((_RTL_CRITICAL_SECTION*)criticalSection);
        }
    }
    /// <summary>
    /// A null source gives an empty wrapper holding 0, with no allocation. Otherwise the
    /// SysAllocString result is stored before the null check, so on out of memory the wrapper
    /// already holds 0 when ThrowIfFailed is called.
    /// </summary>
    internal static unsafe ATL.CComBSTR* ConstructComBstr(ATL.CComBSTR* self, char* pSrc) {
        if (pSrc == null) {
            *(int*)self = 0;
        }
        else {
            char* bstr = SysAllocString(pSrc);
            *(int*)self = (int)bstr;
            if (bstr == null) {
                ThrowIfFailed(E_OUTOFMEMORY);
            }
        }
        return self;
    }

    /// <summary>
    /// No component categories are registered for this class.
    /// </summary>
    internal static unsafe ATL._ATL_CATMAP_ENTRY* GetCategoryMap() {
        return null;
    }
    /// <summary>
    /// Compares the GUID with one fixed value, given as four 32-bit words, and returns 1 only when
    /// all four match.
    /// </summary>
    internal static unsafe int IsUnknownInterfaceId(_GUID* rguid1) {
        int equal;
        if (*(int*)rguid1 == 0 && *(int*)((nint)rguid1 + 4) == 0 && *(int*)((nint)rguid1 + 8) == 192 && *(int*)((nint)rguid1 + 12) == 1174405120) {
            equal = 1;
        }
        else {
            equal = 0;
        }
        return equal;
    }
    /// <summary>
    /// Same release path as DisposeMailError, applied to the external exception type.
    /// </summary>
    internal static unsafe void DisposeExternalException(EExternal* self) {
        ReleaseException((CPiException*)self);
    }
    /// <summary>
    /// Resource 106 for the mail message component.
    /// </summary>
    internal static int RegisterMailMessageComponent(int bRegister) {
        return UpdateRegistryFromResourceS(atlModule, 106u, bRegister, 0);
    }
    /// <summary>
    /// The mail wrapper implementations keep their managed object handle at offset 12. Setting
    /// Target replaces the object the handle keeps reachable, and the previous object is no longer
    /// rooted by it.
    /// </summary>
    internal static unsafe void SetAttachmentValue(INetAttachmentImpl* self, System.Net.Mail.Attachment Value) {
        nint intPtr = new System.IntPtr(*(int*)((nint)self + 12));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = Value;
    }
    internal static unsafe char* GetAttachmentDescription() {
        return null;
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplAttachment* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    /// <summary>
    /// Returns self so the call can be chained, the same as SetHandleTarget.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe AttachmentHandle* SetAttachment(AttachmentHandle* self, System.Net.Mail.Attachment attachment) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = attachment;
        return self;
    }
    /// <summary>
    /// The cast throws InvalidCastException if the handle holds a different type; a null target
    /// returns null.
    /// </summary>
    internal static unsafe System.Net.Mail.Attachment GetAttachment(AttachmentHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (System.Net.Mail.Attachment)handle.Target;
    }
    internal static unsafe uint AddRef(ATL.CComObjectAttachment* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    /// <summary>
    /// Attachments do not accept aggregation. With an outer unknown and a null ppv, the result is
    /// one negative HRESULT. With a non-null ppv, *ppv is zeroed and a different negative HRESULT
    /// is returned. The ContentType, NetworkCredential, MailAddress, MapiSession and MapiMessage
    /// factories have the same shape.
    /// </summary>
    internal static unsafe int CreateAttachmentInstance(void* pv, _GUID* riid, void** ppv) {
        int result;
        if (pv == null) {
            result = CreateAttachmentObject(null, riid, ppv);
        }
        else if (ppv == null) {
            result = -2147467261;
        }
        else {
            *(int*)ppv = 0;
            result = -2147221232;
        }
        return result;
    }
    /// <summary>
    /// Reads the attachment collection from its handle slot at offset 0.
    /// </summary>
    internal static unsafe System.Net.Mail.AttachmentCollection GetAttachmentCollection(AttachmentCollectionHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (System.Net.Mail.AttachmentCollection)handle.Target;
    }
    /// <summary>
    /// Frees the handle at offset 12 and zeroes the slot. After this, the offset-12 Set and Get
    /// helpers must not be used on this object, because the slot no longer refers to a handle.
    /// </summary>
    internal static unsafe void ReleaseAttachmentHandle(INetAttachmentImpl* self) {
        AttachmentHandle* field = (AttachmentHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    /// <summary>
    /// Resource 105 for the attachment component.
    /// </summary>
    internal static int RegisterAttachmentComponent(int bRegister) {
        return UpdateRegistryFromResourceS(atlModule, 105u, bRegister, 0);
    }
    internal static unsafe char* GetContentTypeDescription() {
        return null;
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplContentType* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ContentTypeHandle* SetContentType(ContentTypeHandle* self, System.Net.Mime.ContentType contentType) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = contentType;
        return self;
    }
    internal static unsafe System.Net.Mime.ContentType GetContentType(ContentTypeHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (System.Net.Mime.ContentType)handle.Target;
    }
    internal static unsafe uint AddRef(ATL.CComObjectContentType* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    internal static unsafe int CreateContentTypeInstance(void* pv, _GUID* riid, void** ppv) {
        int result;
        if (pv == null) {
            result = CreateContentTypeObject(null, riid, ppv);
        }
        else if (ppv == null) {
            result = -2147467261;
        }
        else {
            *(int*)ppv = 0;
            result = -2147221232;
        }
        return result;
    }
    /// <summary>
    /// Same offset-12 release as ReleaseAttachmentHandle, for the content type handle.
    /// </summary>
    internal static unsafe void ReleaseContentTypeHandle(INetContentTypeImpl* self) {
        ContentTypeHandle* field = (ContentTypeHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    /// <summary>
    /// Resource 103 for the content type component.
    /// </summary>
    internal static int RegisterContentTypeComponent(int bRegister) {
        return UpdateRegistryFromResourceS(atlModule, 103u, bRegister, 0);
    }
    /// <summary>
    /// Resource 111 for network credentials; the credential cache below uses 112.
    /// </summary>
    internal static int RegisterNetworkCredentialComponent(int bRegister) {
        return UpdateRegistryFromResourceS(atlModule, 111u, bRegister, 0);
    }
    internal static int RegisterCredentialCacheComponent(int bRegister) {
        return UpdateRegistryFromResourceS(atlModule, 112u, bRegister, 0);
    }
    /// <summary>
    /// Replaces the credential held in the offset-12 handle of the implementation object.
    /// </summary>
    internal static unsafe void SetNetworkCredentialValue(INetNetworkCredentialImpl* self, System.Net.NetworkCredential Value) {
        nint intPtr = new System.IntPtr(*(int*)((nint)self + 12));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = Value;
    }
    internal static unsafe char* GetNetworkCredentialDescription() {
        return null;
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplNetworkCredential* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    internal static unsafe uint AddRef(ATL.CComObjectNetworkCredential* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    internal static unsafe int CreateNetworkCredentialInstance(void* pv, _GUID* riid, void** ppv) {
        int result;
        if (pv == null) {
            result = CreateNetworkCredentialObject(null, riid, ppv);
        }
        else if (ppv == null) {
            result = -2147467261;
        }
        else {
            *(int*)ppv = 0;
            result = -2147221232;
        }
        return result;
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplCredentialCache* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    /// <summary>
    /// The cast throws InvalidCastException when the handle holds something other than a
    /// CredentialCache.
    /// </summary>
    internal static unsafe System.Net.CredentialCache GetCredentialCache(CredentialCacheHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (System.Net.CredentialCache)handle.Target;
    }
    internal static unsafe char* GetCredentialCacheDescription() {
        return null;
    }
    internal static unsafe uint AddRef(ATL.CComObjectCredentialCache* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    /// <summary>
    /// The credential cache accepts aggregation, like the mail error factory.
    /// </summary>
    internal static unsafe int CreateCredentialCacheInstance(void* pv, _GUID* riid, void** ppv) {
        int result;
        if (pv == null) {
            result = CreateCredentialCacheObject(null, riid, ppv);
        }
        else {
            result = CreateCredentialCacheAggregate(pv, riid, ppv);
        }
        return result;
    }
    internal static unsafe char* GetCredentialsByHostDescription() {
        return null;
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplCredentialsByHost* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    /// <summary>
    /// Stores the credential in the handle struct itself at offset 0, not through an owning object,
    /// and returns the struct.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NetworkCredentialHandle* SetCredentialHandle(NetworkCredentialHandle* self, System.Net.NetworkCredential credential) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = credential;
        return self;
    }
    /// <summary>
    /// This and GetCredentialHandleValue below read the same slot and return the same object.
    /// </summary>
    internal static unsafe System.Net.NetworkCredential GetCredentialHandle(NetworkCredentialHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (System.Net.NetworkCredential)handle.Target;
    }
    internal static unsafe System.Net.NetworkCredential GetCredentialHandleValue(NetworkCredentialHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (System.Net.NetworkCredential)handle.Target;
    }
    internal static unsafe uint AddRef(ATL.CComObjectMailMessage* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    /// <summary>
    /// Mail messages also accept aggregation: a non-null outer unknown goes to
    /// CreateMailMessageAggregate.
    /// </summary>
    internal static unsafe int CreateMailMessageInstance(void* pv, _GUID* riid, void** ppv) {
        int result;
        if (pv == null) {
            result = CreateMailMessageObject(null, riid, ppv);
        }
        else {
            result = CreateMailMessageAggregate(pv, riid, ppv);
        }
        return result;
    }
    /// <summary>
    /// Frees the mail message handle at offset 12 and zeroes it, with the same rule as the other
    /// offset-12 release helpers.
    /// </summary>
    internal static unsafe void ReleaseMailMessageHandle(INetMailMessageImpl* self) {
        MailMessageHandle* field = (MailMessageHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    internal static unsafe void ReleaseCredentialCacheHandle(INetCredentialCacheImpl* self) {
        CredentialCacheHandle* field = (CredentialCacheHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    internal static unsafe void ReleaseNetworkCredentialHandle(INetNetworkCredentialImpl* self) {
        NetworkCredentialHandle* field = (NetworkCredentialHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    /// <summary>
    /// CNetCredentialCache keeps its handle at the same offset 12 as the implementation classes.
    /// </summary>
    internal static unsafe void ReleaseCredentialCacheField(CNetCredentialCache* self) {
        CredentialCacheHandle* field = (CredentialCacheHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    /// <summary>
    /// Works on the handle struct itself at offset 0, not on an object that owns it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeCredentialCacheHandle(CredentialCacheHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)self = 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeNetworkCredentialHandle(NetworkCredentialHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)self = 0;
    }
    /// <summary>
    /// Creates a new CredentialCache, stores it in the offset-12 handle, and then returns 1 only if
    /// reading the target back gives null. With a valid handle the read returns the new cache and
    /// the result is 0. Any cache the handle held before is replaced.
    /// </summary>
    internal static unsafe int CheckCredentialCacheEmpty(CNetCredentialCache* self) {
        int result = 0;
        System.Net.CredentialCache credentialCache = new System.Net.CredentialCache();
        nint intPtr = new System.IntPtr(*(int*)((nint)self + 12));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = credentialCache;
        if (handle.Target == null) {
            result = 1;
        }
        return result;
    }
    internal static unsafe uint AddRef(ATL.CComAggObjectCredentialCache* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    internal static unsafe uint AddRef(ATL.CComAggObjectMailMessage* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    /// <summary>
    /// Offset-12 handle release for this implementation type, the same as
    /// ReleaseCredentialCacheHandle.
    /// </summary>
    internal static unsafe void ReleaseCredentialCacheImplHandle(ATL.iv* self) {
        CredentialCacheHandle* field = (CredentialCacheHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    internal static unsafe void ReleaseNetworkCredentialImplHandle(ATL.ix* self) {
        NetworkCredentialHandle* field = (NetworkCredentialHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    /// <summary>
    /// Allocates a handle with no target. The Set helpers fill it later, and
    /// FreeCredentialCacheHandle releases it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe CredentialCacheHandle* CreateCredentialCacheHandle(CredentialCacheHandle* self) {
        System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)self = (int)intPtr.ToPointer();
        return self;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NetworkCredentialHandle* CreateNetworkCredentialHandle(NetworkCredentialHandle* self) {
        System.IntPtr intPtr = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)self = (int)intPtr.ToPointer();
        return self;
    }
    /// <summary>
    /// Resource 102 for the mail address component.
    /// </summary>
    internal static int RegisterAddressComponent(int bRegister) {
        return UpdateRegistryFromResourceS(atlModule, 102u, bRegister, 0);
    }
    internal static unsafe void SetMailAddressValue(INetMailAddressImpl* self, System.Net.Mail.MailAddress Value) {
        nint intPtr = new System.IntPtr(*(int*)((nint)self + 12));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = Value;
    }
    internal static unsafe char* GetMailAddressDescription() {
        return null;
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplMailAddress* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe MailAddressHandle* SetMailAddressHandle(MailAddressHandle* self, System.Net.Mail.MailAddress address) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = address;
        return self;
    }
    internal static unsafe System.Net.Mail.MailAddress GetMailAddressHandle(MailAddressHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (System.Net.Mail.MailAddress)handle.Target;
    }
    /// <summary>
    /// Reads the same slot as GetMailAddressHandle and returns the same object.
    /// </summary>
    internal static unsafe System.Net.Mail.MailAddress GetMailAddressHandleValue(MailAddressHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (System.Net.Mail.MailAddress)handle.Target;
    }
    internal static unsafe uint AddRef(ATL.CComObjectMailAddress* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    internal static unsafe int CreateMailAddressInstance(void* pv, _GUID* riid, void** ppv) {
        int result;
        if (pv == null) {
            result = CreateMailAddressObject(null, riid, ppv);
        }
        else if (ppv == null) {
            result = -2147467261;
        }
        else {
            *(int*)ppv = 0;
            result = -2147221232;
        }
        return result;
    }
    /// <summary>
    /// The cast throws InvalidCastException if the handle holds something other than a
    /// MailAddressCollection.
    /// </summary>
    internal static unsafe System.Net.Mail.MailAddressCollection GetMailAddressCollection(MailAddressCollectionHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (System.Net.Mail.MailAddressCollection)handle.Target;
    }
    /// <summary>
    /// Same offset-12 release as the other implementation objects, for the mail address handle.
    /// </summary>
    internal static unsafe void ReleaseMailAddressHandle(INetMailAddressImpl* self) {
        MailAddressHandle* field = (MailAddressHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    /// <summary>
    /// Sets UTF-8 for both the body and the subject, but only when the handle holds a message;
    /// otherwise nothing changes. The target is cast to MailMessage for each assignment, so it must
    /// hold that type.
    /// </summary>
    internal static unsafe void ApplyMailMessageEncodings(INetMailMessageImpl* self) {
        nint intPtr = new System.IntPtr(*(int*)((nint)self + 12));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        if (handle.Target != null) {
            System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
            ((System.Net.Mail.MailMessage)handle.Target).BodyEncoding = utf8;
            ((System.Net.Mail.MailMessage)handle.Target).SubjectEncoding = utf8;
        }
    }
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe MailMessageHandle* SetMailMessageHandle(MailMessageHandle* self, System.Net.Mail.MailMessage message) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = message;
        return self;
    }
    internal static unsafe System.Net.Mail.MailMessage GetMailMessageHandle(MailMessageHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (System.Net.Mail.MailMessage)handle.Target;
    }
    /// <summary>
    /// Reads the same slot as GetMailMessageHandle above.
    /// </summary>
    internal static unsafe System.Net.Mail.MailMessage GetMailMessageHandleValue(MailMessageHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (System.Net.Mail.MailMessage)handle.Target;
    }
    /// <summary>
    /// The collection wrappers also keep their handle at offset 12.
    /// </summary>
    internal static unsafe void SetMailAddressCollectionValue(CNetMailAddressCollection* self, System.Net.Mail.MailAddressCollection Value) {
        nint intPtr = new System.IntPtr(*(int*)((nint)self + 12));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = Value;
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplMailAddressCollection* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    internal static unsafe uint AddRef(ATL.CComObjectMailAddressCollection* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    internal static unsafe void SetAttachmentCollectionValue(CNetAttachmentCollection* self, System.Net.Mail.AttachmentCollection Value) {
        nint intPtr = new System.IntPtr(*(int*)((nint)self + 12));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = Value;
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplAttachmentCollection* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    internal static unsafe uint AddRef(ATL.CComObjectAttachmentCollection* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    /// <summary>
    /// Releases the collection handle; the two release helpers that follow do the same for the
    /// attachment collection and for the CNet classes.
    /// </summary>
    internal static unsafe void ReleaseMailAddressCollectionHandle(INetMailAddressCollectionImpl* self) {
        MailAddressCollectionHandle* field = (MailAddressCollectionHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    internal static unsafe void ReleaseAttachmentCollectionHandle(INetAttachmentCollectionImpl* self) {
        AttachmentCollectionHandle* field = (AttachmentCollectionHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    internal static unsafe void ReleaseAddressCollectionField(CNetMailAddressCollection* self) {
        MailAddressCollectionHandle* field = (MailAddressCollectionHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    internal static unsafe void ReleaseAttachmentCollectionField(CNetAttachmentCollection* self) {
        AttachmentCollectionHandle* field = (AttachmentCollectionHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    /// <summary>
    /// Resource 104 for the SMTP client component.
    /// </summary>
    internal static int RegisterSmtpClientComponent(int bRegister) {
        return UpdateRegistryFromResourceS(atlModule, 104u, bRegister, 0);
    }
    /// <summary>
    /// Creates a new SmtpClient and stores it in the offset-12 handle, replacing any earlier
    /// client. Always returns 0.
    /// </summary>
    internal static unsafe int CreateSmtpClientHandle(INetSmtpClientImpl* self) {
        System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient();
        nint intPtr = new System.IntPtr(*(int*)((nint)self + 12));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = smtpClient;
        return 0;
    }
    internal static unsafe char* GetSmtpClientDescription() {
        return null;
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplSmtpClient* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    internal static unsafe System.Net.Mail.SmtpClient GetSmtpClient(SmtpClientHandle* self) {
        nint intPtr = new System.IntPtr(*(int*)self);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        return (System.Net.Mail.SmtpClient)handle.Target;
    }
    internal static unsafe uint AddRef(ATL.CComObjectSmtpClient* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    /// <summary>
    /// The SMTP client accepts aggregation; the aggregated form stores its client through
    /// CreateSmtpClientField.
    /// </summary>
    internal static unsafe int CreateSmtpClientInstance(void* pv, _GUID* riid, void** ppv) {
        int result;
        if (pv == null) {
            result = CreateSmtpClientObject(null, riid, ppv);
        }
        else {
            result = CreateSmtpClientAggregate(pv, riid, ppv);
        }
        return result;
    }
    /// <summary>
    /// Replaces the cache held by the CNetCredentialCache handle at offset 12.
    /// </summary>
    internal static unsafe void SetCredentialCacheValue(CNetCredentialCache* self, System.Net.CredentialCache Value) {
        nint intPtr = new System.IntPtr(*(int*)((nint)self + 12));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = Value;
    }
    internal static unsafe void ReleaseSmtpClientHandle(INetSmtpClientImpl* self) {
        SmtpClientHandle* field = (SmtpClientHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    /// <summary>
    /// The aggregated SMTP object keeps its handle at offset 24 rather than 12; apart from that it
    /// matches CreateSmtpClientHandle.
    /// </summary>
    internal static unsafe int CreateSmtpClientField(ATL.CComAggObjectSmtpClient* self) {
        System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient();
        nint intPtr = new System.IntPtr(*(int*)((nint)self + 24));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Target = smtpClient;
        return 0;
    }
    internal static unsafe uint AddRef(ATL.CComAggObjectSmtpClient* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    /// <summary>
    /// Frees the SMTP client handle at offset 12 and zeroes the slot.
    /// </summary>
    internal static unsafe void ReleaseSmtpHandle(ATL.kz* self) {
        SmtpClientHandle* field = (SmtpClientHandle*)((nint)self + 12);
        nint intPtr = new System.IntPtr(*(int*)field);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)intPtr;
        handle.Free();
        *(int*)field = 0;
    }
    /// <summary>
    /// Zeroes the smart pointer, then asks QueryCredentialsByHost to fill it from source. Negative
    /// results are raised through _com_issue_error, except one failure code that is tolerated. In
    /// that case construction finishes and the pointer may still be null.
    /// </summary>
    internal static unsafe INetCredentialsByHostPtr* ConstructCredentialsByHostPointer(INetCredentialsByHostPtr* self, INetCredentialsByHost* source) {
        *(int*)self = 0;
        int result = QueryCredentialsByHost(self, source);
        if (result < 0 && result != -2147467262) {
            _com_issue_error(result);
        }
        return self;
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplMapiAttachment* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    internal static unsafe uint AddRef(ATL.CComObjectMapiAttachment* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    internal static unsafe int GetTypeInfoCount(ATL.le* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    /// <summary>
    /// Equal when the stored pointer is the same object; otherwise CompareMapiAttachments decides,
    /// and a result of 0 means equal.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsSameMapiAttachment(INetMapiAttachmentPtr* self, INetMapiAttachment* attachment) {
        bool result = *(int*)self == (nint)attachment || CompareMapiAttachments(self, attachment) == 0;
        return result;
    }
    /// <summary>
    /// Array layout: data pointer at 0, size at 4, capacity at 8, grow step at 12. The first size
    /// elements are released, the buffer is freed, and size and capacity go to 0. The grow step is
    /// kept.
    /// </summary>
    internal static unsafe void ResetAtlArray(ATL.CAtlArray* self) {
        uint data = (uint)(*(int*)self);
        if (data != 0) {
            ReleaseArrayElements((INetMapiAttachmentPtr*)data, (uint)(*(int*)((nint)self + 4)));
            free((void*)*(int*)self);
            *(int*)self = 0;
        }
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
    }
    /// <summary>
    /// The unsigned comparison sends any index at or past size to ThrowIfFailed; otherwise the
    /// result is data plus index*4. Example: with size 3, index 3 is rejected.
    /// GetArrayElementAtConst below does the same.
    /// </summary>
    internal static unsafe INetMapiAttachmentPtr* GetArrayElementAt(ATL.CAtlArray* self, uint iElement) {
        if (iElement >= (uint)(*(int*)((nint)self + 4))) {
            ThrowIfFailed(-2147024809);
        }
        return (INetMapiAttachmentPtr*)((int)(iElement * 4) + *(int*)self);
    }
    internal static unsafe INetMapiAttachmentPtr* GetArrayElementAtConst(ATL.CAtlArray* self, uint iElement) {
        if (iElement >= (uint)(*(int*)((nint)self + 4))) {
            ThrowIfFailed(-2147024809);
        }
        return (INetMapiAttachmentPtr*)((int)(iElement * 4) + *(int*)self);
    }
    /// <summary>
    /// Removes nCount elements starting at iElement. The first test catches unsigned wraparound of
    /// iElement+nCount, and the second requires the range to end within size. Anything else reaches
    /// ThrowIfFailed. Example: size 5, remove 2 at index 1. Slots 1 and 2 are released, slots 3 and
    /// 4 move down to 1 and 2, and size becomes 3.
    /// </summary>
    internal static unsafe void RemoveArrayElements(ATL.CAtlArray* self, uint iElement, uint nCount) {
        uint end = iElement + nCount;
        if (end >= iElement && end >= nCount) {
            uint size = (uint)(*(int*)((nint)self + 4));
            if (end <= size) {
                uint remaining = size - end;
                ReleaseArrayElements((INetMapiAttachmentPtr*)((int)(iElement * 4) + *(int*)self), nCount);
                // With remaining at 0 the removed range was the tail, so nothing needs to move.
                if (remaining > 0) {
                    int data = *(int*)self;
                    MoveArrayElements((INetMapiAttachmentPtr*)(data + (int)(iElement * 4)), (INetMapiAttachmentPtr*)(data + (int)(end * 4)), remaining);
                }
                *(int*)((nint)self + 4) = *(int*)((nint)self + 4) - (int)nCount;
                return;
            }
        }
        ThrowIfFailed(-2147024809);
    }
    /// <summary>
    /// Same zero-then-query pattern as ConstructCredentialsByHostPointer, using
    /// QueryMapiAttachment.
    /// </summary>
    internal static unsafe INetMapiAttachmentPtr* ConstructMapiAttachmentPointer(INetMapiAttachmentPtr* self, ATL.CComObjectMapiAttachment* source) {
        *(int*)self = 0;
        int result = QueryMapiAttachment(self, source);
        if (result < 0 && result != -2147467262) {
            _com_issue_error(result);
        }
        return self;
    }
    /// <summary>
    /// memmove_s handles overlapping ranges, which RemoveArrayElements needs when it shifts within
    /// one buffer. The destination size is given as the same byte count as the move, so it never
    /// limits the move. Elements move as raw 4-byte pointer values with no AddRef or Release.
    /// Result codes map to exceptions as in CopyStringChecked.
    /// </summary>
    internal static unsafe void MoveArrayElements(INetMapiAttachmentPtr* pDest, INetMapiAttachmentPtr* pSrc, uint nElements) {
        uint byteCount = nElements * 4;
        switch (memmove_s(pDest, byteCount, pSrc, byteCount)) {
        case 0:
        case 80:
            return;
        case 12:
            AfxThrowMemoryException();
            AfxThrowInvalidArgException();
            break;
        case 22:
        case 34:
            AfxThrowInvalidArgException();
            break;
        }
        AfxThrowInvalidArgException();
    }
    /// <summary>
    /// An nGrowBy of -1 keeps the current grow step. A new size of 0 releases every element and
    /// frees the buffer. A size within capacity either clears the added slots or releases the
    /// dropped ones. A larger size first calls GrowArray; false is returned only when that growth
    /// fails, and the size is then left unchanged.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool SetArraySize(ATL.CAtlArray* self, uint nNewSize, int nGrowBy) {
        if (nGrowBy != -1) {
            *(int*)((nint)self + 12) = nGrowBy;
        }
        if (nNewSize == 0) {
            uint data = (uint)(*(int*)self);
            if (data != 0) {
                ReleaseArrayElements((INetMapiAttachmentPtr*)data, (uint)(*(int*)((nint)self + 4)));
                free((void*)*(int*)self);
                *(int*)self = 0;
            }
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
        else if (nNewSize <= (uint)(*(int*)((nint)self + 8))) {
            uint size = (uint)(*(int*)((nint)self + 4));
            // Added slots are zeroed with ClearArrayElements before size grows, so a slot inside
            // size never holds a stale pointer.
            if (nNewSize > size) {
                ClearArrayElements((INetMapiAttachmentPtr*)((int)(size * 4) + *(int*)self), nNewSize - size);
            }
            else if (size > nNewSize) {
                ReleaseArrayElements((INetMapiAttachmentPtr*)((int)(nNewSize * 4) + *(int*)self), size - nNewSize);
            }
            *(int*)((nint)self + 4) = (int)nNewSize;
        }
        else {
            if (!GrowArray(self, nNewSize)) {
                return false;
            }
            uint size = (uint)(*(int*)((nint)self + 4));
            ClearArrayElements((INetMapiAttachmentPtr*)((int)(size * 4) + *(int*)self), nNewSize - size);
            *(int*)((nint)self + 4) = (int)nNewSize;
        }
        return true;
    }
    /// <summary>
    /// Returns at once when the capacity already suffices. An empty array gets max(grow step,
    /// nNewSize) slots. Otherwise the step is the stored grow step or, when that is 0, one eighth
    /// of the size held between 4 and 1024. The new capacity is the larger of capacity+step and
    /// nNewSize. Example: size and capacity 40 with step 0 gives a step of 5, so a request for 41
    /// gets 45 slots.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GrowArray(ATL.CAtlArray* self, uint nNewSize) {
        uint capacity = (uint)(*(int*)((nint)self + 8));
        if (nNewSize <= capacity) {
            return true;
        }
        // In this branch only the pointer and the capacity are set. The size keeps its old value,
        // and SetArraySize then clears the new slots and raises it.
        if (*(int*)self == 0) {
            uint growBy = (uint)(*(int*)((nint)self + 12));
            uint initialCapacity;
            if (growBy > nNewSize) {
                initialCapacity = growBy;
            }
            else {
                initialCapacity = nNewSize;
            }
            void* data = calloc(initialCapacity, 4u);
            *(int*)self = (int)data;
            if (data == null) {
                return false;
            }
            *(int*)((nint)self + 8) = (int)initialCapacity;
            return true;
        }
        uint growStep = (uint)(*(int*)((nint)self + 12));
        // The automatic step is based on the current size, not on capacity. Size 16 gives 2,
        // raised to 4; size 10000 gives 1250, lowered to 1024.
        if (growStep == 0) {
            uint eighth = (uint)(*(int*)((nint)self + 4)) >> 3;
            if (eighth < 4u) {
                growStep = 4u;
            }
            else if (eighth > 1024u) {
                growStep = 1024u;
            }
            else {
                growStep = eighth;
            }
        }
        uint grownCapacity = growStep + capacity;
        uint newCapacity;
        if (nNewSize < grownCapacity) {
            newCapacity = grownCapacity;
        }
        else {
            newCapacity = nNewSize;
        }
        INetMapiAttachmentPtr* newData = (INetMapiAttachmentPtr*)calloc(newCapacity, 4u);
        if (newData == null) {
            return false;
        }
        // Existing element pointers are moved as raw values into the new block before the old
        // block is freed, so no reference counts change.
        MoveArrayElements(newData, (INetMapiAttachmentPtr*)*(int*)self, (uint)(*(int*)((nint)self + 4)));
        free((void*)*(int*)self);
        *(int*)self = (int)newData;
        *(int*)((nint)self + 8) = (int)newCapacity;
        return true;
    }
    internal static unsafe _bstr_t* AssignBstrFromString(_bstr_t* self, char* text) {
        _bstr_t.Data_t* data = (_bstr_t.Data_t*)@new(12u);
        bool constructed = false;
        _bstr_t.Data_t* result;
        try {
            if (data != null) {
                *(int*)((nint)data + 4) = 0;
                *(int*)((nint)data + 8) = 1;
                char* bstr = SysAllocString(text);
                *(int*)data = (int)bstr;
                if (bstr == null && text != null) {
                    _com_issue_error(E_OUTOFMEMORY);
                }
                result = data;
            }
            else {
                result = null;
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                delete(data);
            }
        }
        *(int*)self = (int)(nint)result;
        if (result == null) {
            _com_issue_error(E_OUTOFMEMORY);
        }
        return self;
    }
    /// <summary>
    /// Resource 110 for the MAPI component; the session below uses 109.
    /// </summary>
    internal static int RegisterMapiComponent(int bRegister) {
        return UpdateRegistryFromResourceS(atlModule, 110u, bRegister, 0);
    }
    internal static int RegisterMapiSessionComponent(int bRegister) {
        return UpdateRegistryFromResourceS(atlModule, 109u, bRegister, 0);
    }
    /// <summary>
    /// Frees the string and zeroes the caller's pointer; a null pointer is left as it is.
    /// </summary>
    internal static unsafe void FreeSbyteString(sbyte** Value) {
        uint text = (uint)(*(int*)Value);
        if (text != 0) {
            FreeMemory((void*)text);
            *(int*)Value = 0;
        }
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplMapi* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    internal static unsafe char* GetMapiDescription() {
        return null;
    }
    /// <summary>
    /// The MAPI object keeps its count at offset 8, as the mail error object does.
    /// </summary>
    internal static unsafe uint AddRef(ATL.CComObjectMapi* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 8));
    }
    /// <summary>
    /// MAPI objects accept aggregation through CreateMapiAggregate.
    /// </summary>
    internal static unsafe int CreateMapiInstance(void* pv, _GUID* riid, void** ppv) {
        int result;
        if (pv == null) {
            result = CreateMapiObject(null, riid, ppv);
        }
        else {
            result = CreateMapiAggregate(pv, riid, ppv);
        }
        return result;
    }
    internal static unsafe char* GetMapiSessionDescription() {
        return null;
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplMapiSession* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    /// <summary>
    /// A null interface pointer is reported through _com_issue_error with a negative HRESULT
    /// instead of being returned.
    /// </summary>
    internal static unsafe INetMapiMessage* GetMapiMessageOrThrow(INetMapiMessagePtr* self) {
        uint message = (uint)(*(int*)self);
        if (message == 0) {
            _com_issue_error(-2147467261);
        }
        return (INetMapiMessage*)message;
    }
    /// <summary>
    /// Any nonzero argument raises an error through _com_issue_error. Only 0 reaches the
    /// comparison, which is true when no message is held.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsNullMapiMessage(INetMapiMessagePtr* self, int @null) {
        if (@null != 0) {
            _com_issue_error(-2147467261);
        }
        return *(int*)self == 0;
    }
    internal static unsafe uint AddRef(ATL.CComObjectMapiSession* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    internal static unsafe int CreateMapiSessionInstance(void* pv, _GUID* riid, void** ppv) {
        int result;
        if (pv == null) {
            result = CreateMapiSessionObject(null, riid, ppv);
        }
        else if (ppv == null) {
            result = -2147467261;
        }
        else {
            *(int*)ppv = 0;
            result = -2147221232;
        }
        return result;
    }
    /// <summary>
    /// Same null check as GetMapiMessageOrThrow, applied to the string list pointer.
    /// </summary>
    internal static unsafe IStringList* GetStringListOrThrow(IStringListPtr* self) {
        uint list = (uint)(*(int*)self);
        if (list == 0) {
            _com_issue_error(-2147467261);
        }
        return (IStringList*)list;
    }
    internal static unsafe uint AddRef(ATL.CComAggObjectMapi* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    /// <summary>
    /// Same CPiException release path as the other exception wrappers in this class.
    /// </summary>
    internal static unsafe void DisposeMapiException(ENetMapiException* self) {
        ReleaseException((CPiException*)self);
    }
    /// <summary>
    /// Resource 108 for the MAPI message component.
    /// </summary>
    internal static int RegisterMapiMessageComponent(int bRegister) {
        return UpdateRegistryFromResourceS(atlModule, 108u, bRegister, 0);
    }
    /// <summary>
    /// The three string properties are NativeValue fields at byte offsets 28, 32 and 36 of the
    /// implementation. GetNativeValue and SetNativeValue read and write them, and each Get and Set
    /// pair uses the same offset.
    /// </summary>
    internal static unsafe int GetMapiMessageProperty1(INetMapiMessageImpl* self, char** Result) {
        return GetNativeValue((NativeValue*)((nint)self + 28), Result);
    }
    internal static unsafe int SetMapiMessageProperty1(INetMapiMessageImpl* self, char* Value) {
        return SetNativeValue((NativeValue*)((nint)self + 28), Value);
    }
    internal static unsafe int GetMapiMessageProperty2(INetMapiMessageImpl* self, char** Result) {
        return GetNativeValue((NativeValue*)((nint)self + 32), Result);
    }
    internal static unsafe int SetMapiMessageProperty2(INetMapiMessageImpl* self, char* Value) {
        return SetNativeValue((NativeValue*)((nint)self + 32), Value);
    }
    internal static unsafe int GetMapiMessageProperty3(INetMapiMessageImpl* self, char** Result) {
        return GetNativeValue((NativeValue*)((nint)self + 36), Result);
    }
    internal static unsafe int SetMapiMessageProperty3(INetMapiMessageImpl* self, char* Value) {
        return SetNativeValue((NativeValue*)((nint)self + 36), Value);
    }
    internal static unsafe char* GetMapiMessageDescription() {
        return null;
    }
    internal static unsafe int GetTypeInfoCount(ATL.IDispatchImplMapiMessage* self, uint* pctinfo) {
        if (pctinfo == null) {
            return -2147467261;
        }
        *pctinfo = 1;
        return 0;
    }
    internal static unsafe uint AddRef(ATL.CComObjectMapiMessage* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
    /// <summary>
    /// MAPI messages refuse aggregation with the same two failure codes as
    /// CreateAttachmentInstance.
    /// </summary>
    internal static unsafe int CreateMapiMessageInstance(void* pv, _GUID* riid, void** ppv) {
        int result;
        if (pv == null) {
            result = CreateMapiMessageObject(null, riid, ppv);
        }
        else if (ppv == null) {
            result = -2147467261;
        }
        else {
            *(int*)ppv = 0;
            result = -2147221232;
        }
        return result;
    }
    /// <summary>
    /// Count at offset 4, like most AddRef helpers here.
    /// </summary>
    internal static unsafe uint AddRef(ATL.li* self) {
        return (uint)InterlockedIncrement((int*)((nint)self + 4));
    }
}
