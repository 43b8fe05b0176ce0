/*
 * Tests drive the module's COM creators and helpers directly through unmanaged function pointers
 * and 4-byte slots, in the 32-bit layout. Create calls a creator with an outer unknown and an IID,
 * Query and Release call vtable slots 0 and 2, and Target resolves a GC handle stored in an
 * object. Most tests read LockCount first and check it again at the end, which proves that every
 * object made, or refused, gives its module lock back. Probe objects in calloc'd memory count
 * AddRef and Release calls and stand in for outer unknowns and attachments.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>
/// The collection keeps these tests from running in parallel with one another, since they all read
/// and change the module's one lock count.
/// </summary>
[Collection("Module")]
public unsafe class ComponentTests {
    const int E_POINTER = -2147467261, E_NOINTERFACE = -2147467262, CLASS_E_NOAGGREGATION = -2147221232, E_INVALIDARG = -2147024809;
    static readonly Guid Unrelated = new Guid("6F1C0B7E-2D4A-4C55-9E0B-1A2B3C4D5E6F");

    static nint Creator(delegate*<void*, _GUID*, void**, int> create) => (nint)create;
    /// <summary>
    /// Later tests pick creators by index (2 is the SMTP client, 4 the mail message, 6 the MAPI
    /// message, 10 the credential cache), so this order must not change.
    /// </summary>
    static readonly (nint Create, Guid Iid)[] Standalone = {
        (Creator(&Module1.CreateMailAddressInstance), Module1.IID_INetMailAddress),
        (Creator(&Module1.CreateContentTypeInstance), Module1.IID_INetContentType),
        (Creator(&Module1.CreateSmtpClientInstance), Module1.IID_INetSmtpClient),
        (Creator(&Module1.CreateAttachmentInstance), Module1.IID_INetAttachment),
        (Creator(&Module1.CreateMailMessageInstance), Module1.IID_INetMailMessage),
        (Creator(&Module1.CreateMailErrorInstance), Module1.IID_INetMailError),
        (Creator(&Module1.CreateMapiMessageInstance), Module1.IID_INetMapiMessage),
        (Creator(&Module1.CreateMapiSessionInstance), Module1.IID_INetMapiSession),
        (Creator(&Module1.CreateMapiInstance), Module1.IID_INetMapi),
        (Creator(&Module1.CreateNetworkCredentialInstance), Module1.IID_INetNetworkCredential),
        (Creator(&Module1.CreateCredentialCacheInstance), Module1.IID_INetCredentialCache),
    };

    /// <summary>
    /// The IID is copied to a local so its address can be passed, and the result goes into an int
    /// because pointers are 4-byte slots here.
    /// </summary>
    static int Create(nint create, nint outer, Guid iid, int* ppv) =>
        ((delegate*<void*, _GUID*, void**, int>)create)((void*)outer, (_GUID*)&iid, (void**)ppv);
    static int CreateObject(nint create, Guid iid) {
        int obj = 0;
        Assert.Equal(0, Create(create, 0, iid, &obj));
        Assert.NotEqual(0, obj);
        return obj;
    }
    /// <summary>
    /// The object's first 4 bytes are its vtable pointer; slots 0, 1 and 2 follow the IUnknown
    /// order QueryInterface, AddRef, Release.
    /// </summary>
    static void** Vtable(nint obj) => (void**)*(int*)obj;
    static int Query(nint obj, Guid iid, int* ppv) =>
        ((delegate*<void*, _GUID*, void**, int>)Vtable(obj)[0])((void*)obj, (_GUID*)&iid, (void**)ppv);
    static uint Release(nint obj) => ((delegate*<void*, uint>)Vtable(obj)[2])((void*)obj);
    static int LockCount() => Module1.GetModuleRefCount((ATL.CAtlModule*)Module1.atlModule);
    /// <summary>
    /// Used with offset 12 for a standalone object and 24 for an aggregated one, where the wrapped
    /// System.Net object's handle sits.
    /// </summary>
    static object Target(nint slot) => GCHandle.FromIntPtr((IntPtr)(*(int*)slot)).Target;

    // A test-made object in host memory: its vtable, how many AddRef and Release calls it had, and
    // the IUnknown it answers (0: itself). It answers IUnknown and INetMapiAttachment.
    static readonly nint ProbeVtable = MakeProbeVtable();
    /// <summary>
    /// Made once for all probes and never freed; it is taken from the module's calloc so it lives
    /// in the same memory as the objects.
    /// </summary>
    static nint MakeProbeVtable() {
        void** vtable = (void**)Module1.calloc(3, (uint)sizeof(void*));
        vtable[0] = (delegate*<void*, _GUID*, void**, int>)&ProbeQuery;
        vtable[1] = (delegate*<void*, uint>)&ProbeAddRef;
        vtable[2] = (delegate*<void*, uint>)&ProbeRelease;
        return (nint)vtable;
    }
    static nint NewProbe(nint identity = 0) {
        // calloc zeroes the block, so both counters start at 0 and identity defaults to the probe
        // itself.
        nint probe = (nint)Module1.calloc(1, 16);
        *(int*)probe = (int)ProbeVtable;
        *(int*)(probe + 12) = (int)identity;
        return probe;
    }
    static int AddRefs(nint probe) => *(int*)(probe + 4);
    static int Releases(nint probe) => *(int*)(probe + 8);
    /// <summary>
    /// For IUnknown a probe with an identity answers that other probe and AddRefs it, which gives
    /// two probes one COM identity; any other IID writes 0 and fails.
    /// </summary>
    static int ProbeQuery(void* self, _GUID* riid, void** ppv) {
        nint target = 0;
        if (*(Guid*)riid == Module1.IID_IUnknown) {
            target = *(int*)((nint)self + 12) != 0 ? *(int*)((nint)self + 12) : (nint)self;
        }
        else if (*(Guid*)riid == Module1.IID_INetMapiAttachment) {
            target = (nint)self;
        }
        *(int*)ppv = (int)target;
        if (target == 0) {
            return E_NOINTERFACE;
        }
        ProbeAddRef((void*)target);
        return 0;
    }
    static uint ProbeAddRef(void* self) => (uint)++*(int*)((nint)self + 4);
    /// <summary>
    /// Release only counts and never frees, so counts stay readable after the module has released
    /// the probe.
    /// </summary>
    static uint ProbeRelease(void* self) => (uint)++*(int*)((nint)self + 8);

    [Fact]
    public void EachComponentIsCreatedQueriedAndReleased() {
        int start = LockCount();
        foreach (var (create, iid) in Standalone) {
            int obj = CreateObject(create, iid), unknown = 0;
            Assert.Equal(start + 1, LockCount());
            Assert.Equal(0, Query(obj, Module1.IID_IUnknown, &unknown));
            Assert.Equal(obj, unknown);
            Assert.Equal(1u, Release(unknown));
            Assert.Equal(0u, Release(obj));
            Assert.Equal(start, LockCount());
        }
    }

    /// <summary>
    /// Without inlining, the strong reference dies with this frame, and the caller keeps only the
    /// weak one.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static WeakReference Wrapped(nint create, Guid iid, Action<object> check, out int obj) {
        obj = CreateObject(create, iid);
        object wrapped = Target(obj + 12);
        check(wrapped);
        return new WeakReference(wrapped);
    }

    [Fact]
    public void ConstructionPutsTheWrappedObjectsBehindTheHandleAndReleaseFreesIt() {
        var checks = new (nint, Guid, Action<object>)[] {
            (Standalone[2].Create, Module1.IID_INetSmtpClient, o => {
                var client = Assert.IsType<System.Net.Mail.SmtpClient>(o);
                Assert.Equal(25, client.Port);
                Assert.Equal(System.Net.Mail.SmtpDeliveryMethod.Network, client.DeliveryMethod);
            }),
            (Standalone[10].Create, Module1.IID_INetCredentialCache, o => Assert.False(Assert.IsType<System.Net.CredentialCache>(o).GetEnumerator().MoveNext())),
            (Standalone[4].Create, Module1.IID_INetMailMessage, o => {
                var message = Assert.IsType<System.Net.Mail.MailMessage>(o);
                Assert.Equal(System.Text.Encoding.UTF8, message.BodyEncoding);
                Assert.Equal(System.Text.Encoding.UTF8, message.SubjectEncoding);
            }),
        };
        foreach (var (create, iid, check) in checks) {
            WeakReference wrapped = null;
            bool held = false;
            // Starting at 1 means a thread that fails before Release cannot pass the check for 0.
            uint count = 1;
            Exception failure = null;
            // Mono scans stacks conservatively: the object lives and dies on a thread that then ends, so no stale slot keeps it.
            var thread = new System.Threading.Thread(() => {
                try {
                    wrapped = Wrapped(create, iid, check, out int obj);
                    GC.Collect();
                    // Nothing managed refers to the object after the collection, so it survives
                    // only because the handle at offset 12 keeps it.
                    held = wrapped.IsAlive;
                    count = Release(obj);
                } catch (Exception e) { failure = e; }
            });
            thread.Start();
            thread.Join();
            // Exceptions on the worker thread would be lost, so they are rethrown on the test
            // thread.
            if (failure != null) throw failure;
            Assert.True(held);
            Assert.Equal(0u, count);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            // After the final Release and two collections the object is gone, so Release freed the
            // handle.
            Assert.False(wrapped.IsAlive);
        }
    }

    [Fact]
    public void MapiMessageKeepsItsThreeProperties() {
        int start = LockCount();
        var message = (INetMapiMessageImpl*)CreateObject(Standalone[6].Create, Module1.IID_INetMapiMessage);
        int bstr = 0;
        // A new message answers an empty BSTR, which the caller owns and frees.
        Assert.Equal(0, Module1.GetMapiMessageProperty1(message, (char**)&bstr));
        Assert.Equal("", new string((char*)bstr));
        Module1.SysFreeString((char*)bstr);
        Assert.Equal(E_POINTER, Module1.GetMapiMessageProperty2(message, null));
        // The accented subject checks that UTF-16 text comes back unchanged, and SysStringLen
        // checks that the length is counted in characters.
        string[] values = { "Subject \u00e9t\u00e9", "Body", "C:\\note.txt" };
        fixed (char* first = values[0], second = values[1], third = values[2]) {
            Assert.Equal(0, Module1.SetMapiMessageProperty1(message, first));
            Assert.Equal(0, Module1.SetMapiMessageProperty2(message, second));
            Assert.Equal(0, Module1.SetMapiMessageProperty3(message, third));
        }
        int[] read = new int[3];
        fixed (int* slots = read) {
            Assert.Equal(0, Module1.GetMapiMessageProperty1(message, (char**)slots));
            Assert.Equal(0, Module1.GetMapiMessageProperty2(message, (char**)(slots + 1)));
            Assert.Equal(0, Module1.GetMapiMessageProperty3(message, (char**)(slots + 2)));
        }
        for (int index = 0; index < 3; index++) {
            Assert.Equal(values[index], new string((char*)read[index]));
            Assert.Equal((uint)values[index].Length, Module1.SysStringLen((char*)read[index]));
            Module1.SysFreeString((char*)read[index]);
        }
        Assert.Equal(0u, Release((nint)message));
        Assert.Equal(start, LockCount());
    }

    [Fact]
    public void CreatorsThatRefuseAggregationAnswerEPointerAndNoAggregation() {
        int start = LockCount();
        nint outer = NewProbe();
        // These are the address, content type, attachment, MAPI message, MAPI session and network
        // credential. A null out pointer is checked before the outer, so it gives E_POINTER;
        // otherwise the creator zeroes the slot and never calls AddRef on the outer.
        foreach (int index in new[] { 0, 1, 3, 6, 7, 9 }) {
            int obj = 0x1234;
            Assert.Equal(E_POINTER, Create(Standalone[index].Create, outer, Module1.IID_IUnknown, null));
            Assert.Equal(CLASS_E_NOAGGREGATION, Create(Standalone[index].Create, outer, Module1.IID_IUnknown, &obj));
            Assert.Equal(0, obj);
        }
        Assert.Equal(start, LockCount());
        Assert.Equal(0, AddRefs(outer));
    }

    [Fact]
    public void AggregatedObjectsDelegateTheirIUnknownToTheOuterUnknown() {
        int start = LockCount();
        // Creators 2, 4, 5, 8 and 10 accept an outer but, following COM aggregation, only when
        // IUnknown is asked; a null type means no wrapped handle is checked.
        foreach (var (index, wrapped) in new[] { (2, typeof(System.Net.Mail.SmtpClient)), (4, typeof(System.Net.Mail.MailMessage)), (5, null), (8, null), (10, typeof(System.Net.CredentialCache)) }) {
            var (create, iid) = Standalone[index];
            nint outer = NewProbe();
            int aggregate = 0x1234, inner = 0, unknown = 0;
            Assert.Equal(CLASS_E_NOAGGREGATION, Create(create, outer, iid, &aggregate));
            Assert.Equal(0, aggregate);
            Assert.Equal(start, LockCount());
            Assert.Equal(0, Create(create, outer, Module1.IID_IUnknown, &aggregate));
            Assert.Equal(start + 1, LockCount());
            if (wrapped != null) {
                Assert.IsType(wrapped, Target(aggregate + 24));
            }
            // The interface sits 12 bytes into the aggregate, and its AddRef goes to the outer,
            // making the outer's count 1.
            Assert.Equal(0, Query(aggregate, iid, &inner));
            Assert.Equal(aggregate + 12, inner);
            Assert.Equal(1, AddRefs(outer));
            // The inner interface hands IUnknown to the outer's QueryInterface, which AddRefs
            // again (2); both Release calls then reach the outer, while the aggregate's own
            // Release frees it and its lock.
            Assert.Equal(0, Query(inner, Module1.IID_IUnknown, &unknown));
            Assert.Equal(outer, unknown);
            Assert.Equal(2, AddRefs(outer));
            Release(unknown);
            Release(inner);
            Assert.Equal(2, Releases(outer));
            Assert.Equal(0u, Release(aggregate));
            Assert.Equal(start, LockCount());
        }
    }

    [Fact]
    public void UnknownInterfacesAreRefusedAndLeaveNothingLocked() {
        int start = LockCount();
        int obj = 0x1234;
        // A refused IID zeroes the out slot and leaves the lock count as it was; a MAPI message
        // does not answer INetMapiAttachment.
        Assert.Equal(E_NOINTERFACE, Create(Standalone[9].Create, 0, Unrelated, &obj));
        Assert.Equal(0, obj);
        Assert.Equal(E_NOINTERFACE, Create(Standalone[6].Create, 0, Module1.IID_INetMapiAttachment, &obj));
        Assert.Equal(0, obj);
        Assert.Equal(start, LockCount());
        obj = CreateObject(Standalone[0].Create, Module1.IID_IUnknown);
        int result = 0x1234;
        Assert.Equal(E_NOINTERFACE, Query(obj, Module1.IID_INetCredentialsByHost, &result));
        Assert.Equal(0, result);
        Assert.Equal(E_POINTER, Query(obj, Module1.IID_IUnknown, null));
        Assert.Equal(0u, Release(obj));
        Assert.Equal(start, LockCount());
    }

    [Fact]
    public void CredentialsByHostPointerQueriesTheSource() {
        int start = LockCount();
        foreach (int index in new[] { 9, 10 }) {
            // Network credentials and credential caches answer INetCredentialsByHost; the slot
            // gets the same pointer plus one reference, so Release(slot) answers 1.
            int credential = CreateObject(Standalone[index].Create, Module1.IID_IUnknown), slot = -1;
            Module1.ConstructCredentialsByHostPointer((INetCredentialsByHostPtr*)&slot, (INetCredentialsByHost*)credential);
            Assert.Equal(credential, slot);
            Assert.Equal(1u, Release(slot));
            Assert.Equal(0u, Release(credential));
        }
        int address = CreateObject(Standalone[0].Create, Module1.IID_IUnknown), none = -1;
        // A source that does not answer, or a null source, overwrites the -1 with 0.
        Module1.ConstructCredentialsByHostPointer((INetCredentialsByHostPtr*)&none, (INetCredentialsByHost*)address);
        Assert.Equal(0, none);
        none = -1;
        Module1.ConstructCredentialsByHostPointer((INetCredentialsByHostPtr*)&none, null);
        Assert.Equal(0, none);
        Assert.Equal(0u, Release(address));
        Assert.Equal(start, LockCount());
    }

    [Fact]
    public void AttachmentArrayHoldsGrowsRemovesAndChecksBounds() {
        var array = (ATL.CAtlArray*)Module1.calloc(1, 16);
        nint[] probes = { NewProbe(), NewProbe(), NewProbe() };
        // Live counts the test's own reference plus AddRefs not yet released, so 2 means the array
        // holds one.
        int Live(int index) => 1 + AddRefs(probes[index]) - Releases(probes[index]);
        nint Slot(uint index) => (nint)Module1.GetArrayElementAt(array, index);
        Assert.True(Module1.SetArraySize(array, 3, -1));
        for (uint index = 0; index < 3; index++) {
            // Filling a slot queries for INetMapiAttachment; the MAPI message below does not
            // answer, so its slot becomes 0.
            Module1.ConstructMapiAttachmentPointer((INetMapiAttachmentPtr*)Slot(index), (ATL.CComObjectMapiAttachment*)probes[index]);
            Assert.Equal(probes[index], *(int*)Slot(index));
            Assert.Equal(2, Live((int)index));
        }
        int message = CreateObject(Standalone[6].Create, Module1.IID_IUnknown), slot = -1;
        Module1.ConstructMapiAttachmentPointer((INetMapiAttachmentPtr*)&slot, (ATL.CComObjectMapiAttachment*)message);
        Assert.Equal(0, slot);
        Release(message);

        // Removing index 0 releases probe 0, shifts probe 1 down and leaves a size of 2 at offset
        // 4.
        Module1.RemoveArrayElements(array, 0, 1);
        Assert.Equal(1, Live(0));
        Assert.Equal(2, *(int*)((nint)array + 4));
        Assert.Equal(probes[1], *(int*)Slot(0));
        Assert.True(Module1.SetArraySize(array, 3, -1));
        Assert.Equal(0, *(int*)Slot(2));
        // Index 3 is past the size of 3, and removing 2 from index 2 would reach index 3, so both
        // raise E_INVALIDARG.
        Assert.Equal(E_INVALIDARG, Assert.Throws<COMException>(() => Module1.GetArrayElementAt(array, 3)).HResult);
        Assert.Equal(E_INVALIDARG, Assert.Throws<COMException>(() => Module1.RemoveArrayElements(array, 2, 2)).HResult);

        // Growing to 40 reallocates to a capacity of at least 40, keeps both held pointers and
        // zeroes the new slots.
        Assert.True(Module1.SetArraySize(array, 40, -1));
        Assert.True(*(int*)((nint)array + 8) >= 40);
        Assert.Equal(probes[1], *(int*)Slot(0));
        Assert.Equal(probes[2], *(int*)Slot(1));
        Assert.Equal(0, *(int*)Slot(39));
        nint secondFace = NewProbe(probes[1]);
        // The comparison goes by IUnknown identity, so secondFace matches probe 1; the unchanged
        // Live counts show it releases what its queries took.
        Assert.True(Module1.IsSameMapiAttachment((INetMapiAttachmentPtr*)Slot(0), (INetMapiAttachment*)secondFace));
        Assert.False(Module1.IsSameMapiAttachment((INetMapiAttachmentPtr*)Slot(0), (INetMapiAttachment*)probes[2]));
        Assert.Equal(2, Live(1));
        Assert.Equal(2, Live(2));

        // Reset releases each held pointer and clears the data pointer at offset 0.
        Module1.ResetAtlArray(array);
        Assert.Equal(1, Live(1));
        Assert.Equal(1, Live(2));
        Assert.Equal(0, *(int*)array);
        Module1.free(array);
    }

    [Fact]
    public void EmptySmartPointersRaiseEPointer() {
        nint empty = (nint)Module1.calloc(1, 4);
        Assert.Equal(E_POINTER, Assert.Throws<COMException>(() => Module1.GetMapiMessageOrThrow((INetMapiMessagePtr*)empty)).HResult);
        Assert.Equal(E_POINTER, Assert.Throws<COMException>(() => Module1.IsNullMapiMessage((INetMapiMessagePtr*)empty, 1)).HResult);
        // With a nonzero second argument an empty pointer raises E_POINTER; with 0 it just answers
        // true.
        Assert.True(Module1.IsNullMapiMessage((INetMapiMessagePtr*)empty, 0));
        Assert.Equal(E_POINTER, Assert.Throws<COMException>(() => Module1.GetStringListOrThrow((IStringListPtr*)empty)).HResult);
        Module1.free((void*)empty);
    }
}
