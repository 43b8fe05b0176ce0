/*
 * winhost: a stand-in for the native host that the module ran in (Windows, its C runtime, MFC and
 * the maker's framework), built into libwinhost.so beside Security.dll. Only the functions that
 * the module calls are here, each doing the real work for a 32-bit layout: every block it hands
 * out lies below 2 GiB, so that its address fits the module's 4-byte slots. Strings are UTF-16.
 */
#define _GNU_SOURCE
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/mman.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
typedef uint16_t wchar16;

static __thread uint32_t last_error;

EXPORT uint32_t GetLastError(void) { return last_error; }

/* ---- The low arena: blocks with a 16-byte header, free blocks on an address-ordered list. ---- */

#define ARENA_SIZE (128u << 20)
#define LOW_LIMIT 0x80000000ul

typedef struct block {
    uint32_t size;      /* payload bytes, a multiple of 16 */
    uint32_t used;
    struct block *next; /* next free block, when free */
} block;

static pthread_mutex_t arena_lock = PTHREAD_MUTEX_INITIALIZER;
static char *arena_base, *arena_top, *arena_end;
static block *free_list;

static int arena_map(void) {
    void *p = MAP_FAILED;
#ifdef MAP_32BIT
    p = mmap(NULL, ARENA_SIZE, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE | MAP_32BIT, -1, 0);
#endif
    for (uintptr_t hint = 0x10000000ul; hint + ARENA_SIZE <= LOW_LIMIT && p == MAP_FAILED; hint += 0x10000000ul)
        p = mmap((void *)hint, ARENA_SIZE, PROT_READ | PROT_WRITE,
                 MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE | MAP_FIXED_NOREPLACE, -1, 0);
    if (p == MAP_FAILED) return 0;
    if ((uintptr_t)p + ARENA_SIZE > LOW_LIMIT) { munmap(p, ARENA_SIZE); return 0; }
    arena_base = arena_top = p;
    arena_end = arena_base + ARENA_SIZE;
    return 1;
}

static void *low_alloc(uint64_t size) {
    if (size > ARENA_SIZE) return NULL;
    uint32_t need = (uint32_t)((size + 15) & ~15ull);
    if (need == 0) need = 16;
    void *result = NULL;
    pthread_mutex_lock(&arena_lock);
    if (arena_base || arena_map()) {
        block **link = &free_list;
        while (*link && (*link)->size < need) link = &(*link)->next;
        block *b = *link;
        if (b) {
            if (b->size >= need + 32) { /* split: the rest stays on the list in b's place */
                block *rest = (block *)((char *)(b + 1) + need);
                rest->size = b->size - need - sizeof(block);
                rest->used = 0;
                rest->next = b->next;
                *link = rest;
                b->size = need;
            } else {
                *link = b->next;
            }
        } else if ((uint64_t)(arena_end - arena_top) >= need + sizeof(block)) {
            b = (block *)arena_top;
            b->size = need;
            arena_top += need + sizeof(block);
        }
        if (b) {
            b->used = 1;
            b->next = NULL;
            result = b + 1;
        }
    }
    pthread_mutex_unlock(&arena_lock);
    if (!result) last_error = 8; /* ERROR_NOT_ENOUGH_MEMORY */
    return result;
}

static void low_free(void *p) {
    if (!p) return;
    block *b = (block *)p - 1;
    pthread_mutex_lock(&arena_lock);
    b->used = 0;
    block *prev = NULL, *next = free_list;
    while (next && next < b) { prev = next; next = next->next; }
    b->next = next;
    if (next && (char *)(b + 1) + b->size == (char *)next) { /* merge with the following block */
        b->size += sizeof(block) + next->size;
        b->next = next->next;
    }
    if (prev && (char *)(prev + 1) + prev->size == (char *)b) { /* and with the preceding one */
        prev->size += sizeof(block) + b->size;
        prev->next = b->next;
    } else if (prev) {
        prev->next = b;
    } else {
        free_list = b;
    }
    pthread_mutex_unlock(&arena_lock);
}

static uint32_t low_size(void *p) { return p ? ((block *)p - 1)->size : 0; }

static void *low_realloc(void *p, uint64_t size, int zero) {
    void *grown = low_alloc(size);
    if (!grown) return NULL;
    uint32_t old = low_size(p);
    if (p) memcpy(grown, p, old < size ? old : size);
    if (zero && size > old) memset((char *)grown + old, 0, size - old);
    low_free(p);
    return grown;
}

EXPORT void *malloc(uint32_t size) { return low_alloc(size); }
EXPORT void free(void *memory) { low_free(memory); }
EXPORT void *calloc(uint32_t count, uint32_t size) {
    uint64_t bytes = (uint64_t)count * size;
    void *p = low_alloc(bytes);
    if (p) memset(p, 0, bytes);
    return p;
}
/* Grows or shrinks a calloc'd block; bytes added at the end are zeroed. */
EXPORT void *_recalloc(void *memory, uint32_t count, uint32_t size) {
    return low_realloc(memory, (uint64_t)count * size, 1);
}
EXPORT void *new(uint32_t size) { return low_alloc(size); }
EXPORT void delete(void *memory) { low_free(memory); }
EXPORT void *AllocateMemory(uint32_t size) { return low_alloc(size); }
EXPORT void FreeMemory(void *memory) { low_free(memory); }
EXPORT void *CoTaskMemAlloc(uint32_t size) { return low_alloc(size); }
EXPORT void *CoTaskMemRealloc(void *memory, uint32_t size) { return low_realloc(memory, size, 0); }
EXPORT void CoTaskMemFree(void *memory) { low_free(memory); }

/* ---- UTF-16 strings and the secure CRT's checked copies (0, EINVAL 22, ERANGE 34, STRUNCATE 80). ---- */

#define TRUNCATE_COUNT 0xFFFFFFFFu
#define S_EINVAL 22
#define S_ERANGE 34
#define S_STRUNCATE 80

EXPORT int lstrlenW(const wchar16 *text) {
    int n = 0;
    if (text) while (text[n]) n++;
    return n;
}

static wchar16 fold(wchar16 c) {
    if ((c >= 'A' && c <= 'Z') || (c >= 0xC0 && c <= 0xDE && c != 0xD7)) return c + 32;
    return c;
}

EXPORT int lstrcmpiW(const wchar16 *first, const wchar16 *second) {
    static const wchar16 empty[1];
    if (!first) first = empty;
    if (!second) second = empty;
    for (;; first++, second++) {
        int a = fold(*first), b = fold(*second);
        if (a != b) return a < b ? -1 : 1;
        if (!a) return 0;
    }
}

/* Steps over one character: a surrogate pair is two units. */
EXPORT wchar16 *CharNextW(wchar16 *current) {
    if (!*current) return current;
    if (current[0] >= 0xD800 && current[0] < 0xDC00 && current[1] >= 0xDC00 && current[1] < 0xE000) return current + 2;
    return current + 1;
}

EXPORT int wcscpy_s(wchar16 *destination, uint32_t size, const wchar16 *source) {
    if (!destination || size == 0) return S_EINVAL;
    if (!source) { destination[0] = 0; return S_EINVAL; }
    uint32_t length = (uint32_t)lstrlenW(source);
    if (length >= size) { destination[0] = 0; return S_ERANGE; }
    memcpy(destination, source, (length + 1) * sizeof(wchar16));
    return 0;
}

EXPORT int wcsncpy_s(wchar16 *destination, uint32_t size, const wchar16 *source, uint32_t count) {
    if (count == 0 && !destination && size == 0) return 0;
    if (!destination || size == 0) return S_EINVAL;
    if (count == 0) { destination[0] = 0; return 0; }
    if (!source) { destination[0] = 0; return S_EINVAL; }
    uint32_t length = 0;
    while (length < count && source[length]) length++;
    int result = 0;
    if (length >= size) {
        if (count != TRUNCATE_COUNT) { destination[0] = 0; return S_ERANGE; }
        length = size - 1;
        result = S_STRUNCATE;
    }
    memcpy(destination, source, length * sizeof(wchar16));
    destination[length] = 0;
    return result;
}

EXPORT int memcpy_s(void *destination, uint32_t destinationSize, const void *source, uint32_t count) {
    if (count == 0) return 0;
    if (!destination) return S_EINVAL;
    if (!source || destinationSize < count) {
        memset(destination, 0, destinationSize);
        return source ? S_ERANGE : S_EINVAL;
    }
    memcpy(destination, source, count);
    return 0;
}

EXPORT int memmove_s(void *destination, uint32_t destinationSize, const void *source, uint32_t count) {
    if (count == 0) return 0;
    if (!destination || !source) return S_EINVAL;
    if (destinationSize < count) return S_ERANGE;
    memmove(destination, source, count);
    return 0;
}

/* ---- BSTRs: a 4-byte byte length, the characters and a terminator; the pointer is past the length. ---- */

static wchar16 *bstr_alloc(const wchar16 *source, uint32_t length) {
    char *block = low_alloc(4 + (uint64_t)length * 2 + 2);
    if (!block) return NULL;
    *(uint32_t *)block = length * 2;
    wchar16 *text = (wchar16 *)(block + 4);
    if (source) memcpy(text, source, length * 2);
    text[length] = 0;
    return text;
}

EXPORT wchar16 *SysAllocString(const wchar16 *source) {
    return source ? bstr_alloc(source, (uint32_t)lstrlenW(source)) : NULL;
}
EXPORT void SysFreeString(wchar16 *bstr) { if (bstr) low_free((char *)bstr - 4); }
EXPORT uint32_t SysStringLen(wchar16 *bstr) { return bstr ? *(uint32_t *)((char *)bstr - 4) / 2 : 0; }

/* A VARIANT: its type at 0, its value at 8. A BSTR it owns is freed; the variant becomes empty. */
EXPORT int VariantClear(void *variant) {
    uint16_t *type = variant;
    if (*type == 8 /* VT_BSTR */) SysFreeString((wchar16 *)(uintptr_t) * (uint32_t *)((char *)variant + 8));
    *type = 0;
    return 0;
}

/* ---- Counts, critical sections. ---- */

EXPORT int InterlockedIncrement(int *addend) { return __atomic_add_fetch(addend, 1, __ATOMIC_SEQ_CST); }
EXPORT int InterlockedDecrement(int *addend) { return __atomic_sub_fetch(addend, 1, __ATOMIC_SEQ_CST); }

/* A 24-byte CRITICAL_SECTION keeps, in its first 4 bytes, a recursive mutex from the low arena. */
static pthread_mutex_t *section_mutex(void *section) { return (pthread_mutex_t *)(uintptr_t) * (uint32_t *)section; }

EXPORT void InitializeCriticalSection(void *section) {
    pthread_mutex_t *mutex = low_alloc(sizeof(pthread_mutex_t));
    pthread_mutexattr_t attributes;
    pthread_mutexattr_init(&attributes);
    pthread_mutexattr_settype(&attributes, PTHREAD_MUTEX_RECURSIVE);
    pthread_mutex_init(mutex, &attributes);
    pthread_mutexattr_destroy(&attributes);
    memset(section, 0, 24);
    *(uint32_t *)section = (uint32_t)(uintptr_t)mutex;
}
EXPORT void EnterCriticalSection(void *section) { pthread_mutex_lock(section_mutex(section)); }
EXPORT void LeaveCriticalSection(void *section) { pthread_mutex_unlock(section_mutex(section)); }
EXPORT void DeleteCriticalSection(void *section) {
    pthread_mutex_t *mutex = section_mutex(section);
    if (!mutex) return;
    pthread_mutex_destroy(mutex);
    low_free(mutex);
    *(uint32_t *)section = 0;
}

/* ---- The loader: modules by path, the first one loaded being the module itself. ---- */

typedef struct module {
    uint32_t references;
    wchar16 *path;
    struct module *next;
} module;

static module *modules, *this_module;

static wchar16 *copy_string(const wchar16 *text) {
    uint32_t length = (uint32_t)lstrlenW(text);
    wchar16 *copy = low_alloc(((uint64_t)length + 1) * 2);
    if (copy) memcpy(copy, text, ((uint64_t)length + 1) * 2);
    return copy;
}

static module *find_module(void *handle) {
    if (!handle) return this_module;
    for (module *m = modules; m; m = m->next)
        if (m == handle) return m;
    return NULL;
}

EXPORT void *LoadLibraryW(const wchar16 *fileName) {
    for (module *m = modules; m; m = m->next)
        if (lstrcmpiW(m->path, fileName) == 0) { m->references++; return m; }
    module *m = low_alloc(sizeof(module));
    if (!m) return NULL;
    m->references = 1;
    m->path = copy_string(fileName);
    m->next = modules;
    modules = m;
    if (!this_module) this_module = m;
    return m;
}

EXPORT void *AfxGetInstanceHandleHelper(void) { return this_module; }

/* Copies the module's path; a short buffer gets what fits, ERROR_INSUFFICIENT_BUFFER and its size. */
EXPORT uint32_t GetModuleFileNameW(void *handle, wchar16 *fileName, uint32_t size) {
    module *m = find_module(handle);
    if (!m) { last_error = 126; /* ERROR_MOD_NOT_FOUND */ return 0; }
    uint32_t length = (uint32_t)lstrlenW(m->path);
    if (size == 0) { last_error = 122; return 0; }
    if (length >= size) {
        memcpy(fileName, m->path, (size - 1) * 2);
        fileName[size - 1] = 0;
        last_error = 122;
        return size;
    }
    memcpy(fileName, m->path, (length + 1) * 2);
    last_error = 0;
    return length;
}

/* ---- DLL start: notifications are recorded in order, pointers encoded with a per-process cookie. ---- */

#define MAX_NOTIFICATIONS 256
static int notifications[MAX_NOTIFICATIONS];
static int notification_count;

static void record(int code) {
    if (notification_count < MAX_NOTIFICATIONS) notifications[notification_count] = code;
    notification_count++;
}

/* The notifications so far, as 10 + reason for InternalDllMain, 20 + reason for RawDllMain and
   30 for _cexit; returns how many there were and copies up to max of them. */
EXPORT int HostNotifications(int *codes, int max) {
    for (int i = 0; i < max && i < notification_count && i < MAX_NOTIFICATIONS; i++) codes[i] = notifications[i];
    return notification_count;
}

EXPORT int AfxIsModuleDll(void) { return 1; }
EXPORT int InternalDllMain(void *instance, uint32_t reason, void *reserved) {
    (void)instance; (void)reserved;
    record(10 + (int)reason);
    return 1;
}
EXPORT int RawDllMain(void *instance, uint32_t reason, void *reserved) {
    (void)instance; (void)reserved;
    record(20 + (int)reason);
    return 1;
}
EXPORT void _cexit(void) {
    fflush(NULL);
    record(30);
}

static uintptr_t cookie;

static uintptr_t pointer_cookie(void) {
    if (!cookie) {
        struct timespec now;
        clock_gettime(CLOCK_MONOTONIC, &now);
        uintptr_t value = ((uintptr_t)now.tv_nsec << 16) ^ (uintptr_t)getpid() ^ (uintptr_t)&now;
        __atomic_compare_exchange_n(&cookie, &(uintptr_t){0}, value | 1, 0, __ATOMIC_SEQ_CST, __ATOMIC_SEQ_CST);
    }
    return cookie;
}
EXPORT void *_encode_pointer(void *pointer) { return (void *)((uintptr_t)pointer ^ pointer_cookie()); }
EXPORT void *_decode_pointer(void *pointer) { return (void *)((uintptr_t)pointer ^ pointer_cookie()); }
EXPORT void *_encoded_null(void) { return _encode_pointer(NULL); }

/* ---- The maker's framework: the application object, NativeValue strings, exceptions. ---- */

/* The application object: a vtable slot, the instance handle, the exit code and its state
   (1 constructed, 2 exited, 0 destroyed). */
typedef struct application {
    uint32_t vtable;
    uint32_t instance;
    int32_t exit_code;
    uint32_t state;
} application;

static application *current_application;

EXPORT application *AppConstruct(application *app) {
    app->vtable = 0;
    app->instance = (uint32_t)(uintptr_t)AfxGetInstanceHandleHelper();
    app->exit_code = 0;
    app->state = 1;
    current_application = app;
    return app;
}
EXPORT int WinAppExitInstance(application *app) {
    app->state = 2;
    return app->exit_code;
}
EXPORT void AppDestruct(application *app) {
    app->state = 0;
    if (current_application == app) current_application = NULL;
}

/* A NativeValue is a 4-byte slot holding a UTF-16 string of its own. */
static const wchar16 empty_text[1];

EXPORT uint32_t *NativeValueConstruct(uint32_t *value) {
    *value = (uint32_t)(uintptr_t)copy_string(empty_text);
    return value;
}
EXPORT uint32_t *NativeValueAssign(uint32_t *value, const wchar16 *text) {
    wchar16 *copy = copy_string(text ? text : empty_text);
    low_free((void *)(uintptr_t)*value);
    *value = (uint32_t)(uintptr_t)copy;
    return value;
}
EXPORT wchar16 *NativeValueGetString(uint32_t *value) { return (wchar16 *)(uintptr_t)*value; }
EXPORT void NativeValueDestruct(uint32_t *value) {
    low_free((void *)(uintptr_t)*value);
    *value = 0;
}

/* Releases an exception object of the framework, which owns its memory. */
EXPORT void ReleaseException(void *exception) { low_free(exception); }

/* ---- Resources and the registry, for the module's registrar. ---- */

/* Decodes one UTF-8 sequence of at most left bytes; an ill-formed one gives U+FFFD for its first byte. */
static uint32_t utf8_decode(const uint8_t *s, int left, int *used) {
    uint32_t c = s[0];
    int n = c < 0x80 ? 0 : c >= 0xC2 && c < 0xE0 ? 1 : c >= 0xE0 && c < 0xF0 ? 2 : c >= 0xF0 && c < 0xF5 ? 3 : -1;
    *used = 1;
    if (n <= 0) return n ? 0xFFFD : c;
    if (n >= left) return 0xFFFD;
    c &= 0x3F >> n;
    for (int i = 1; i <= n; i++) {
        if ((s[i] & 0xC0) != 0x80) return 0xFFFD;
        c = c << 6 | (s[i] & 0x3F);
    }
    if ((n == 2 && c < 0x800) || (n == 3 && (c < 0x10000 || c > 0x10FFFF)) || (c >= 0xD800 && c < 0xE000)) return 0xFFFD;
    *used = n + 1;
    return c;
}

/* The ANSI code page is UTF-8 here. A length of -1 counts the terminator; an output size of 0 asks
   for the length needed. */
EXPORT int MultiByteToWideChar(uint32_t codePage, uint32_t flags, const char *multiByte, int multiByteLength,
                               wchar16 *wideChar, int wideCharLength) {
    (void)flags;
    if ((codePage != 0 /* CP_ACP */ && codePage != 65001 /* CP_UTF8 */) || !multiByte || multiByteLength == 0 ||
        multiByteLength < -1 || wideCharLength < 0 || (wideCharLength && !wideChar)) {
        last_error = 87; /* ERROR_INVALID_PARAMETER */
        return 0;
    }
    int length = multiByteLength == -1 ? (int)strlen(multiByte) + 1 : multiByteLength, count = 0;
    for (int i = 0, used; i < length; i += used) {
        uint32_t c = utf8_decode((const uint8_t *)multiByte + i, length - i, &used);
        int units = c >= 0x10000 ? 2 : 1;
        if (wideCharLength && count + units > wideCharLength) { last_error = 122; /* ERROR_INSUFFICIENT_BUFFER */ return 0; }
        if (wideCharLength && units == 2) {
            wideChar[count] = (wchar16)(0xD800 | (c - 0x10000) >> 10);
            wideChar[count + 1] = (wchar16)(0xDC00 | (c & 0x3FF));
        } else if (wideCharLength) {
            wideChar[count] = (wchar16)c;
        }
        count += units;
    }
    return count;
}

/* Encodes a UTF-16 string as UTF-8 into out; 0 when it does not fit in size bytes with its terminator. */
static int utf8_encode(const wchar16 *text, char *out, size_t size) {
    static const uint8_t lead[5] = {0, 0, 0xC0, 0xE0, 0xF0};
    size_t n = 0;
    for (; *text; text++) {
        uint32_t c = *text;
        if (c >= 0xD800 && c < 0xDC00 && text[1] >= 0xDC00 && text[1] < 0xE000) c = 0x10000 + ((c - 0xD800) << 10) + (*++text - 0xDC00);
        int k = c < 0x80 ? 1 : c < 0x800 ? 2 : c < 0x10000 ? 3 : 4;
        if (n + k >= size) return 0;
        for (int i = k - 1; i > 0; i--, c >>= 6) out[n + i] = (char)(0x80 | (c & 0x3F));
        out[n] = (char)(lead[k] | c);
        n += k;
    }
    out[n] = 0;
    return 1;
}

EXPORT void *LoadLibraryExW(const wchar16 *fileName, void *file, uint32_t flags) {
    (void)flags; /* a data-file load shares the module's record, as a load of a loaded module does */
    if (file) { last_error = 87; return NULL; }
    return LoadLibraryW(fileName);
}

/* A REGISTRY resource: the bytes of <folder of the module's file>/REGISTRY/<id>.rgs. They are read once
   and live as long as the module does, as the resources of a mapped image do. */
typedef struct resource {
    module *owner;
    uint32_t id, size;
    uint8_t *bytes;
    struct resource *next;
} resource;

static resource *resources;

EXPORT int FreeLibrary(void *handle) {
    module *m = handle ? find_module(handle) : NULL;
    if (!m) { last_error = 6; /* ERROR_INVALID_HANDLE */ return 0; }
    if (--m->references) return 1;
    for (module **link = &modules; *link; link = &(*link)->next)
        if (*link == m) { *link = m->next; break; }
    for (resource **link = &resources, *r; (r = *link);) {
        if (r->owner != m) { link = &r->next; continue; }
        *link = r->next;
        low_free(r->bytes);
        low_free(r);
    }
    if (this_module == m) this_module = NULL;
    low_free(m->path);
    low_free(m);
    return 1;
}

EXPORT resource *FindResourceW(void *handle, const wchar16 *name, const wchar16 *type) {
    static const wchar16 registry[] = u"REGISTRY";
    module *m = find_module(handle);
    if (!m) { last_error = 6; return NULL; }
    if ((uintptr_t)type >> 16 == 0 || lstrcmpiW(type, registry) != 0) { last_error = 1813; /* ERROR_RESOURCE_TYPE_NOT_FOUND */ return NULL; }
    last_error = 1814; /* ERROR_RESOURCE_NAME_NOT_FOUND: only numbered resources are kept */
    if ((uintptr_t)name >> 16 != 0) return NULL;
    uint32_t id = (uint32_t)(uintptr_t)name;
    for (resource *r = resources; r; r = r->next)
        if (r->owner == m && r->id == id) return r;
    char path[4096];
    if (!utf8_encode(m->path, path, sizeof path - 32)) return NULL;
    char *slash = strrchr(path, '/');
    snprintf(slash ? slash + 1 : path, 32, "REGISTRY/%u.rgs", id);
    FILE *file = fopen(path, "rb");
    if (!file) return NULL;
    resource *r = NULL;
    long size = fseek(file, 0, SEEK_END) == 0 ? ftell(file) : -1;
    uint8_t *bytes = size >= 0 && size < (long)ARENA_SIZE ? low_alloc((uint64_t)size) : NULL;
    if (bytes && fseek(file, 0, SEEK_SET) == 0 && fread(bytes, 1, (size_t)size, file) == (size_t)size) r = low_alloc(sizeof(resource));
    fclose(file);
    if (!r) { low_free(bytes); return NULL; }
    *r = (resource){m, id, (uint32_t)size, bytes, resources};
    return resources = r;
}

EXPORT void *LoadResource(void *handle, resource *r) {
    (void)handle;
    if (!r) last_error = 6;
    return r ? r->bytes : NULL;
}

EXPORT uint32_t SizeofResource(void *handle, resource *r) {
    (void)handle;
    if (!r) last_error = 6;
    return r ? r->size : 0;
}

/* A DWORD from its decimal text with blanks around it; DISP_E_TYPEMISMATCH or DISP_E_OVERFLOW otherwise. */
EXPORT int32_t VarUI4FromStr(const wchar16 *text, uint32_t lcid, uint32_t flags, uint32_t *result) {
    (void)lcid; (void)flags;
    if (!text || !result) return (int32_t)0x80070057; /* E_INVALIDARG */
    while (*text == ' ' || *text == '\t') text++;
    if (*text == '+') text++;
    if (*text < '0' || *text > '9') return (int32_t)0x80020005;
    uint64_t value = 0;
    for (; *text >= '0' && *text <= '9'; text++)
        if ((value = value * 10 + (*text - '0')) > 0xFFFFFFFFu) return (int32_t)0x8002000A;
    while (*text == ' ' || *text == '\t') text++;
    if (*text) return (int32_t)0x80020005;
    *result = (uint32_t)value;
    return 0;
}

/* The registry: the predefined roots HKEY_CLASSES_ROOT (0x80000000), HKEY_CURRENT_USER,
   HKEY_LOCAL_MACHINE and HKEY_USERS, each a tree of keys sorted by name, compared ignoring case. An
   opened key's handle is a low-memory record on the list of open handles. Handles pass through 4-byte
   slots, so they are compared by their low 32 bits. The functions return Win32 errors. */

typedef struct reg_value {
    wchar16 *name; /* empty for the default value */
    uint32_t type, size;
    uint8_t *data;
    struct reg_value *next;
} reg_value;

typedef struct reg_key {
    wchar16 *name;
    struct reg_key *parent, *children, *next;
    reg_value *values;
    uint64_t written; /* the last write, as a FILETIME */
    uint32_t handles;
    int deleted;      /* unlinked while handles were open: freed when the last one closes */
} reg_key;

typedef struct reg_handle {
    reg_key *key;
    struct reg_handle *next;
} reg_handle;

#define HKEY_CLASSES_ROOT 0x80000000u
#define ROOT_COUNT 4u

static reg_key roots[ROOT_COUNT];
static reg_handle *open_handles;
static pthread_mutex_t registry_lock = PTHREAD_MUTEX_INITIALIZER;

static uint64_t filetime_now(void) {
    struct timespec now;
    clock_gettime(CLOCK_REALTIME, &now);
    return (uint64_t)now.tv_sec * 10000000u + (uint64_t)now.tv_nsec / 100u + 116444736000000000ull;
}

/* Takes the registry's lock and finds the key of a handle: 0, ERROR_INVALID_HANDLE or ERROR_KEY_DELETED. */
static uint32_t reg_lock(void *handle, reg_key **key) {
    uint32_t low = (uint32_t)(uintptr_t)handle;
    pthread_mutex_lock(&registry_lock);
    if (low - HKEY_CLASSES_ROOT < ROOT_COUNT) { *key = &roots[low - HKEY_CLASSES_ROOT]; return 0; }
    for (reg_handle *h = open_handles; h; h = h->next)
        if ((uint32_t)(uintptr_t)h == low) { *key = h->key; return h->key->deleted ? 1018 : 0; }
    return 6;
}

static int32_t reg_unlock(uint32_t error) {
    pthread_mutex_unlock(&registry_lock);
    return (int32_t)error;
}

/* Compares a key's name with the name part of the given length, ignoring case. */
static int name_compare(const wchar16 *name, const wchar16 *part, uint32_t length) {
    for (uint32_t i = 0; i < length; i++) {
        int a = fold(name[i]), b = fold(part[i]);
        if (a != b) return a < b ? -1 : 1;
    }
    return name[length] ? 1 : 0;
}

/* Walks a path of names separated by backslashes down from *key, creating missing keys when asked. */
static uint32_t reg_walk(reg_key **key, const wchar16 *path, int create, uint32_t *disposition) {
    if (disposition) *disposition = 2; /* REG_OPENED_EXISTING_KEY */
    while (path && *path) {
        uint32_t length = 0;
        while (path[length] && path[length] != '\\') length++;
        if (length == 0 || length > 255) return 161; /* ERROR_BAD_PATHNAME */
        reg_key **link = &(*key)->children;
        int order = 1;
        while (*link && (order = name_compare((*link)->name, path, length)) < 0) link = &(*link)->next;
        if (!*link || order != 0) {
            if (!create) return 2; /* ERROR_FILE_NOT_FOUND */
            reg_key *child = low_alloc(sizeof(reg_key));
            wchar16 *name = low_alloc(((uint64_t)length + 1) * 2);
            if (!child || !name) { low_free(child); low_free(name); return 14; /* ERROR_OUTOFMEMORY */ }
            memcpy(name, path, length * 2);
            name[length] = 0;
            *child = (reg_key){name, *key, NULL, *link, NULL, filetime_now(), 0, 0};
            (*key)->written = child->written;
            *link = child;
            if (disposition) *disposition = 1; /* REG_CREATED_NEW_KEY */
        }
        *key = *link;
        path += length;
        if (*path) path++;
    }
    return 0;
}

static uint32_t reg_open(reg_key *key, void **result) {
    reg_handle *h = low_alloc(sizeof(reg_handle));
    if (!h) return 14;
    *h = (reg_handle){key, open_handles};
    open_handles = h;
    key->handles++;
    *result = h;
    return 0;
}

static reg_value **reg_find_value(reg_key *key, const wchar16 *name) {
    reg_value **link = &key->values;
    while (*link && lstrcmpiW((*link)->name, name ? name : empty_text) != 0) link = &(*link)->next;
    return link;
}

static void reg_free_value(reg_value *v) {
    low_free(v->name);
    low_free(v->data);
    low_free(v);
}

static void reg_free_key(reg_key *key) {
    for (reg_value *v = key->values, *next; v; v = next) {
        next = v->next;
        reg_free_value(v);
    }
    low_free(key->name);
    low_free(key);
}

EXPORT int32_t RegCreateKeyExW(void *handle, const wchar16 *subKey, uint32_t reserved, wchar16 *className, uint32_t options,
                               uint32_t access, void *security, void **result, uint32_t *disposition) {
    (void)reserved; (void)className; (void)options; (void)access; (void)security;
    reg_key *key;
    uint32_t error = reg_lock(handle, &key);
    if (!error) error = reg_walk(&key, subKey, 1, disposition);
    if (!error) error = reg_open(key, result);
    return reg_unlock(error);
}

EXPORT int32_t RegOpenKeyExW(void *handle, const wchar16 *subKey, uint32_t options, uint32_t access, void **result) {
    (void)options; (void)access;
    reg_key *key;
    uint32_t error = reg_lock(handle, &key);
    if (!error) error = reg_walk(&key, subKey, 0, NULL);
    if (!error) error = reg_open(key, result);
    return reg_unlock(error);
}

EXPORT int32_t RegCloseKey(void *handle) {
    uint32_t low = (uint32_t)(uintptr_t)handle, error = 6;
    if (low - HKEY_CLASSES_ROOT < ROOT_COUNT) return 0;
    pthread_mutex_lock(&registry_lock);
    for (reg_handle **link = &open_handles, *h; (h = *link); link = &h->next) {
        if ((uint32_t)(uintptr_t)h != low) continue;
        *link = h->next;
        if (--h->key->handles == 0 && h->key->deleted) reg_free_key(h->key);
        low_free(h);
        error = 0;
        break;
    }
    return reg_unlock(error);
}

EXPORT int32_t RegSetValueExW(void *handle, const wchar16 *name, uint32_t reserved, uint32_t type, const uint8_t *data, uint32_t size) {
    (void)reserved;
    reg_key *key;
    uint32_t error = reg_lock(handle, &key);
    if (error || (size && !data)) return reg_unlock(error ? error : 998 /* ERROR_NOACCESS */);
    reg_value **link = reg_find_value(key, name), *v = *link;
    uint8_t *copy = low_alloc(size);
    if (!v && copy && (v = low_alloc(sizeof(reg_value))) && !(v->name = copy_string(name ? name : empty_text))) {
        low_free(v);
        v = NULL;
    }
    if (!copy || !v) {
        low_free(copy);
        return reg_unlock(14);
    }
    if (*link) low_free(v->data);
    else *link = v, v->next = NULL;
    memcpy(copy, data, size);
    v->type = type;
    v->size = size;
    v->data = copy;
    key->written = filetime_now();
    return reg_unlock(0);
}

EXPORT int32_t RegQueryValueExW(void *handle, const wchar16 *name, uint32_t *reserved, uint32_t *type, uint8_t *data, uint32_t *size) {
    (void)reserved;
    reg_key *key;
    uint32_t error = reg_lock(handle, &key);
    reg_value *v = error ? NULL : *reg_find_value(key, name);
    if (error || !v || (data && !size)) return reg_unlock(error ? error : v ? 87 : 2);
    if (type) *type = v->type;
    if (data && *size < v->size) error = 234; /* ERROR_MORE_DATA */
    else if (data) memcpy(data, v->data, v->size);
    if (size) *size = v->size;
    return reg_unlock(error);
}

EXPORT int32_t RegDeleteValueW(void *handle, const wchar16 *name) {
    reg_key *key;
    uint32_t error = reg_lock(handle, &key);
    reg_value **link = error ? NULL : reg_find_value(key, name), *v = link ? *link : NULL;
    if (!v) return reg_unlock(error ? error : 2);
    *link = v->next;
    reg_free_value(v);
    key->written = filetime_now();
    return reg_unlock(0);
}

/* Deletes a key with its values; one that has subkeys is refused (ERROR_ACCESS_DENIED). */
EXPORT int32_t RegDeleteKeyW(void *handle, const wchar16 *subKey) {
    reg_key *key;
    uint32_t error = reg_lock(handle, &key);
    if (!error && (!subKey || !*subKey)) error = 87;
    if (!error) error = reg_walk(&key, subKey, 0, NULL);
    if (!error && key->children) error = 5;
    if (error) return reg_unlock(error);
    reg_key **link = &key->parent->children;
    while (*link != key) link = &(*link)->next;
    *link = key->next;
    key->parent->written = filetime_now();
    if (key->handles) key->deleted = 1;
    else reg_free_key(key);
    return reg_unlock(0);
}

EXPORT int32_t RegEnumKeyExW(void *handle, uint32_t index, wchar16 *name, uint32_t *nameLength, uint32_t *reserved,
                             wchar16 *className, uint32_t *classNameLength, uint64_t *lastWriteTime) {
    (void)reserved;
    reg_key *key;
    uint32_t error = reg_lock(handle, &key);
    if (!error && (!name || !nameLength)) error = 87;
    reg_key *child = error ? NULL : key->children;
    for (uint32_t i = 0; child && i < index; i++) child = child->next;
    uint32_t length = child ? (uint32_t)lstrlenW(child->name) : 0;
    if (error || !child || *nameLength <= length) return reg_unlock(error ? error : child ? 234 : 259 /* ERROR_NO_MORE_ITEMS */);
    memcpy(name, child->name, ((uint64_t)length + 1) * 2);
    *nameLength = length;
    if (className && classNameLength && *classNameLength) className[0] = 0; /* keys have no class here */
    if (classNameLength) *classNameLength = 0;
    if (lastWriteTime) memcpy(lastWriteTime, &child->written, 8);
    return reg_unlock(0);
}

/* Keys have no class names nor security descriptors here; those sizes are 0. */
EXPORT int32_t RegQueryInfoKeyW(void *handle, wchar16 *className, uint32_t *classNameLength, uint32_t *reserved,
                                uint32_t *subKeyCount, uint32_t *maxSubKeyLength, uint32_t *maxClassLength,
                                uint32_t *valueCount, uint32_t *maxValueNameLength, uint32_t *maxValueLength,
                                uint32_t *securityDescriptorLength, uint64_t *lastWriteTime) {
    (void)reserved;
    reg_key *key;
    uint32_t error = reg_lock(handle, &key);
    if (error) return reg_unlock(error);
    /* the subkeys, the longest subkey name, the values, the longest value name and data */
    uint32_t n[5] = {0}, length;
    for (reg_key *c = key->children; c; c = c->next, n[0]++)
        if ((length = (uint32_t)lstrlenW(c->name)) > n[1]) n[1] = length;
    for (reg_value *v = key->values; v; v = v->next, n[2]++) {
        if ((length = (uint32_t)lstrlenW(v->name)) > n[3]) n[3] = length;
        if (v->size > n[4]) n[4] = v->size;
    }
    uint32_t *outs[] = {subKeyCount, maxSubKeyLength, valueCount, maxValueNameLength, maxValueLength};
    for (int i = 0; i < 5; i++)
        if (outs[i]) *outs[i] = n[i];
    if (className && classNameLength && *classNameLength) className[0] = 0;
    if (classNameLength) *classNameLength = 0;
    if (maxClassLength) *maxClassLength = 0;
    if (securityDescriptorLength) *securityDescriptorLength = 0;
    if (lastWriteTime) memcpy(lastWriteTime, &key->written, 8);
    return reg_unlock(0);
}
