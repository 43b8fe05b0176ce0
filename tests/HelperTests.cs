/*
 * Checks the module's native helpers one rule each: bounds-checked copies, temporary buffers that
 * move from inline to heap storage, shared BSTR data, path parsing, GUID and HRESULT helpers, and
 * a map of string pairs. HostString makes the strings the native side keeps in host memory, and
 * the test that made them frees them.
 */
using Xunit;

/// <summary>The rules that the module's helpers rest on.</summary>
[Collection("Module")]
public unsafe class HelperTests {
    [Fact]
    public void CheckedCopiesMapTheCrtErrors() {
        char* buffer = (char*)Module1.malloc(16);
        char* text = HostString("abc");
        try {
            // Four characters hold "abc" and its terminator exactly; with room for only three, the
            // next call throws rather than writing less.
            Module1.CopyStringChecked(buffer, 4u, text);
            Assert.Equal("abc", new string(buffer));
            // ERANGE and EINVAL become invalid-argument exceptions.
            Assert.Throws<System.ArgumentException>(() => Module1.CopyStringChecked(buffer, 3u, text));
            Assert.Throws<System.ArgumentException>(() => Module1.CopyStringChecked(null, 4u, text));
            // STRUNCATE is returned, not raised.
            Assert.Equal(80, Module1.CopyStringCountChecked(buffer, 3u, text, uint.MaxValue));
            Assert.Equal("ab", new string(buffer));
            // An explicit count of 3 needs a fourth slot for the terminator, so this call throws
            // instead.
            Assert.Throws<System.ArgumentException>(() => Module1.CopyStringCountChecked(buffer, 3u, text, 3u));
            Assert.Throws<System.ArgumentException>(() => Module1.CopyMemoryChecked(buffer, 4u, text, 6u));
            Assert.Throws<System.ArgumentException>(() => Module1.MoveArrayElements((INetMapiAttachmentPtr*)buffer, null, 1u));
        }
        finally {
            Module1.free(buffer);
            Module1.SysFreeString(text);
        }
    }

    [Fact]
    public void TempBuffersStayInlineUpToTheirLimitAndGoToTheHeapAbove() {
        ATL.CTempCharBuffer1024* chars = (ATL.CTempCharBuffer1024*)Module1.malloc((uint)sizeof(ATL.CTempCharBuffer1024));
        ATL.CTempCharBuffer256* charsU = (ATL.CTempCharBuffer256*)Module1.malloc((uint)sizeof(ATL.CTempCharBuffer256));
        ATL.CTempByteBuffer256* bytes = (ATL.CTempByteBuffer256*)Module1.malloc((uint)sizeof(ATL.CTempByteBuffer256));
        try {
            // The inline storage starts 4 bytes into each object; 1024 bytes hold 512 two-byte
            // characters, so 512 stays inline and 513 goes to the heap.
            Assert.Equal((nint)chars + 4, (nint)Module1.AllocateCharBuffer(chars, 512u));
            Module1.FreeBufferIfHeap(chars);
            Assert.NotEqual((nint)chars + 4, (nint)Module1.AllocateCharBuffer(chars, 513u));
            Module1.FreeBufferIfHeap(chars);
            // The 256-byte variant holds 128 characters inline, and the inline result needs no
            // free before the next call.
            Assert.Equal((nint)charsU + 4, (nint)Module1.AllocateCharBufferU(charsU, 128u));
            Assert.NotEqual((nint)charsU + 4, (nint)Module1.AllocateCharBufferU(charsU, 129u));
            Module1.FreeBufferIfHeapU(charsU);
            Assert.Equal((nint)bytes + 4, (nint)Module1.AllocateByteBufferElements(bytes, 256u));
            Assert.NotEqual((nint)bytes + 4, (nint)Module1.AllocateByteBufferElements(bytes, 257u));
            Module1.FreeByteBufferIfHeap(bytes);
            // A character count whose byte size passes 32 bits is refused with E_INVALIDARG.
            var error = Assert.Throws<System.Runtime.InteropServices.COMException>(() => Module1.AllocateCharBuffer(chars, 0x80000000u));
            Assert.Equal(-2147024809, error.ErrorCode);
        }
        finally {
            Module1.free(chars);
            Module1.free(charsU);
            Module1.free(bytes);
        }
    }

    [Fact]
    public void SharedBstrIsFreedWithItsLastReference() {
        _bstr_t text;
        fixed (char* source = "shared") {
            Module1.AssignBstrFromString(&text, source);
        }
        // The wrapper's first 4 bytes point to its shared data, where the string pointer comes
        // first and the reference count sits at offset 8.
        _bstr_t.Data_t* data = (_bstr_t.Data_t*)*(int*)&text;
        Assert.Equal(1, *(int*)((nint)data + 8));
        Assert.Equal("shared", new string((char*)*(int*)data));
        // With the count raised to 2, the release drops it to 1 and must leave the text in place.
        Module1.InterlockedIncrement((int*)((nint)data + 8));
        Assert.Equal(1u, Module1.ReleaseBstrData(data));
        Assert.Equal("shared", new string((char*)*(int*)data));
        Module1.ReleaseBstrWrapper(&text);
        Assert.Equal(0, *(int*)&text);
    }

    [Fact]
    public void PathsGiveTheirExtensionAndFileName() {
        fixed (char* withExtension = "dir\\b.txt", dotInFolder = "dir.x\\file", path = "C:\\a\\b.txt", empty = "") {
            Assert.Equal(".txt", new string(Module1.FindExtension(withExtension)));
            // "dir.x\\file" is 10 characters, so a dot that appears only in a folder name yields a
            // pointer to the terminator, not null.
            char* none = Module1.FindExtension(dotInFolder);
            Assert.Equal((nint)(dotInFolder + 10), (nint)none);
            Assert.True(Module1.FindExtension(null) == null);
            // The file name starts after the last backslash: in "C:\\a\\b.txt" that is index 5,
            // the 'b'.
            Assert.Equal(5u, Module1.GetFileNameOffset(path));
            Assert.Equal(0u, Module1.GetFileNameOffset(empty));
            Assert.Equal(0u, Module1.GetFileNameOffset(null));
        }
    }

    [Fact]
    public void GuidComparisons() {
        System.Guid unknown = new System.Guid("00000000-0000-0000-c000-000000000046");
        System.Guid other = new System.Guid("00000000-0000-0000-c000-000000000047");
        _GUID* a = (_GUID*)&unknown;
        _GUID* b = (_GUID*)&other;
        Assert.Equal(1, Module1.IsUnknownInterfaceId(a));
        Assert.Equal(0, Module1.IsUnknownInterfaceId(b));
        Assert.Equal(1, Module1.IsEqualGUID(a, a));
        Assert.Equal(0, Module1.IsEqualGUID(a, b));
        Assert.Equal(1, Module1.InlineIsEqualGUID(a, a));
        Assert.Equal(0, Module1.InlineIsEqualGUID(a, b));
    }

    [Fact]
    public void Win32ErrorsBecomeHResults() {
        // A positive code goes into the Win32 facility with the failure bit set, so 5 becomes
        // 0x80070005; 0 and an already failing HRESULT come back unchanged.
        Assert.Equal(unchecked((int)0x80070005), Module1.HResultFromWin32(5u));
        Assert.Equal(0, Module1.HResultFromWin32(0u));
        Assert.Equal(unchecked((int)0x80004005), Module1.HResultFromWin32(0x80004005u));
    }

    [Fact]
    public void StringPairsAreAddedAtTheSameIndex() {
        ATL.CSimpleMap map = default;
        // The map keeps 4-byte slots, so its strings live in host memory.
        char* k1 = HostString("MODULE"), v1 = HostString("a.dll"), k2 = HostString("NAME"), v2 = HostString("b");
        Assert.Equal(1, Module1.AddStringPair(&map, &k1, &v1));
        Assert.Equal(1, Module1.AddStringPair(&map, &k2, &v2));
        // The map is read directly: the key array pointer at offset 0, the value array pointer at
        // 4, the count at 8.
        int* keys = (int*)*(int*)&map;
        int* values = (int*)*(int*)((nint)(&map) + 4);
        Assert.Equal(2, *(int*)((nint)(&map) + 8));
        Assert.Equal("MODULE", new string((char*)keys[0]));
        Assert.Equal("NAME", new string((char*)keys[1]));
        Assert.Equal("b", new string((char*)values[1]));
        // Clearing zeroes the count and the key array pointer; the four strings are still the
        // test's to free.
        Module1.FreeStringArrays(&map);
        Assert.Equal(0, *(int*)((nint)(&map) + 8));
        Assert.Equal(0, *(int*)&map);
        Module1.SysFreeString(k1);
        Module1.SysFreeString(v1);
        Module1.SysFreeString(k2);
        Module1.SysFreeString(v2);
    }

    private static char* HostString(string text) {
        fixed (char* source = text) {
            return Module1.SysAllocString(source);
        }
    }
}
