// The module's registrar, ATL's CRegObject and CRegParser: reads a component's registry script from
// its REGISTRY resource, expands the %NAME% replacements and writes the script into the registry, or
// takes it out again. Failures are HRESULTs; a script error is DISP_E_EXCEPTION, as in ATL.
internal partial class Module1 {
    /// <summary>ATL's MAX_VALUE: the longest token of a script, in characters with its terminator.</summary>
    private const int MaxToken = 4096;
    private const int DISP_E_EXCEPTION = -2147352567;
    private const int E_OUTOFMEMORY = -2147024882;
    private const uint KEY_READ_WRITE = 0x2001Fu;
    /// <summary>The root keys a script may name; the index modulo 4 is the offset from HKEY_CLASSES_ROOT.</summary>
    private static readonly string[] rootKeyNames = {
        "HKCR", "HKCU", "HKLM", "HKU", "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE", "HKEY_USERS",
    };

    /// <summary>
    /// CAtlModule::UpdateRegistryFromResourceS: a CRegObject whose map holds the extra entries and
    /// MODULE, the module's path, applies the module's REGISTRY resource `resource`.
    /// </summary>
    internal static unsafe int UpdateRegistryFromResourceS(nint module, uint resource, int bRegister, nint mapEntries) {
        // Lays out the registrar object by hand. Offsets 4, 8 and 12 hold the replacement map: the
        // name array, the text array and the count, as RegisterBuffer reads them. Zeroing all four
        // ints leaves the map empty before any entry is added.
        ATL.CRegObject* registrar = (ATL.CRegObject*)malloc((uint)sizeof(ATL.CRegObject));
        if (registrar == null)
            return E_OUTOFMEMORY;
        *(int*)registrar = 0;
        *(int*)((nint)registrar + 4) = 0;
        *(int*)((nint)registrar + 8) = 0;
        *(int*)((nint)registrar + 12) = 0;
        // AddReplacement and RegisterBuffer enter the critical section at offset 16, so it must be
        // set up before any replacement goes in. A failure here returns before the try, so only
        // the raw memory needs freeing.
        int hr = InitCriticalSectionSafe((ATL.CComCriticalSection*)((nint)registrar + 16));
        if (hr < 0) {
            free(registrar);
            return hr;
        }
        *(byte*)((nint)registrar + 40) = 1;
        // From here on, every return, including an early failure in the entry loop, goes through
        // the finally below, which tears the object down.
        try {
            // _ATL_REGMAP_ENTRY: the name and the text in 4-byte slots; a null name ends the array.
            for (nint entry = mapEntries; entry != 0 && *(int*)entry != 0; entry += 8) {
                // Reads both pointers as 32-bit values, one per 4-byte slot. The first entry that
                // cannot be added ends the whole call with its HRESULT.
                if ((hr = AddReplacement(registrar, (char*)*(int*)entry, (char*)*(int*)(entry + 4))) < 0)
                    return hr;
            }
            char* path = stackalloc char[260];
            // A result equal to the buffer size means the path was cut short, so it fails with a
            // Win32 error rather than using a truncated name. A result of 0 reports the thread's
            // last error.
            uint length = GetModuleFileNameW(AfxGetInstanceHandleHelper(), path, 260u);
            if (length == 0u || length == 260u)
                return length == 0u ? GetLastHResult() : HResultFromWin32(122u);
            // The path goes into quoted script text, so its single quotes are doubled.
            char* quoted = stackalloc char[520];
            // 520 characters cover the worst case: a 259-character path made only of quotes
            // doubles to 518, plus the terminator. For example, C:\O'Neil\x.dll becomes
            // C:\O''Neil\x.dll.
            char* end = quoted;
            for (char* c = path; *c != '\0'; c++) {
                *end++ = *c;
                if (*c == '\'')
                    *end++ = '\'';
            }
            *end = '\0';
            fixed (char* name = "MODULE") {
                // The doubled copy is only the replacement text. RegisterFromResource below is
                // still given the plain path, because it opens that file.
                hr = AddReplacement(registrar, name, quoted);
            }
            return hr < 0 ? hr : RegisterFromResource(registrar, path, resource, bRegister);
        }
        catch (System.OutOfMemoryException) {
            return E_OUTOFMEMORY;
        }
        finally {
            // Runs while the object and its critical section still exist; the critical section is
            // deleted and the memory freed only after it.
            LockedGetRegObjectValue(registrar);
            DeleteAutoCriticalSection((ATL.CComAutoDeleteCriticalSection*)((nint)registrar + 16));
            free(registrar);
        }
    }
    /// <summary>CRegObject::AddReplacement: copies of the name and the text go into the map.</summary>
    private static unsafe int AddReplacement(ATL.CRegObject* registrar, char* name, char* text) {
        // Either pointer null fails with an error HRESULT before anything is allocated.
        if (name == null || text == null)
            return -2147024809;
        // Sizes count characters including the terminator; @new takes bytes, hence the doubling.
        uint nameSize = (uint)lstrlenW(name) + 1u;
        uint textSize = (uint)lstrlenW(text) + 1u;
        char* key = (char*)@new(nameSize * 2u);
        char* value = (char*)@new(textSize * 2u);
        // Only the map update is under the lock; the copies are prepared outside it.
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)registrar + 16));
        // Any failed allocation or copy leaves added at 0, so the map is not touched.
        int added = key != null && value != null && ocscpy_s(key, nameSize, name) && ocscpy_s(value, textSize, text)
            ? AddStringPair((ATL.CSimpleMap*)((nint)registrar + 4), &key, &value) : 0;
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)registrar + 16));
        // On success the map owns both copies. Any failure deletes both and reports E_OUTOFMEMORY,
        // even when a copy rather than an allocation failed.
        if (added != 0)
            return 0;
        delete(key);
        delete(value);
        return E_OUTOFMEMORY;
    }
    /// <summary>CRegObject::RegisterFromResource: the script is the resource's ANSI text, widened.</summary>
    private static unsafe int RegisterFromResource(ATL.CRegObject* registrar, char* fileName, uint resource, int bRegister) {
        // A null handle returns before the try, so the finally never frees a library it did not
        // load.
        HINSTANCE__* instance = LoadLibraryExW(fileName, null, 2u);
        if (instance == null)
            return GetLastHResult();
        // The buffer holder is zero-filled. It is checked for null only after the resource is
        // found, so the finally guards on text != null.
        ATL.CTempCharBuffer1024* text = (ATL.CTempCharBuffer1024*)calloc(1u, (uint)sizeof(ATL.CTempCharBuffer1024));
        try {
            HRSRC__* found;
            fixed (char* type = "REGISTRY") {
                // The integer resource id is passed in the name's place as a pointer value.
                found = FindResourceW(instance, (char*)resource, type);
            }
            // When FindResourceW fails, LoadResource is skipped and its last error is reported.
            void* bytes = found != null ? LoadResource(instance, found) : null;
            if (bytes == null)
                return GetLastHResult();
            uint size = SizeofResource(instance, found);
            // size + 1 wraps to 0 when size is uint.MaxValue, which would leave no room for the
            // terminator.
            if (text == null || size + 1u < size)
                return E_OUTOFMEMORY;
            char* script = AllocateCharBuffer(text, size + 1u);
            // The output capacity is size, not size + 1, so index length always stays free for the
            // terminator written next.
            int length = MultiByteToWideChar(0u, 0u, (sbyte*)bytes, (int)size, script, (int)size);
            if (length == 0)
                return GetLastHResult();
            script[length] = '\0';
            return RegisterBuffer(registrar, script, bRegister);
        }
        finally {
            if (text != null) {
                FreeBufferIfHeap(text);
                free(text);
            }
            FreeLibrary(instance);
        }
    }
    /// <summary>
    /// CRegParser::PreProcessBuffer and RegisterBuffer: replaces each %NAME% by the map's text (%% is a
    /// percent sign; a name not in the map fails), then applies the script one root key at a time. A
    /// root key's part that fails to register is unregistered again.
    /// </summary>
    private static unsafe int RegisterBuffer(ATL.CRegObject* registrar, char* script, int bRegister) {
        ATL.CRegParser.CParseBuffer expanded;
        // Starts the expansion buffer at twice the script's length in characters; AppendParseChars
        // doubles it further if needed.
        InitParseBuffer(&expanded, lstrlenW(script) * 2);
        char* token = stackalloc char[MaxToken];
        try {
            // Offset 8 of the parse buffer is its character array; null there means the first
            // allocation failed.
            int hr = *(int*)((nint)(&expanded) + 8) != 0 ? 0 : E_OUTOFMEMORY;
            for (char* c = script; hr >= 0 && *c != '\0'; c++) {
                // The prefix ++ steps past the '%' before the test. For "%%", c lands on the
                // second '%', which the else branch appends as one literal percent sign.
                if (*c == '%' && *++c != '%') {
                    char* end = FindChar(c, '%');
                    // A missing closing '%' is a script error. A name of 32 or more characters
                    // fails with a different HRESULT before it is copied into the 32-character
                    // token.
                    if (end == null || end - c > 31)
                        return end == null ? DISP_E_EXCEPTION : -2147467259;
                    CopyStringCountChecked(token, 32u, c, (uint)(end - c));
                    char* text = null;
                    EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)registrar + 16));
                    // Case-insensitive linear search. The text == null condition stops at the
                    // first match, so with duplicate names the entry added first wins.
                    for (int index = 0; text == null && index < *(int*)((nint)registrar + 12); index++) {
                        if (lstrcmpiW((char*)*(int*)(*(int*)((nint)registrar + 4) + index * 4), token) == 0)
                            text = (char*)*(int*)(*(int*)((nint)registrar + 8) + index * 4);
                    }
                    LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((nint)registrar + 16));
                    if (text == null)
                        return DISP_E_EXCEPTION;
                    // The replacement text is appended as it is and not scanned again. Setting c
                    // to the closing '%' lets the loop's c++ resume right after it. For example,
                    // in "x%MODULE%y" the next character read is 'y'.
                    hr = AppendParseChars(&expanded, text, lstrlenW(text)) != 0 ? 0 : E_OUTOFMEMORY;
                    c = end;
                }
                else {
                    hr = AppendParseChar(&expanded, c) != 0 ? 0 : E_OUTOFMEMORY;
                }
            }
            // Parsing walks the expanded copy, never the original script.
            char* current = (char*)*(int*)((nint)(&expanded) + 8);
            while (hr >= 0 && *current != '\0') {
                HKEY__* root = null;
                if ((hr = NextToken(&current, token)) < 0)
                    break;
                for (int index = 0; index < rootKeyNames.Length; index++) {
                    if (IsToken(token, rootKeyNames[index]))
                        root = (HKEY__*)(int)(0x80000000u | (uint)(index & 3));
                }
                // Only the first character of the token is checked for '{'.
                if (root == null || (hr = NextToken(&current, token)) < 0 || *token != '{')
                    return hr < 0 ? hr : DISP_E_EXCEPTION;
                // The block's start is kept so that a failed registration can be replayed from the
                // same point as an unregistration, removing what was written.
                char* start = current;
                hr = RegisterSubkeys(&current, token, root, bRegister, 0);
                if (hr < 0 && bRegister != 0) {
                    current = start;
                    // The rollback's result is dropped. hr keeps the original failure, which ends
                    // the loop and is returned.
                    RegisterSubkeys(&current, token, root, 0, 0);
                }
                // Trailing white space must be skipped here: NextToken fails at the end of the
                // script, so the loop has to see the terminator itself.
                SkipWhiteSpace(&current);
            }
            return hr;
        }
        finally {
            FreeParseBuffer(&expanded);
        }
    }
    /// <summary>
    /// CRegParser::RegisterSubkeys: applies the keys of one brace block under `parent`. Registering
    /// creates each key, sets its values and goes into its block; ForceRemove deletes the key's old
    /// tree first, Delete only deletes it. Unregistering goes into a key's block first, then deletes
    /// the key unless it is NoRemove or has subkeys left; below a key that is not there it only
    /// reads on (bRecover).
    /// </summary>
    private static unsafe int RegisterSubkeys(char** current, char* token, HKEY__* parent, int bRegister, int bRecover) {
        // The key handle lives at offset 0. One CRegKey is reused for each sibling in turn:
        // OpenRegKey closes the old handle when a new one opens, and the finally closes the last.
        ATL.CRegKey key = default;
        // Holds a key or value name while token is reused for the tokens that follow it.
        char* name = stackalloc char[MaxToken];
        try {
            int hr = NextToken(current, token);
            while (hr >= 0 && *token != '}') {
                bool remove = true;
                bool tokenDelete = IsToken(token, "Delete");
                // When unregistering, Delete and ForceRemove only consume their keyword; the key
                // name after them is then handled like any other key.
                if (tokenDelete || IsToken(token, "ForceRemove")) {
                    if ((hr = NextToken(current, token)) < 0)
                        break;
                    if (bRegister != 0) {
                        if (FindChar(token, '\\') != null)
                            return DISP_E_EXCEPTION;
                        // The result is ignored, so a key that is not there yet does not stop
                        // registration.
                        RecurseDeleteKey(parent, token);
                        if (tokenDelete) {
                            if ((hr = NextToken(current, token)) >= 0)
                                hr = SkipAssignment(current, token);
                            continue;
                        }
                    }
                }
                // NoRemove changes only unregistration, where it keeps the key or value.
                if (IsToken(token, "NoRemove")) {
                    remove = false;
                    if ((hr = NextToken(current, token)) < 0)
                        break;
                }
                if (IsToken(token, "val")) {
                    if ((hr = NextToken(current, name)) < 0 || (hr = NextToken(current, token)) < 0)
                        break;
                    if (*token != '=')
                        return DISP_E_EXCEPTION;
                    if (bRegister != 0) {
                        ATL.CRegKey values = default;
                        *(int*)&values = (int)parent;
                        hr = AddValue(&values, name, current, token);
                        continue;
                    }
                    // Recovering or NoRemove leaves the value in place. Error 2, the Win32 code
                    // for a name not found, counts as success, so a value already gone is not a
                    // failure.
                    int error = bRecover == 0 && remove ? RegDeleteValueW(parent, name) : 0;
                    hr = error != 0 && error != 2 ? HResultFromWin32((uint)error) : SkipAssignment(current, token);
                    continue;
                }
                if (FindChar(token, '\\') != null)
                    return DISP_E_EXCEPTION;
                if (bRegister != 0) {
                    // Creates the key or opens it if it exists, replacing the handle held by key.
                    int error = OpenRegKey(&key, parent, token, 1);
                    if (error != 0)
                        return HResultFromWin32((uint)error);
                    if ((hr = NextToken(current, token)) >= 0 && *token == '=')
                        hr = AddValue(&key, null, current, token);
                    // A lone '{' opens the child block under the new handle. After the recursion
                    // stops at '}', the token after the block is read. Without a block, token
                    // already holds the next item.
                    if (hr >= 0 && *token == '{' && token[1] == '\0' && (hr = RegisterSubkeys(current, token, (HKEY__*)*(int*)&key, 1, 0)) >= 0)
                        hr = NextToken(current, token);
                    continue;
                }
                // While recovering no key is opened, and 2 stands in so that the key is treated
                // like one that does not exist.
                int opened = bRecover == 0 ? OpenRegKey(&key, parent, token, 0) : 2;
                CopyStringChecked(name, MaxToken, token);
                if ((hr = NextToken(current, token)) < 0 || (hr = SkipAssignment(current, token)) < 0)
                    break;
                if (*token == '{' && token[1] == '\0') {
                    // Under a key that could not be opened, the child block is only parsed
                    // (bRecover = 1), keeping the token stream in step without touching the
                    // registry.
                    hr = RegisterSubkeys(current, token, (HKEY__*)*(int*)&key, 0, opened != 0 ? 1 : 0);
                    if ((hr < 0 && opened == 0) || (hr = NextToken(current, token)) < 0)
                        break;
                }
                // No key is held for this name, so there is nothing to delete.
                if (opened == 2)
                    continue;
                if (opened != 0)
                    return HResultFromWin32((uint)opened);
                uint subkeys = 0u;
                // Counts the subkeys still present after the children were removed. For example,
                // NoRemove CLSID { {guid} } deletes {guid}, and CLSID stays even without NoRemove
                // if other subkeys remain under it.
                RegQueryInfoKeyW((HKEY__*)*(int*)&key, null, null, null, &subkeys, null, null, null, null, null, null, null);
                // The key is closed before RegDeleteKeyW runs on it through the parent.
                int closed = CloseRegKeyWithResult(&key);
                if (closed != 0)
                    return HResultFromWin32((uint)closed);
                int deleted = remove && subkeys == 0u ? RegDeleteKeyW(parent, name) : 0;
                if (deleted != 0)
                    return HResultFromWin32((uint)deleted);
            }
            return hr;
        }
        finally {
            CloseRegKey(&key);
        }
    }
    /// <summary>CRegParser::AddValue: sets the value "s|m|d|b 'text'" after the '=', then reads the next token.</summary>
    private static unsafe int AddValue(ATL.CRegKey* key, char* valueName, char** current, char* token) {
        char* value = stackalloc char[MaxToken];
        int hr = NextToken(current, value);
        // The type must be a single character. OR-ing 0x20 lower-cases an ASCII letter, so "S" and
        // "s" both give 's'.
        char type = value[1] == '\0' ? (char)(value[0] | 0x20) : '\0';
        if (hr >= 0 && type != 's' && type != 'm' && type != 'd' && type != 'b')
            return DISP_E_EXCEPTION;
        if (hr < 0 || (hr = NextToken(current, value)) < 0)
            return hr;
        int error;
        if (type == 's') {
            // Type 1 is REG_SZ.
            error = SetRegistryStringValue(key, valueName, value, 1u);
        }
        else if (type == 'd') {
            uint number;
            // The text is parsed as an unsigned 32-bit number. A parse failure returns its own
            // HRESULT.
            if ((hr = VarUI4FromStr(value, 0u, 0u, &number)) < 0)
                return hr;
            // Type 4 is REG_DWORD, stored as 4 bytes.
            error = RegSetValueExW((HKEY__*)*(int*)key, valueName, 0u, 4u, (byte*)&number, 4u);
        }
        else if (type == 'm') {
            // The strings are separated by the two characters \0; the list ends with two terminators.
            ATL.CTempCharBuffer256* strings = (ATL.CTempCharBuffer256*)malloc((uint)sizeof(ATL.CTempCharBuffer256));
            if (strings == null)
                return E_OUTOFMEMORY;
            *(int*)strings = 0;
            try {
                // Each two-character "\0" shrinks to one character, so the output is never longer
                // than the input, and the 2 extra characters hold the double terminator. For
                // example, "a\0b" (4 characters) becomes a, NUL, b, NUL, NUL, which is 5 of the 6
                // characters.
                char* target = AllocateCharBufferU(strings, (uint)lstrlenW(value) + 2u);
                for (char* source = value; *source != '\0'; source++) {
                    // Reading source[1] stays in bounds, because a final backslash is followed by
                    // the string's terminator.
                    bool separator = source[0] == '\\' && source[1] == '0';
                    *target++ = separator ? '\0' : *source;
                    source += separator ? 1 : 0;
                }
                target[0] = '\0';
                target[1] = '\0';
                // The holder's first slot is the data pointer, which was zeroed before allocation
                // and set by AllocateCharBufferU.
                error = SetRegistryMultiStringValue(key, valueName, (char*)*(int*)strings);
            }
            finally {
                FreeBufferIfHeapU(strings);
                free(strings);
            }
        }
        else {
            // Two hex digits make each byte. For example, "0A1f" gives 0x0A and 0x1F, and an empty
            // value gives zero bytes. An odd digit count fails.
            int count = lstrlenW(value) / 2;
            if ((lstrlenW(value) & 1) != 0)
                return -2147467259;
            ATL.CTempByteBuffer256* binary = (ATL.CTempByteBuffer256*)malloc((uint)sizeof(ATL.CTempByteBuffer256));
            if (binary == null)
                return E_OUTOFMEMORY;
            *(int*)binary = 0;
            try {
                byte* bytes = AllocateByteBufferElements(binary, (uint)count);
                for (int index = 0; index < count; index++) {
                    bytes[index] = (byte)(HexCharToByte(value[2 * index]) << 4 | HexCharToByte(value[2 * index + 1]));
                }
                // Type 3 is REG_BINARY.
                error = RegSetValueExW((HKEY__*)*(int*)key, valueName, 0u, 3u, bytes, (uint)count);
            }
            finally {
                FreeByteBufferIfHeap(binary);
                free(binary);
            }
        }
        // On success the token after the value is read, so the caller sees the next item.
        return error != 0 ? HResultFromWin32((uint)error) : NextToken(current, token);
    }
    /// <summary>CRegParser::SkipAssignment: when `token` is '=', reads past the type and the value.</summary>
    private static unsafe int SkipAssignment(char** current, char* token) {
        // Without '=', token already holds the next item and is left as it is.
        if (*token != '=')
            return 0;
        char* value = stackalloc char[MaxToken];
        int hr = NextToken(current, value);
        if (hr >= 0)
            hr = NextToken(current, value);
        return hr < 0 ? hr : NextToken(current, token);
    }
    /// <summary>
    /// CRegParser::NextToken: a quoted token runs to its closing quote ('' is a quote), any other to
    /// the next white space. Fails at the end of the script.
    /// </summary>
    private static unsafe int NextToken(char** current, char* token) {
        SkipWhiteSpace(current);
        char* c = *current;
        // last leaves room for the terminator, so a token of MaxToken characters or more is a
        // script error.
        char* last = token + MaxToken - 1;
        bool quoted = *c == '\'';
        for (c += quoted ? 1 : 0; *c != '\0' && (quoted ? *c != '\'' || c[1] == '\'' : !IsSpace(*c)); c++) {
            // Inside quotes, '' is copied as one quote: the first quote is skipped and the second
            // kept. For example, 'O''Neil' yields O'Neil.
            c += quoted && *c == '\'' ? 1 : 0;
            if (token == last)
                return DISP_E_EXCEPTION;
            *token++ = *c;
        }
        // An unclosed quote fails, and so does an empty read at the end of the script. An unquoted
        // token that ends at the terminator is accepted.
        if (*c == '\0' && (quoted || c == *current))
            return DISP_E_EXCEPTION;
        *token = '\0';
        *current = c + (quoted ? 1 : 0);
        return 0;
    }
    private static unsafe void SkipWhiteSpace(char** current) {
        while (IsSpace(**current)) {
            (*current)++;
        }
    }
    private static bool IsSpace(char c) {
        // Only these four characters separate tokens.
        return c == ' ' || c == '\t' || c == '\r' || c == '\n';
    }
    private static unsafe bool IsToken(char* token, string word) {
        fixed (char* text = word) {
            // The comparison is case-insensitive and covers the whole token, so "val" does not
            // match "value".
            return lstrcmpiW(token, text) == 0;
        }
    }
    /// <summary>CRegKey::Create or Open: the opened key replaces the one held. Returns a Win32 error.</summary>
    private static unsafe int OpenRegKey(ATL.CRegKey* self, HKEY__* parent, char* name, int create) {
        HKEY__* opened = null;
        uint disposition;
        int error = create != 0
            ? RegCreateKeyExW(parent, name, 0u, null, 0u, KEY_READ_WRITE, null, &opened, &disposition)
            : RegOpenKeyExW(parent, name, 0u, KEY_READ_WRITE, &opened);
        // A failed open keeps the handle already held. The result is a Win32 error code, with 0
        // meaning success.
        if (error == 0) {
            CloseRegKey(self);
            *(int*)self = (int)opened;
        }
        return error;
    }
    /// <summary>CRegKey::RecurseDeleteKey: deletes the key with all below it. Returns a Win32 error.</summary>
    private static unsafe int RecurseDeleteKey(HKEY__* parent, char* name) {
        ATL.CRegKey key = default;
        int error = OpenRegKey(&key, parent, name, 0);
        char* subkey = stackalloc char[256];
        uint length = 256u;
        _FILETIME written;
        // Always enumerates index 0, because each deletion moves the next subkey down to that
        // index. length is reset because each call overwrites it with the name's length.
        while (error == 0 && RegEnumKeyExW((HKEY__*)*(int*)&key, 0u, subkey, &length, null, null, null, &written) == 0) {
            error = RecurseDeleteKey((HKEY__*)*(int*)&key, subkey);
            length = 256u;
        }
        CloseRegKey(&key);
        // When the key cannot be opened, its open error is returned and the delete is not tried.
        return error != 0 ? error : RegDeleteKeyW(parent, name);
    }
    /// <summary>
    /// CRegParser::CParseBuffer::Append: appends nChars characters, doubling the buffer as needed.
    /// FALSE, the buffer unchanged, when the size would overflow or the buffer cannot grow.
    /// </summary>
    internal static unsafe int AppendParseChars(ATL.CRegParser.CParseBuffer* self, char* pch, int nChars) {
        int position = *(int*)self;
        int size = *(int*)((nint)self + 4);
        // needed includes the terminator. A sum that overflows wraps and ends up no larger than
        // position or nChars, which the check catches.
        int needed = position + nChars + 1;
        if (needed <= position || needed <= nChars)
            return 0;
        // Grows when needed reaches the size as well. For example, size 8, position 5 and nChars 3
        // give needed 9, and size doubles to 16.
        if (needed >= size) {
            while (needed >= size) {
                // Stops before a doubling would pass int.MaxValue.
                if (size > int.MaxValue / 2)
                    return 0;
                size *= 2;
            }
            // The new size is in elements of 2 bytes. On failure, the old buffer and fields stay
            // as they were.
            void* grown = ReallocArray((void*)*(int*)((nint)self + 8), (uint)size, 2u);
            if (grown == null)
                return 0;
            *(int*)((nint)self + 8) = (int)grown;
            *(int*)((nint)self + 4) = size;
        }
        char* buffer = (char*)*(int*)((nint)self + 8);
        CopyMemoryChecked(buffer + position, (uint)(size - position) * 2u, pch, (uint)nChars * 2u);
        buffer[position + nChars] = '\0';
        *(int*)self = position + nChars;
        return 1;
    }
    /// <summary>CExpansionVector::ClearReplacements: deletes every name and text, then the arrays.</summary>
    internal static unsafe int ClearReplacements(ATL.CExpansionVector* self) {
        // In this layout the names are at offset 0, the texts at 4 and the count at 8. Each name
        // and text is deleted one by one before the arrays themselves are freed.
        for (int index = 0; index < *(int*)((nint)self + 8); index++) {
            delete((void*)*(int*)(*(int*)self + index * 4));
            delete((void*)*(int*)(*(int*)((nint)self + 4) + index * 4));
        }
        FreeStringArrays((ATL.CSimpleMap*)self);
        return 0;
    }
}
