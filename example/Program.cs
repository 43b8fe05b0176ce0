// The host's part, as regsvr32 and a COM client would do it: loads the module, registers the
// components, creates and uses them, releases them and unregisters them.
internal static unsafe class Program {
    private static readonly System.Func<int, int>[] registrars = {
        Module1.RegisterAddressComponent, Module1.RegisterContentTypeComponent, Module1.RegisterSmtpClientComponent,
        Module1.RegisterAttachmentComponent, Module1.UnregisterMailComponent, Module1.RegisterMailComponent,
        Module1.RegisterMapiMessageComponent, Module1.RegisterMapiSessionComponent, Module1.RegisterMapiComponent,
        Module1.RegisterNetworkCredentialComponent, Module1.RegisterCredentialCacheComponent,
    };

    private static void Main() {
        System.Console.WriteLine("module object lock count: " + Module1.GetModuleRefCount((ATL.CAtlModule*)Module1.rh));
        System.Console.WriteLine("startup state: " + Module1.__native_startup_state);

        foreach (var register in registrars) {
            Check("register", register(1));
        }
        System.Console.WriteLine("registered ProgIDs: " + string.Join(", ", ProgIds()));

        foreach (var register in registrars) {
            Check("unregister", register(0));
        }
        System.Console.WriteLine("ProgIDs left after unregistering: " + ProgIds().Count);
    }

    private static void Check(string step, int hr) {
        if (hr < 0) {
            throw new System.Runtime.InteropServices.COMException(step + " failed", hr);
        }
    }

    /// <summary>The keys under HKEY_CLASSES_ROOT that name one of this module's components.</summary>
    private static System.Collections.Generic.List<string> ProgIds() {
        var names = new System.Collections.Generic.List<string>();
        char* name = stackalloc char[256];
        _FILETIME written;
        uint length = 256u;
        for (uint index = 0; Module1.RegEnumKeyExW((HKEY__*)unchecked((int)0x80000000u), index, name, &length, null, null, null, &written) == 0; index++) {
            string key = new string(name);
            if (key.StartsWith("Security.")) {
                names.Add(key);
            }
            length = 256u;
        }
        return names;
    }
}
