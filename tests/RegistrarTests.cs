// The module's registrar: the eleven components' scripts, and the script rules on scripts of their own.
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

[Collection("Module")]
public unsafe class RegistrarTests {
    /// <summary>
    /// Predefined root keys, which Open casts straight to HKEY__*.
    /// </summary>
    private const uint HKCR = 0x80000000u, HKCU = 0x80000001u;
    private const int DISP_E_EXCEPTION = unchecked((int)0x80020009);
    private const int E_FAIL = unchecked((int)0x80004005);

    /// <summary>The host's value reader, which the module itself never calls.</summary>
    [DllImport("winhost")]
    private static extern int RegQueryValueExW(void* key, char* name, uint* reserved, uint* type, byte* data, uint* size);

    /// <summary>
    /// The path that each InprocServer32 default must hold and that %MODULE% must expand to.
    /// </summary>
    private static readonly string module = typeof(Module1).Assembly.Location;

    [Fact]
    public void RegistersAndUnregistersTheElevenComponents() {
        // Registrars and names are parallel arrays; each registrar takes 1 to register and 0 to
        // unregister, and returns 0 on success.
        System.Func<int, int>[] registrars = {
            Module1.RegisterAddressComponent, Module1.RegisterContentTypeComponent, Module1.RegisterSmtpClientComponent,
            Module1.RegisterAttachmentComponent, Module1.RegisterMailMessageComponent, Module1.RegisterMailErrorComponent,
            Module1.RegisterMapiMessageComponent, Module1.RegisterMapiSessionComponent, Module1.RegisterMapiComponent,
            Module1.RegisterNetworkCredentialComponent, Module1.RegisterCredentialCacheComponent,
        };
        string[] names = {
            "MailAddress", "ContentType", "SmtpClient", "Attachment", "MailMessage", "MailError",
            "MapiMessage", "MapiSession", "Mapi", "NetworkCredential", "CredentialCache",
        };
        var clsids = new string[names.Length];
        foreach (var register in registrars) {
            Assert.Equal(0, register(1));
        }
        for (int i = 0; i < names.Length; i++) {
            // The CLSID is found through the ProgID, so the ProgID key and the CLSID key are
            // checked against each other.
            clsids[i] = ReadString(HKCR, "Security." + names[i] + "\\CLSID", null);
            Assert.Matches("^\\{[0-9A-F]{8}(-[0-9A-F]{4}){3}-[0-9A-F]{12}\\}$", clsids[i]);
            string key = "CLSID\\" + clsids[i];
            Assert.Equal(names[i] + " Class", ReadString(HKCR, key, null));
            Assert.Equal("Security." + names[i], ReadString(HKCR, key + "\\ProgID", null));
            Assert.Equal(module, ReadString(HKCR, key + "\\InprocServer32", null));
            Assert.Equal("Both", ReadString(HKCR, key + "\\InprocServer32", "ThreadingModel"));
        }
        // No two components may share a CLSID, or removing one would take the other's key.
        Assert.Equal(names.Length, clsids.Distinct().Count());

        foreach (var register in registrars) {
            Assert.Equal(0, register(0));
        }
        for (int i = 0; i < names.Length; i++) {
            Assert.False(KeyExists(HKCR, "Security." + names[i]));
            Assert.False(KeyExists(HKCR, "CLSID\\" + clsids[i]));
        }
        // The shared CLSID root must survive all eleven removals.
        Assert.True(KeyExists(HKCR, "CLSID"));
    }

    [Fact]
    public void ExpandsReplacementsAndFailsOnAnUnknownOne() {
        // The map names EXTRA while the script writes %Extra%, so the test passes only if
        // replacement names match regardless of case.
        nint entries = MapEntry("EXTRA", "extra");
        try {
            using (new Script(901, "HKCU { NoRemove Software { ForceRemove RegistrarTest = s '%MODULE%' { val Text = s '100%% %Extra%' } } }")) {
                // Without a map the replacement cannot be expanded, and the failed call leaves no
                // partial key behind.
                Assert.Equal(DISP_E_EXCEPTION, Module1.UpdateRegistryFromResourceS(Module1.atlModule, 901u, 1, 0));
                Assert.False(KeyExists(HKCU, "Software\\RegistrarTest"));

                Assert.Equal(0, Module1.UpdateRegistryFromResourceS(Module1.atlModule, 901u, 1, entries));
                Assert.Equal(module, ReadString(HKCU, "Software\\RegistrarTest", null));
                // %% yields one percent sign, and %Extra% yields the mapped text.
                Assert.Equal("100% extra", ReadString(HKCU, "Software\\RegistrarTest", "Text"));

                // Unregistering removes the ForceRemove key but keeps Software, which the script
                // marks NoRemove.
                Assert.Equal(0, Module1.UpdateRegistryFromResourceS(Module1.atlModule, 901u, 0, entries));
                Assert.False(KeyExists(HKCU, "Software\\RegistrarTest"));
                Assert.True(KeyExists(HKCU, "Software"));
            }
        }
        finally {
            Module1.free((void*)entries);
        }
    }

    [Fact]
    public void ForceRemoveReplacesTheKeysOldTree() {
        // Script 902 builds an old tree: a default value, a plain value, and a subkey with a value
        // of its own.
        using (new Script(902, "HKCU { NoRemove Software { RegistrarTest = s 'old' { val Stale = s 'x' Old { val Deep = d 1 } } } }"))
        using (new Script(903, "HKCU { NoRemove Software { ForceRemove RegistrarTest { val Fresh = s 'new' } } }")) {
            Assert.Equal(0, Module1.UpdateRegistryFromResourceS(Module1.atlModule, 902u, 1, 0));
            Assert.True(KeyExists(HKCU, "Software\\RegistrarTest\\Old"));

            // ForceRemove deletes the existing key and everything below it before writing, so only
            // Fresh is left; not even the old default value survives.
            Assert.Equal(0, Module1.UpdateRegistryFromResourceS(Module1.atlModule, 903u, 1, 0));
            Assert.Equal("new", ReadString(HKCU, "Software\\RegistrarTest", "Fresh"));
            Assert.Null(ReadString(HKCU, "Software\\RegistrarTest", null));
            Assert.Null(ReadString(HKCU, "Software\\RegistrarTest", "Stale"));
            Assert.False(KeyExists(HKCU, "Software\\RegistrarTest\\Old"));

            Assert.Equal(0, Module1.UpdateRegistryFromResourceS(Module1.atlModule, 903u, 0, 0));
            Assert.False(KeyExists(HKCU, "Software\\RegistrarTest"));
        }
    }

    [Fact]
    public void WritesNumberMultiStringAndBinaryValues() {
        // In the verbatim string, \0 stays two characters, which the registrar reads as the
        // separator of the multi-string value.
        const string values = @"HKCU { NoRemove Software { RegistrarTest {
            val Number = d '4294967295' val List = m 'one\0two' val Bytes = b '00FFa1' val 'It''s' = s 'a ''quoted'' text' } } }";
        using (new Script(904, values))
        using (new Script(905, "HKCU { NoRemove Software { RegistrarTest2 { val Odd = b 'ABC' } } }")) {
            Assert.Equal(0, Module1.UpdateRegistryFromResourceS(Module1.atlModule, 904u, 1, 0));
            uint type;
            // 4294967295 fills all 32 bits, so the stored value is four 0xFF bytes.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, Read(HKCU, "Software\\RegistrarTest", "Number", out type));
            Assert.Equal(4u, type);
            // Each part is stored in UTF-16 with its terminator, plus one more terminator that
            // ends the list.
            Assert.Equal(System.Text.Encoding.Unicode.GetBytes("one\0two\0\0"), Read(HKCU, "Software\\RegistrarTest", "List", out type));
            Assert.Equal(7u, type);
            // Hex digits are read in pairs, and lowercase digits are accepted: 00FFa1 becomes 00,
            // FF, A1.
            Assert.Equal(new byte[] { 0x00, 0xFF, 0xA1 }, Read(HKCU, "Software\\RegistrarTest", "Bytes", out type));
            Assert.Equal(3u, type);
            // A doubled single quote stands for one quote, in value names as in text.
            Assert.Equal("a 'quoted' text", ReadString(HKCU, "Software\\RegistrarTest", "It's"));

            // An odd count of hex digits fails, and what the script had written is taken out again.
            Assert.Equal(E_FAIL, Module1.UpdateRegistryFromResourceS(Module1.atlModule, 905u, 1, 0));
            Assert.False(KeyExists(HKCU, "Software\\RegistrarTest2"));

            Assert.Equal(0, Module1.UpdateRegistryFromResourceS(Module1.atlModule, 904u, 0, 0));
            Assert.False(KeyExists(HKCU, "Software\\RegistrarTest"));
        }
    }

    [Fact]
    public void DeletesKeysAndFailsOnAMissingResource() {
        // Script 906 comes to about 1285 characters, 1200 of them in the value X.
        using (new Script(906, "HKCU { NoRemove Software { RegistrarTest { Gone { Child { val X = s '" + new string('x', 1200) + "' } } Kept } } }"))
        using (new Script(907, "HKCU { NoRemove Software { NoRemove RegistrarTest { Delete Gone } } }")) {
            Assert.Equal(0, Module1.UpdateRegistryFromResourceS(Module1.atlModule, 906u, 1, 0));
            Assert.True(KeyExists(HKCU, "Software\\RegistrarTest\\Gone\\Child"));
            // A missing resource after a script too long for the inline buffer frees nothing a second time.
            Assert.Equal(unchecked((int)0x80070716), Module1.UpdateRegistryFromResourceS(Module1.atlModule, 999u, 1, 0));
            // A block freed twice could be handed out by two of these calls; eight distinct
            // 2600-byte blocks, room for script 906 at two bytes a character, show that none was.
            var blocks = Enumerable.Range(0, 8).Select(_ => (nint)Module1.malloc(2600u)).ToList();
            Assert.Equal(blocks.Count, blocks.Distinct().Count());
            blocks.ForEach(block => Module1.free((void*)block));

            // Delete removes Gone with its Child, while the sibling Kept and the NoRemove parent
            // stay.
            Assert.Equal(0, Module1.UpdateRegistryFromResourceS(Module1.atlModule, 907u, 1, 0));
            Assert.False(KeyExists(HKCU, "Software\\RegistrarTest\\Gone"));
            Assert.True(KeyExists(HKCU, "Software\\RegistrarTest\\Kept"));

            // Script 906 does not mark RegistrarTest NoRemove, so unregistering with it removes
            // the key and the Kept left under it.
            Assert.Equal(0, Module1.UpdateRegistryFromResourceS(Module1.atlModule, 906u, 0, 0));
            Assert.False(KeyExists(HKCU, "Software\\RegistrarTest"));
        }
    }

    /// <summary>
    /// A script of the test's own, as REGISTRY resource n beside Security.dll. Each script has its own
    /// number: the host reads a module's resource once and keeps it while the module is loaded.
    /// </summary>
    private sealed class Script : System.IDisposable {
        private readonly string path;
        internal Script(int n, string text) {
            // The file is named by its resource number and placed in a REGISTRY folder beside the
            // module.
            path = Path.Combine(Path.GetDirectoryName(module), "REGISTRY", n + ".rgs");
            File.WriteAllText(path, text);
        }
        public void Dispose() {
            File.Delete(path);
        }
    }

    /// <summary>An _ATL_REGMAP_ENTRY array in one host block: the entry, the null entry, then the strings.</summary>
    private static nint MapEntry(string name, string text) {
        // Two 8-byte entries come first, then both strings with terminators: for EXTRA and extra
        // that is 16 + (5 + 5 + 2) × 2 = 40 bytes.
        int* block = (int*)Module1.malloc((uint)(16 + (name.Length + text.Length + 2) * 2));
        // block + 4 counts ints, so the characters start 16 bytes in, right after the zero entry.
        char* chars = (char*)(block + 4);
        block[0] = (int)chars;
        block[1] = (int)(chars + name.Length + 1);
        block[2] = block[3] = 0;
        foreach (char c in name + "\0" + text + "\0") {
            *chars++ = c;
        }
        // The caller frees the whole map with one Module1.free.
        return (nint)block;
    }

    private static HKEY__* Open(uint root, string path) {
        HKEY__* key;
        fixed (char* subKey = path) {
            // A key that cannot be opened gives null, so a missing key reads as a result rather
            // than an error.
            return Module1.RegOpenKeyExW((HKEY__*)root, subKey, 0u, 0x20019u, &key) == 0 ? key : null;
        }
    }

    private static bool KeyExists(uint root, string path) {
        HKEY__* key = Open(root, path);
        // Existence needs both the open and the close to succeed, and the key is not left open.
        return key != null && Module1.RegCloseKey(key) == 0;
    }

    /// <summary>A value's data and type; null when the key or the value is missing.</summary>
    private static byte[] Read(uint root, string path, string name, out uint type) {
        HKEY__* key = Open(root, path);
        uint size = 0u, valueType = 0u;
        byte[] data = null;
        fixed (char* valueName = name) {
            // The first query has no buffer and only learns the size; a missing key or value
            // leaves data null.
            if (key != null && RegQueryValueExW(key, valueName, null, null, null, &size) == 0) {
                data = new byte[size];
                fixed (byte* bytes = data) {
                    // The second query fills a buffer of exactly that size, so it must succeed.
                    Assert.Equal(0, RegQueryValueExW(key, valueName, null, &valueType, bytes, &size));
                }
            }
        }
        if (key != null) {
            Module1.RegCloseKey(key);
        }
        type = valueType;
        return data;
    }

    private static string ReadString(uint root, string path, string name) {
        byte[] data = Read(root, path, name, out uint type);
        // Only type 1 counts as a string here; a value of any other type fails the assertion
        // instead of being decoded.
        Assert.True(data == null || type == 1u);
        // TrimEnd drops the stored terminator along with any further trailing nulls.
        return data == null ? null : System.Text.Encoding.Unicode.GetString(data).TrimEnd('\0');
    }
}
