// The component objects: their creators, IUnknown and the helpers that query and hold them.
//
// An object lives in host memory, as ATL's CComObject lays it out in the 32-bit build: its vtable
// pointer at +0 (a 4-byte slot), its reference count where its class's AddRef counts (+4, or +8 for
// MailError and Mapi, whose +4 belongs to a second base and stays zero here), the GC handle of the
// wrapped System.Net object at +12 for the wrapper classes; the MAPI message keeps its attachment
// array (ATL.CAtlArray, the 16 bytes before its strings) at +12 and its three NativeValue strings at +28,
// +32 and +36. An aggregated object (CComAggObject) keeps its own count at +4 and the contained
// object at +12, whose count slot holds the outer unknown.
// A vtable holds QueryInterface, AddRef and Release, then the index of the object's class.
internal partial class Module1 {
    /// <summary>
    /// Every object, aggregate and contained object answers this IID through IsUnknownInterfaceId
    /// rather than by comparing with this field.
    /// </summary>
    internal static readonly System.Guid IID_IUnknown = new System.Guid("00000000-0000-0000-C000-000000000046");
    /// <summary>
    /// Each class's own IID goes into ComponentClass.Iid. QueryComponent accepts it in addition to
    /// IUnknown.
    /// </summary>
    internal static readonly System.Guid IID_INetMailAddress = new System.Guid("530CE01A-FD3C-43B0-93C5-5E9582F41197");
    internal static readonly System.Guid IID_INetContentType = new System.Guid("F315315F-7B81-40CE-A0DC-EB0ED6C3BFE3");
    internal static readonly System.Guid IID_INetSmtpClient = new System.Guid("95E925FE-8929-4490-89F0-35E34F842976");
    internal static readonly System.Guid IID_INetAttachment = new System.Guid("A4FD416B-7615-4198-A71D-2678BDFADBCA");
    internal static readonly System.Guid IID_INetMailMessage = new System.Guid("F85EF6C6-6497-4A98-BE26-1956E4C4408D");
    internal static readonly System.Guid IID_INetMailError = new System.Guid("FA9833CD-5461-44AC-B3F6-C141FE393C32");
    internal static readonly System.Guid IID_INetMapiMessage = new System.Guid("42A25463-9A53-45F2-8CE4-1D5D536CBEBC");
    internal static readonly System.Guid IID_INetMapiSession = new System.Guid("D942A1FC-E0E6-4E5F-BF6F-D97D364B045C");
    internal static readonly System.Guid IID_INetMapi = new System.Guid("0BA77A28-6D2E-48F5-89CA-6E7E42D90F7E");
    internal static readonly System.Guid IID_INetNetworkCredential = new System.Guid("834A705B-20E5-4186-9531-44CE8ACFE533");
    internal static readonly System.Guid IID_INetCredentialCache = new System.Guid("B5FCFDE2-09CA-41DA-8192-015E7F622BB0");
    /// <summary>
    /// Only classes with ByHost set answer this IID, in addition to their own. Those are
    /// NetworkCredential and CredentialCache.
    /// </summary>
    internal static readonly System.Guid IID_INetCredentialsByHost = new System.Guid("C535C55E-C5CB-405C-AAB6-21CB8F3801A2");
    /// <summary>The attachments that a MAPI message holds; none of the eleven components is one.</summary>
    internal static readonly System.Guid IID_INetMapiAttachment = new System.Guid("65242D32-498C-4FD6-BCCE-C957C07981A0");

    /// <summary>
    /// A kind's value indexes Classes and, multiplied by three, Vtables, and it is stored in vtable
    /// slot 3. The enum order must therefore match the Classes array entry for entry.
    /// </summary>
    private enum ComponentKind { MailAddress, ContentType, SmtpClient, Attachment, MailMessage, MailError, MapiMessage, MapiSession, Mapi, NetworkCredential, CredentialCache }

    /// <summary>A component class, as its creators and its IUnknown use it.</summary>
    private unsafe struct ComponentClass {
        /// <summary>
        /// This is the byte size of a plain object. An aggregate allocates 12 more, so its vtable
        /// and count sit ahead of the contained object at +12.
        /// </summary>
        internal uint Size;
        /// <summary>
        /// ReleaseComponent decrements the count here. In a contained object, CreateComponent
        /// stores the outer unknown here instead.
        /// </summary>
        internal int CountOffset;
        /// <summary>The class's AddRef of the object, and of the aggregate where the class aggregates.</summary>
        internal void* AddRef, AggregateAddRef;
        /// <summary>Puts a new GC handle in the slot at +12: void*(void* slot).</summary>
        internal void* CreateHandle;
        /// <summary>int(void* object), and int(void* aggregate) where the aggregate has its own.</summary>
        internal void* FinalConstruct, AggregateFinalConstruct;
        /// <summary>Frees what the object holds: void(void* object).</summary>
        internal void* ReleaseHandle;
        /// <summary>
        /// QueryComponent accepts this IID besides IUnknown. It is copied to a local first so its
        /// address can be passed as a _GUID*.
        /// </summary>
        internal System.Guid Iid;
        /// <summary>
        /// When true, QueryComponent also accepts IID_INetCredentialsByHost.
        /// </summary>
        internal bool ByHost;
    }

    /// <summary>
    /// Static initializers run in textual order, so Classes is filled before BuildVtables reads it
    /// for Vtables.
    /// </summary>
    private static unsafe class ComponentTables {
        /// <summary>
        /// Five classes carry an AggregateAddRef and so get aggregate vtables: SmtpClient,
        /// MailMessage, MailError, Mapi and CredentialCache. MailError, MapiSession and Mapi have
        /// no handle routines, so their creation only locks the module and queries.
        /// </summary>
        internal static readonly ComponentClass[] Classes = {
            new ComponentClass { Size = 16, CountOffset = 4, Iid = IID_INetMailAddress, AddRef = (void*)(delegate*<ATL.CComObjectMailAddress*, uint>)&AddRef,
                CreateHandle = (void*)(delegate*<gcroot*, gcroot*>)&AllocateHandle, ReleaseHandle = (void*)(delegate*<INetMailAddressImpl*, void>)&ReleaseMailAddressHandle },
            new ComponentClass { Size = 16, CountOffset = 4, Iid = IID_INetContentType, AddRef = (void*)(delegate*<ATL.CComObjectContentType*, uint>)&AddRef,
                CreateHandle = (void*)(delegate*<gcroot*, gcroot*>)&AllocateHandle, ReleaseHandle = (void*)(delegate*<INetContentTypeImpl*, void>)&ReleaseContentTypeHandle },
            new ComponentClass { Size = 16, CountOffset = 4, Iid = IID_INetSmtpClient, AddRef = (void*)(delegate*<ATL.CComObjectSmtpClient*, uint>)&AddRef,
                AggregateAddRef = (void*)(delegate*<ATL.CComAggObjectSmtpClient*, uint>)&AddRef, CreateHandle = (void*)(delegate*<gcroot*, gcroot*>)&AllocateHandle,
                FinalConstruct = (void*)(delegate*<INetSmtpClientImpl*, int>)&CreateSmtpClientHandle,
                AggregateFinalConstruct = (void*)(delegate*<ATL.CComAggObjectSmtpClient*, int>)&CreateSmtpClientField,
                ReleaseHandle = (void*)(delegate*<INetSmtpClientImpl*, void>)&ReleaseSmtpClientHandle },
            new ComponentClass { Size = 16, CountOffset = 4, Iid = IID_INetAttachment, AddRef = (void*)(delegate*<ATL.CComObjectAttachment*, uint>)&AddRef,
                CreateHandle = (void*)(delegate*<gcroot*, gcroot*>)&AllocateHandle, ReleaseHandle = (void*)(delegate*<INetAttachmentImpl*, void>)&ReleaseAttachmentHandle },
            new ComponentClass { Size = 16, CountOffset = 4, Iid = IID_INetMailMessage, AddRef = (void*)(delegate*<ATL.CComObjectMailMessage*, uint>)&AddRef,
                AggregateAddRef = (void*)(delegate*<ATL.CComAggObjectMailMessage*, uint>)&AddRef, CreateHandle = (void*)(delegate*<gcroot*, gcroot*>)&AllocateHandle,
                FinalConstruct = (void*)(delegate*<INetMailMessageImpl*, int>)&ConstructMailMessage,
                ReleaseHandle = (void*)(delegate*<INetMailMessageImpl*, void>)&ReleaseMailMessageHandle },
            new ComponentClass { Size = 16, CountOffset = 8, Iid = IID_INetMailError, AddRef = (void*)(delegate*<ATL.CComObjectMailError*, uint>)&AddRef,
                AggregateAddRef = (void*)(delegate*<ATL.CComAggObjectMailError*, uint>)&AddRef },
            new ComponentClass { Size = 40, CountOffset = 4, Iid = IID_INetMapiMessage, AddRef = (void*)(delegate*<ATL.CComObjectMapiMessage*, uint>)&AddRef,
                FinalConstruct = (void*)(delegate*<INetMapiMessageImpl*, int>)&ConstructMapiMessage,
                ReleaseHandle = (void*)(delegate*<INetMapiMessageImpl*, void>)&DestructMapiMessage },
            new ComponentClass { Size = 12, CountOffset = 4, Iid = IID_INetMapiSession, AddRef = (void*)(delegate*<ATL.CComObjectMapiSession*, uint>)&AddRef },
            new ComponentClass { Size = 16, CountOffset = 8, Iid = IID_INetMapi, AddRef = (void*)(delegate*<ATL.CComObjectMapi*, uint>)&AddRef,
                AggregateAddRef = (void*)(delegate*<ATL.CComAggObjectMapi*, uint>)&AddRef },
            new ComponentClass { Size = 16, CountOffset = 4, Iid = IID_INetNetworkCredential, ByHost = true, AddRef = (void*)(delegate*<ATL.CComObjectNetworkCredential*, uint>)&AddRef,
                CreateHandle = (void*)(delegate*<NetworkCredentialHandle*, NetworkCredentialHandle*>)&CreateNetworkCredentialHandle,
                ReleaseHandle = (void*)(delegate*<INetNetworkCredentialImpl*, void>)&ReleaseNetworkCredentialHandle },
            new ComponentClass { Size = 16, CountOffset = 4, Iid = IID_INetCredentialCache, ByHost = true, AddRef = (void*)(delegate*<ATL.CComObjectCredentialCache*, uint>)&AddRef,
                AggregateAddRef = (void*)(delegate*<ATL.CComAggObjectCredentialCache*, uint>)&AddRef, CreateHandle = (void*)(delegate*<CredentialCacheHandle*, CredentialCacheHandle*>)&CreateCredentialCacheHandle,
                FinalConstruct = (void*)(delegate*<CNetCredentialCache*, int>)&ConstructCredentialCache,
                ReleaseHandle = (void*)(delegate*<INetCredentialCacheImpl*, void>)&ReleaseCredentialCacheHandle },
        };
        /// <summary>Per class, in host memory: the object's vtable, the aggregate's and the contained object's.</summary>
        internal static readonly nint[] Vtables = BuildVtables();

        /// <summary>
        /// Slots come in triples: kind*3 holds the object vtable, kind*3+1 the aggregate's,
        /// kind*3+2 the contained object's. For SmtpClient (kind 2) these are slots 6, 7 and 8.
        /// Classes without an aggregate leave their last two slots zero.
        /// </summary>
        private static nint[] BuildVtables() {
            nint[] vtables = new nint[Classes.Length * 3];
            for (int kind = 0; kind < Classes.Length; kind++) {
                // The plain object's AddRef is its class's own. QueryComponent and
                // ReleaseComponent are shared by every class and find the class through slot 3.
                vtables[kind * 3] = Vtable(kind, (delegate*<void*, _GUID*, void**, int>)&QueryComponent, Classes[kind].AddRef, (delegate*<void*, uint>)&ReleaseComponent);
                if (Classes[kind].AggregateAddRef != null) {
                    vtables[kind * 3 + 1] = Vtable(kind, (delegate*<void*, _GUID*, void**, int>)&QueryAggregate, Classes[kind].AggregateAddRef, (delegate*<void*, uint>)&ReleaseAggregate);
                    // The contained object's vtable forwards QueryInterface, AddRef and Release to
                    // the outer unknown stored at its CountOffset.
                    vtables[kind * 3 + 2] = Vtable(kind, (delegate*<void*, _GUID*, void**, int>)&OuterQueryInterface, (delegate*<void*, uint>)&OuterAddRef, (delegate*<void*, uint>)&OuterRelease);
                }
            }
            return vtables;
        }
        /// <summary>
        /// Four pointer-sized slots are allocated. Slot 3 holds the kind rather than a function, so
        /// ClassOf can find the class from any object that uses this vtable.
        /// </summary>
        private static nint Vtable(int kind, void* queryInterface, void* addRef, void* release) {
            void** vtable = (void**)@new((uint)(4 * sizeof(void*)));
            if (vtable == null) {
                // A failed allocation raises here instead of leaving a null vtable in the table.
                AfxThrowMemoryException();
            }
            vtable[0] = queryInterface;
            vtable[1] = addRef;
            vtable[2] = release;
            vtable[3] = (void*)kind;
            return (nint)vtable;
        }
    }

    /// <summary>
    /// Each creator only fixes the kind and the aggregated flag. Aggregate creators exist for
    /// exactly the five classes that have an AggregateAddRef, since the aggregate's vtable slots
    /// are empty for the rest.
    /// </summary>
    internal static unsafe int CreateMailAddressObject(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.MailAddress, false, pv, riid, ppv);
    }
    internal static unsafe int CreateContentTypeObject(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.ContentType, false, pv, riid, ppv);
    }
    internal static unsafe int CreateSmtpClientObject(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.SmtpClient, false, pv, riid, ppv);
    }
    internal static unsafe int CreateSmtpClientAggregate(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.SmtpClient, true, pv, riid, ppv);
    }
    internal static unsafe int CreateAttachmentObject(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.Attachment, false, pv, riid, ppv);
    }
    internal static unsafe int CreateMailMessageObject(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.MailMessage, false, pv, riid, ppv);
    }
    internal static unsafe int CreateMailMessageAggregate(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.MailMessage, true, pv, riid, ppv);
    }
    internal static unsafe int CreateMailErrorObject(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.MailError, false, pv, riid, ppv);
    }
    internal static unsafe int CreateMailErrorAggregate(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.MailError, true, pv, riid, ppv);
    }
    internal static unsafe int CreateMapiMessageObject(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.MapiMessage, false, pv, riid, ppv);
    }
    internal static unsafe int CreateMapiSessionObject(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.MapiSession, false, pv, riid, ppv);
    }
    internal static unsafe int CreateMapiObject(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.Mapi, false, pv, riid, ppv);
    }
    internal static unsafe int CreateMapiAggregate(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.Mapi, true, pv, riid, ppv);
    }
    internal static unsafe int CreateNetworkCredentialObject(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.NetworkCredential, false, pv, riid, ppv);
    }
    internal static unsafe int CreateCredentialCacheObject(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.CredentialCache, false, pv, riid, ppv);
    }
    internal static unsafe int CreateCredentialCacheAggregate(void* pv, _GUID* riid, void** ppv) {
        return CreateComponent(ComponentKind.CredentialCache, true, pv, riid, ppv);
    }

    /// <summary>
    /// ATL's CComCreator: the object (aggregated: the aggregate, whose contained object gets the
    /// outer unknown pv) is allocated, locks the module, gets its handle, is final-constructed and
    /// queried for riid; on failure it is destroyed, *ppv stays null and the HRESULT is returned.
    /// </summary>
    private static unsafe int CreateComponent(ComponentKind kind, bool aggregated, void* pv, _GUID* riid, void** ppv) {
        // A null out pointer fails before anything is written or allocated.
        if (ppv == null) {
            return -2147467261;
        }
        *(int*)ppv = 0;
        // An aggregate may only be asked for IUnknown. Any other IID fails before allocation, with
        // *ppv already zeroed.
        if (aggregated && IsUnknownInterfaceId(riid) == 0) {
            return -2147221232;
        }
        ref ComponentClass cls = ref ComponentTables.Classes[(int)kind];
        // For example, SmtpClient takes 16 bytes plain and 28 aggregated; MapiMessage takes 40.
        uint size = aggregated ? cls.Size + 12 : cls.Size;
        nint self = (nint)@new(size);
        if (self == 0) {
            return E_OUTOFMEMORY;
        }
        // Every size is a multiple of 4, so stepping by 4 zeroes every byte. Counts start at 0 and
        // handle slots start empty before CreateHandle runs.
        for (uint offset = 0; offset < size; offset += 4) {
            *(int*)(self + (nint)offset) = 0;
        }
        // All handle and final-construct calls below go to inner. Only the vtable and count of the
        // aggregate itself live at self.
        nint inner = aggregated ? self + 12 : self;
        *(int*)self = (int)ComponentTables.Vtables[(int)kind * 3 + (aggregated ? 1 : 0)];
        // The contained object's count slot receives the outer unknown. For example, an aggregated
        // MailError (CountOffset 8) gets pv at self+20.
        if (aggregated) {
            *(int*)inner = (int)ComponentTables.Vtables[(int)kind * 3 + 2];
            *(int*)(inner + cls.CountOffset) = (int)pv;
        }
        // The lock is taken before anything can fail, so DestroyComponent's decrement balances it
        // on every path, including failures.
        IncrementModuleRefCount((ATL.CAtlModule*)atlModule);
        // The handle is created before FinalConstruct, because constructors such as
        // ConstructMailMessage store their object into that slot.
        if (cls.CreateHandle != null) {
            ((delegate*<void*, void*>)cls.CreateHandle)((void*)(inner + 12));
        }
        // A class without a final-construct routine starts out successful.
        int hr = 0;
        // An aggregate's own routine replaces the object's. An aggregated SmtpClient runs
        // CreateSmtpClientField on self, while an aggregated MailMessage or CredentialCache runs
        // the object's routine on inner.
        if (aggregated && cls.AggregateFinalConstruct != null) {
            hr = ((delegate*<void*, int>)cls.AggregateFinalConstruct)((void*)self);
        }
        else if (cls.FinalConstruct != null) {
            hr = ((delegate*<void*, int>)cls.FinalConstruct)((void*)inner);
        }
        // The query goes through self's vtable, reaching QueryAggregate or QueryComponent. Its
        // AddRef takes the fresh count from 0 to 1, so the caller holds the only reference.
        if (hr >= 0) {
            hr = QueryObject((void*)self, riid, ppv);
        }
        // After a failure the count was never raised, or the query was refused, so the object is
        // torn down here instead of by a Release.
        if (hr < 0) {
            DestroyComponent(self, inner, (int)kind);
        }
        return hr;
    }
    /// <summary>
    /// The handle routine works on inner while delete frees self, the start of the allocation. For
    /// a plain object the two are equal.
    /// </summary>
    private static unsafe void DestroyComponent(nint self, nint inner, int kind) {
        void* releaseHandle = ComponentTables.Classes[kind].ReleaseHandle;
        if (releaseHandle != null) {
            ((delegate*<void*, void>)releaseHandle)((void*)inner);
        }
        // This balances the IncrementModuleRefCount done in CreateComponent.
        DecrementModuleLockCount((CModNetModule*)atlModule);
        delete((void*)self);
    }
    /// <summary>
    /// This relies on CreateHandle having already allocated the slot at +12. The encodings are
    /// applied to the message only after it is stored.
    /// </summary>
    private static unsafe int ConstructMailMessage(INetMailMessageImpl* self) {
        SetMailMessageHandle((MailMessageHandle*)((nint)self + 12), new System.Net.Mail.MailMessage());
        ApplyMailMessageEncodings(self);
        return 0;
    }
    /// <summary>
    /// A nonzero result from the check becomes E_OUTOFMEMORY, which makes CreateComponent destroy
    /// the half-built cache.
    /// </summary>
    private static unsafe int ConstructCredentialCache(CNetCredentialCache* self) {
        return CheckCredentialCacheEmpty(self) != 0 ? E_OUTOFMEMORY : 0;
    }
    /// <summary>
    /// The loop visits offsets 28, 32 and 36, constructing the three strings.
    /// </summary>
    private static unsafe int ConstructMapiMessage(INetMapiMessageImpl* self) {
        for (int offset = 28; offset <= 36; offset += 4) {
            NativeValueConstruct((NativeValue*)((nint)self + offset));
        }
        return 0;
    }
    /// <summary>
    /// The attachment array at +12 is reset first, then the three strings at the same offsets
    /// ConstructMapiMessage used.
    /// </summary>
    private static unsafe void DestructMapiMessage(INetMapiMessageImpl* self) {
        ResetAtlArray((ATL.CAtlArray*)((nint)self + 12));
        for (int offset = 28; offset <= 36; offset += 4) {
            NativeValueDestruct((NativeValue*)((nint)self + offset));
        }
    }

    /// <summary>
    /// The vtable pointer is read as a 4-byte int, matching the 32-bit layout.
    /// </summary>
    private static unsafe void** VtableOf(void* obj) {
        return (void**)*(int*)obj;
    }
    private static unsafe int QueryObject(void* obj, _GUID* riid, void** ppv) {
        return ((delegate*<void*, _GUID*, void**, int>)VtableOf(obj)[0])(obj, riid, ppv);
    }
    private static unsafe uint ReleaseObject(void* obj) {
        return ((delegate*<void*, uint>)VtableOf(obj)[2])(obj);
    }
    /// <summary>
    /// Object, aggregate and contained vtables all carry the kind in slot 3, so this works on any
    /// of the three.
    /// </summary>
    private static unsafe ref ComponentClass ClassOf(void* obj) {
        return ref ComponentTables.Classes[(int)(nint)VtableOf(obj)[3]];
    }
    /// <summary>
    /// The object's own QueryInterface: IUnknown and its class's interfaces, AddRef'd through its
    /// vtable (a contained object's AddRef goes to the outer unknown).
    /// </summary>
    private static unsafe int QueryComponent(void* self, _GUID* riid, void** ppv) {
        // The same null-pointer failure code as CreateComponent is returned, without touching ppv.
        if (ppv == null) {
            return -2147467261;
        }
        ref ComponentClass cls = ref ClassOf(self);
        System.Guid iid = cls.Iid;
        System.Guid byHost = IID_INetCredentialsByHost;
        // A query is accepted for IUnknown, the class's IID or, with ByHost,
        // IID_INetCredentialsByHost. Every accepted IID returns the same pointer, since the object
        // has one vtable. A MailAddress asked for INetCredentialsByHost therefore gets
        // E_NOINTERFACE.
        if (IsUnknownInterfaceId(riid) == 0 && InlineIsEqualGUID(riid, (_GUID*)&iid) == 0 && (!cls.ByHost || InlineIsEqualGUID(riid, (_GUID*)&byHost) == 0)) {
            *(int*)ppv = 0;
            return -2147467262;
        }
        *(int*)ppv = (int)self;
        ((delegate*<void*, uint>)VtableOf(self)[1])(self);
        return 0;
    }
    private static unsafe uint ReleaseComponent(void* self) {
        // Only the plain object's vtable uses this routine, so self is both the allocation and the
        // object passed to the handle routine.
        int count = InterlockedDecrement((int*)((nint)self + ClassOf(self).CountOffset));
        if (count == 0) {
            DestroyComponent((nint)self, (nint)self, (int)(nint)VtableOf(self)[3]);
        }
        return (uint)count;
    }
    /// <summary>The aggregate answers IUnknown itself and everything else through its contained object.</summary>
    private static unsafe int QueryAggregate(void* self, _GUID* riid, void** ppv) {
        if (ppv == null) {
            return -2147467261;
        }
        // Anything but IUnknown goes to the contained object. Its AddRef runs through the
        // contained vtable, which forwards it to the outer unknown.
        if (IsUnknownInterfaceId(riid) == 0) {
            return QueryComponent((void*)((nint)self + 12), riid, ppv);
        }
        *(int*)ppv = (int)self;
        ((delegate*<void*, uint>)VtableOf(self)[1])(self);
        return 0;
    }
    private static unsafe uint ReleaseAggregate(void* self) {
        // The aggregate's count is always at +4, whatever its class's CountOffset says for the
        // contained object.
        int count = InterlockedDecrement((int*)((nint)self + 4));
        if (count == 0) {
            // The handle routine gets the contained object at +12, the same inner pointer that
            // CreateComponent used.
            DestroyComponent((nint)self, (nint)self + 12, (int)(nint)VtableOf(self)[3]);
        }
        return (uint)count;
    }
    private static unsafe void* OuterUnknown(void* self) {
        // This reads the pointer CreateComponent stored in the count slot. It is meaningful only
        // for contained objects.
        return (void*)*(int*)((nint)self + ClassOf(self).CountOffset);
    }
    private static unsafe int OuterQueryInterface(void* self, _GUID* riid, void** ppv) {
        return QueryObject(OuterUnknown(self), riid, ppv);
    }
    private static unsafe uint OuterAddRef(void* self) {
        void* outer = OuterUnknown(self);
        return ((delegate*<void*, uint>)VtableOf(outer)[1])(outer);
    }
    private static unsafe uint OuterRelease(void* self) {
        return ReleaseObject(OuterUnknown(self));
    }

    internal static unsafe int QueryCredentialsByHost(INetCredentialsByHostPtr* self, INetCredentialsByHost* source) {
        // The smart pointer's single slot is the out parameter, so it ends up holding the
        // interface or null.
        return QueryInto(source, IID_INetCredentialsByHost, (void**)self);
    }
    internal static unsafe int QueryMapiAttachment(INetMapiAttachmentPtr* self, ATL.CComObjectMapiAttachment* source) {
        return QueryInto(source, IID_INetMapiAttachment, (void**)self);
    }
    /// <summary>
    /// _com_ptr_t's query: the slot gets the interface, or null when the query fails; a null
    /// source gives E_NOINTERFACE, which its callers tolerate.
    /// </summary>
    private static unsafe int QueryInto(void* source, System.Guid iid, void** slot) {
        *(int*)slot = 0;
        // The slot has already been cleared, so a caller that tolerates this failure sees null.
        if (source == null) {
            return -2147467262;
        }
        // On failure the slot is cleared again, whatever the callee may have written there.
        int hr = QueryObject(source, (_GUID*)&iid, slot);
        if (hr < 0) {
            *(int*)slot = 0;
        }
        return hr;
    }
    /// <summary>
    /// Compares the two objects by their IUnknown, as _com_ptr_t does: 0 when they are the same
    /// object; a failed query is raised.
    /// </summary>
    internal static unsafe int CompareMapiAttachments(INetMapiAttachmentPtr* self, INetMapiAttachment* attachment) {
        // A null pointer's identity is 0, so two nulls compare equal.
        nint first = IdentityOf((void*)*(int*)self);
        nint second = IdentityOf(attachment);
        // The order follows the IUnknown addresses compared as nint.
        return first == second ? 0 : (first < second ? -1 : 1);
    }
    private static unsafe nint IdentityOf(void* obj) {
        if (obj == null) {
            return 0;
        }
        int unknown = 0;
        System.Guid iid = IID_IUnknown;
        // Identity is the pointer returned for IUnknown, which may differ from the interface
        // pointer that was passed in.
        int hr = QueryObject(obj, (_GUID*)&iid, (void**)&unknown);
        if (hr < 0) {
            _com_issue_error(hr);
        }
        // The query's reference is dropped at once. Only the address is kept, so the comparison
        // leaves the counts unchanged.
        ReleaseObject((void*)unknown);
        return unknown;
    }
    /// <summary>
    /// This zeroes count 4-byte slots and releases nothing they held.
    /// </summary>
    internal static unsafe void ClearArrayElements(INetMapiAttachmentPtr* elements, uint count) {
        for (uint index = 0; index < count; index++) {
            *(int*)((nint)elements + (nint)(index * 4)) = 0;
        }
    }
    internal static unsafe void ReleaseArrayElements(INetMapiAttachmentPtr* elements, uint count) {
        for (uint index = 0; index < count; index++) {
            int* slot = (int*)((nint)elements + (nint)(index * 4));
            int item = *slot;
            // Empty slots are skipped. Each filled slot is zeroed before its Release, so it never
            // points at a released object.
            if (item != 0) {
                *slot = 0;
                ReleaseObject((void*)item);
            }
        }
    }
    internal static unsafe int GetNativeValue(NativeValue* value, char** result) {
        // A null result pointer fails before any string is allocated.
        if (result == null) {
            return -2147467261;
        }
        // SysAllocString makes a new BSTR that the caller must free. If allocation fails, *result
        // is null and E_OUTOFMEMORY is returned.
        char* bstr = SysAllocString(NativeValueGetString(value));
        *(int*)result = (int)bstr;
        return bstr == null ? E_OUTOFMEMORY : 0;
    }
    internal static unsafe int SetNativeValue(NativeValue* value, char* text) {
        // This reports success whatever the assignment does.
        NativeValueAssign(value, text);
        return 0;
    }
}
