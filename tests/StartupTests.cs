/*
 * Runs the module's own start-up and teardown from managed code, then checks the outcome in module
 * statics and in the host's log of notification codes. Load calls Initialize between
 * ConstructLanguageSupport and DestructLanguageSupport, and it destroys the support object even
 * when Initialize throws. All tests share one loaded module. Each test that unloads it or forces a
 * failure restores the state in a finally block: the unload test reloads, and the failure tests
 * reset the flags they changed and rebuild this domain's exit list.
 */
using System.Runtime.InteropServices;
using Xunit;

/// <summary>The module's start, unload and a failing load, through the module's own start-up code.</summary>
[Collection("Module")]
public unsafe class StartupTests {
    [DllImport("winhost")]
    private static extern int HostNotifications(int* codes, int max);

    // The host records 10 + reason for InternalDllMain, 20 + reason for RawDllMain, 30 for _cexit.
    internal static int[] Notifications() {
        // A call with no buffer only returns the count; the second call fills an array of that
        // size.
        int count = HostNotifications(null, 0);
        int[] codes = new int[count];
        fixed (int* p = codes) {
            HostNotifications(p, count);
        }
        return codes;
    }

    /// <summary>
    /// Earlier loads and unloads leave their codes in the log, so a test compares only what came
    /// after its start.
    /// </summary>
    private static int[] NotificationsSince(int start) {
        return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(Notifications(), start));
    }

    private static void Load() {
        CrtImplementationDetails.LanguageSupport support;
        Module1.ConstructLanguageSupport(&support);
        try {
            Module1.Initialize(&support);
        }
        finally {
            Module1.DestructLanguageSupport(&support);
        }
    }

    [Fact]
    public void StartSetsUpTheModule() {
        Assert.NotEqual(0, (long)Module1.atlModule);
        Assert.Equal(0, Module1.GetModuleRefCount((ATL.CAtlModule*)Module1.atlModule));
        Assert.Equal(__enative_startup_state.__initialized, Module1.__native_startup_state);
        Assert.Equal(1, Module1.domainCount);
        Assert.Equal(1, Module1.unloadEventsRegistered);
        Assert.Equal(CrtImplementationDetails.Progress.State.Completed, Module1.startupProgress);
        Assert.Equal(CrtImplementationDetails.Progress.State.Completed, Module1.unloadProgress);
        // The process exit list holds the DllMain detach and the statics' teardown.
        long used = (long)Module1._decode_pointer(Module1.__onexitend_m) - (long)Module1._decode_pointer(Module1.__onexitbegin_m);
        Assert.Equal(2 * sizeof(void*), used);
        // The attach notifications: the module DLL's, then the raw DllMain's.
        Assert.Equal(new[] { 11, 21 }, System.Linq.Enumerable.Take(Notifications(), 2));
    }

    [Fact]
    public void UnloadRunsTheExitRoutinesOnceLastInFirstOut() {
        int start = Notifications().Length;
        Module1.DomainUnload(null, System.EventArgs.Empty);
        // A second unload must add nothing, and the next check shows the exit routines ran once.
        Module1.DomainUnload(null, System.EventArgs.Empty);
        try {
            // The statics' teardown (module DLL detach) ran before the raw DllMain detach, then _cexit.
            Assert.Equal(new[] { 10, 20, 30 }, NotificationsSince(start));
            Assert.Equal(0, (long)Module1.atlModule);
            Assert.Equal(0, Module1.domainCount);
            Assert.Equal(__enative_startup_state.__uninitialized, Module1.__native_startup_state);
            Assert.False(Module1.initializedPerProcess);
            Assert.False(Module1.initializedNative);
        }
        finally {
            Module1.ClearStartupProgress();
            Module1.ClearRegisterProgress();
            Load();
        }
        // The reload appends the attach codes again after the three from the unload.
        Assert.Equal(new[] { 10, 20, 30, 11, 21 }, NotificationsSince(start));
        Assert.Equal(1, Module1.domainCount);
        Assert.Equal(0, Module1.GetModuleRefCount((ATL.CAtlModule*)Module1.atlModule));
    }

    [Fact]
    public void FailingPhaseReportsItsMessageAndRestoresTheDomainCount() {
        // Native start-up marked as already in progress, with native initialization not done,
        // makes Load fail in its native phase.
        Module1.__native_startup_state = __enative_startup_state.__initializing;
        Module1.initializedNative = false;
        try {
            var error = Assert.Throws<CrtImplementationDetails.ModuleLoadException>(() => Load());
            Assert.Equal("The C++ module failed to load during native initialization.\n", error.Message);
            Assert.IsType<System.InvalidOperationException>(error.InnerException);
            // The count is back to 1, so the failed load leaves this domain counted once.
            Assert.Equal(1, Module1.domainCount);
        }
        finally {
            // The failed load's cleanup ran this domain's exit list; set it up again.
            Module1.__native_startup_state = __enative_startup_state.__initialized;
            Module1.initializedNative = true;
            Module1._initatexit_app_domain();
        }
    }

    [Fact]
    public void LoadIsRefusedWhileADllMainNotificationRuns() {
        // Reason 1 marks a DllMain notification as running, so Load refuses.
        Module1.__native_dllmain_reason = 1u;
        try {
            var error = Assert.Throws<CrtImplementationDetails.ModuleLoadException>(() => Load());
            Assert.Equal("The C++ module failed to load.\n", error.Message);
            Assert.Equal(1, Module1.domainCount);
        }
        finally {
            // Putting back uint.MaxValue lets later loads proceed.
            Module1.__native_dllmain_reason = uint.MaxValue;
            Module1._initatexit_app_domain();
        }
    }
}
