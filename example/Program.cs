// The host's part, as regsvr32 and a COM client would do it: loads the module, registers the
// components, creates and uses them, releases them and unregisters them.
internal static unsafe class Program {
    /// <summary>
    /// Main runs these registrars twice, in this order: first with 1 to register and later with 0
    /// to unregister. Each returns an HRESULT that Check tests.
    /// </summary>
    private static readonly System.Func<int, int>[] registrars = {
        Module1.RegisterAddressComponent, Module1.RegisterContentTypeComponent, Module1.RegisterSmtpClientComponent,
        Module1.RegisterAttachmentComponent, Module1.RegisterMailMessageComponent, Module1.RegisterMailErrorComponent,
        Module1.RegisterMapiMessageComponent, Module1.RegisterMapiSessionComponent, Module1.RegisterMapiComponent,
        Module1.RegisterNetworkCredentialComponent, Module1.RegisterCredentialCacheComponent,
    };

    private static void Main() {
        // This reading is taken before any component exists. It is the baseline for the two
        // readings printed after creation and after release.
        System.Console.WriteLine("module object lock count: " + Module1.GetModuleRefCount((ATL.CAtlModule*)Module1.atlModule));
        System.Console.WriteLine("startup state: " + Module1.__native_startup_state);

        // Every component is registered before any is created. A failing registrar throws through
        // Check and ends Main.
        foreach (var register in registrars) {
            Check("register", register(1));
        }
        // ProgIds keeps only keys that begin with "Security.", so this lists what the registrars
        // added.
        System.Console.WriteLine("registered ProgIDs: " + string.Join(", ", ProgIds()));

        // Each Create returns an object holding exactly one reference, from the creator's query.
        // The release loop below drops that reference.
        void* address = Create(&Module1.CreateMailAddressInstance, Module1.IID_INetMailAddress, "MailAddress");
        // The MailAddress and Attachment wrappers are filled through setters that take the
        // implementation pointer, not the handle.
        Module1.SetMailAddressValue((INetMailAddressImpl*)address, new System.Net.Mail.MailAddress("ann@example.com", "Ann"));
        // Handle reads the slot at +12, so the getter hands back the object the setter just
        // stored.
        Print("MailAddress", Module1.GetMailAddressHandle(Handle<MailAddressHandle>(address)));
        void* contentType = Create(&Module1.CreateContentTypeInstance, Module1.IID_INetContentType, "ContentType");
        Module1.SetContentType(Handle<ContentTypeHandle>(contentType), new System.Net.Mime.ContentType("text/plain; charset=utf-8"));
        Print("ContentType", Module1.GetContentType(Handle<ContentTypeHandle>(contentType)));
        // Nothing configures the SmtpClient, so the port printed is whatever its construction
        // produced.
        void* smtp = Create(&Module1.CreateSmtpClientInstance, Module1.IID_INetSmtpClient, "SmtpClient");
        Print("SmtpClient", "port " + Module1.GetSmtpClient(Handle<SmtpClientHandle>(smtp)).Port);
        void* attachment = Create(&Module1.CreateAttachmentInstance, Module1.IID_INetAttachment, "Attachment");
        Module1.SetAttachmentValue((INetAttachmentImpl*)attachment, System.Net.Mail.Attachment.CreateAttachmentFromString("minutes", "notes.txt"));
        Print("Attachment", Module1.GetAttachment(Handle<AttachmentHandle>(attachment)).Name);
        void* message = Create(&Module1.CreateMailMessageInstance, Module1.IID_INetMailMessage, "MailMessage");
        // MailMessage's final construction already stored a MailMessage and applied its encodings,
        // so the subject is set on that object in place.
        System.Net.Mail.MailMessage mail = Module1.GetMailMessageHandle(Handle<MailMessageHandle>(message));
        mail.Subject = "Quarterly report";
        Print("MailMessage", mail.Subject + ", subject encoding " + mail.SubjectEncoding.WebName);
        // The MailError, MapiSession and Mapi objects are only created, counted and released;
        // nothing reads them.
        void* error = Create(&Module1.CreateMailErrorInstance, Module1.IID_INetMailError, "MailError");
        void* mapiMessage = Create(&Module1.CreateMapiMessageInstance, Module1.IID_INetMapiMessage, "MapiMessage");
        // fixed pins the literal only until the block ends, so the setter can rely on the pointer
        // only during its call.
        fixed (char* subject = "Minutes of the meeting") {
            Check("set the MAPI subject", Module1.SetMapiMessageProperty1((INetMapiMessageImpl*)mapiMessage, subject));
        }
        // The BSTR pointer is held in a 4-byte int, matching the 32-bit pointer slots the
        // components write through.
        int bstr = 0;
        // GetNativeValue allocates a fresh BSTR with SysAllocString, so this caller owns it.
        Check("get the MAPI subject", Module1.GetMapiMessageProperty1((INetMapiMessageImpl*)mapiMessage, (char**)&bstr));
        Print("MapiMessage", "subject " + new string((char*)bstr));
        // new string has already copied the characters, so the BSTR can be freed right after
        // printing.
        Module1.SysFreeString((char*)bstr);
        void* session = Create(&Module1.CreateMapiSessionInstance, Module1.IID_INetMapiSession, "MapiSession");
        void* mapi = Create(&Module1.CreateMapiInstance, Module1.IID_INetMapi, "Mapi");
        void* credential = Create(&Module1.CreateNetworkCredentialInstance, Module1.IID_INetNetworkCredential, "NetworkCredential");
        Module1.SetNetworkCredentialValue((INetNetworkCredentialImpl*)credential, new System.Net.NetworkCredential("ann", "secret"));
        Print("NetworkCredential", Module1.GetCredentialHandle(Handle<NetworkCredentialHandle>(credential)).UserName);
        void* cache = Create(&Module1.CreateCredentialCacheInstance, Module1.IID_INetCredentialCache, "CredentialCache");
        var server = new System.Uri("smtp://mail.example.com");
        // The cache receives the same NetworkCredential object the credential component wraps,
        // keyed by this URI and the Basic scheme.
        Module1.GetCredentialCache(Handle<CredentialCacheHandle>(cache)).Add(server, "Basic", Module1.GetCredentialHandle(Handle<NetworkCredentialHandle>(credential)));
        // The lookup uses the same URI and scheme, so it returns that credential and prints its
        // user name, ann.
        Print("CredentialCache", "Basic for " + server.Host + ": " + Module1.GetCredentialCache(Handle<CredentialCacheHandle>(cache)).GetCredential(server, "Basic").UserName);
        // CreateComponent called IncrementModuleRefCount once for each of the eleven creations, so
        // this reading reflects them.
        System.Console.WriteLine("module object lock count with the components alive: " + Module1.GetModuleRefCount((ATL.CAtlModule*)Module1.atlModule));

        // Each object receives exactly one Release, through vtable slot 2. That takes its count
        // from 1 to 0, and DestroyComponent frees its handle, its module lock and its memory.
        foreach (void* component in new[] { (nint)address, (nint)contentType, (nint)smtp, (nint)attachment, (nint)message, (nint)error, (nint)mapiMessage, (nint)session, (nint)mapi, (nint)credential, (nint)cache }) {
            // The object's first 4 bytes are its vtable pointer.
            void** vtable = (void**)*(int*)component;
            ((delegate*<void*, uint>)vtable[2])(component);
        }
        // DestroyComponent has decremented the module count once per destroyed object.
        System.Console.WriteLine("module object lock count after releasing them: " + Module1.GetModuleRefCount((ATL.CAtlModule*)Module1.atlModule));

        // Passing 0 asks each registrar to remove what its call with 1 wrote.
        foreach (var register in registrars) {
            Check("unregister", register(0));
        }
        // The same "Security." filter is applied again, so only keys left behind by unregistration
        // are counted.
        System.Console.WriteLine("ProgIDs left after unregistering: " + ProgIds().Count);
    }

    /// <summary>Creates a component as a COM client would, asking for its own interface.</summary>
    private static void* Create(delegate*<void*, _GUID*, void**, int> create, System.Guid iid, string name) {
        // The out slot is a 4-byte int because interface pointers here are 32-bit.
        int component = 0;
        // A null pv means there is no outer unknown, so the plain object is built. riid points at
        // the copy of iid on this frame.
        Check("create " + name, create(null, (_GUID*)&iid, (void**)&component));
        System.Console.WriteLine("created " + name);
        return (void*)component;
    }

    /// <summary>The GC handle of the wrapped object, at +12 of a wrapper component.</summary>
    private static T* Handle<T>(void* component) where T : unmanaged {
        // The offset is a byte count: an object at 0x1000 has its handle slot at 0x100C.
        return (T*)((nint)component + 12);
    }

    private static void Print(string name, object value) {
        // String concatenation calls value.ToString, so that method decides what is printed.
        System.Console.WriteLine("  " + name + " holds: " + value);
    }

    private static void Check(string step, int hr) {
        // Only negative HRESULTs count as failures; zero and positive success codes pass.
        if (hr < 0) {
            throw new System.Runtime.InteropServices.COMException(step + " failed", hr);
        }
    }

    /// <summary>The keys under HKEY_CLASSES_ROOT that name one of this module's components.</summary>
    private static System.Collections.Generic.List<string> ProgIds() {
        var names = new System.Collections.Generic.List<string>();
        // The 256-char stack buffer receives each key name. RegEnumKeyExW null-terminates it, and
        // new string(char*) stops at that null.
        char* name = stackalloc char[256];
        _FILETIME written;
        // length is in/out: the buffer size goes in and the name's length comes back, so it is
        // reset before every call.
        uint length = 256u;
        // The loop ends at the first nonzero return. That is the end of the keys, or any error,
        // such as a name too long for the buffer.
        for (uint index = 0; Module1.RegEnumKeyExW((HKEY__*)unchecked((int)0x80000000u), index, name, &length, null, null, null, &written) == 0; index++) {
            string key = new string(name);
            // string.StartsWith(string) compares using the current culture.
            if (key.StartsWith("Security.")) {
                names.Add(key);
            }
            // Without this reset, the next call would see the previous name's length as the buffer
            // size.
            length = 256u;
        }
        return names;
    }
}
