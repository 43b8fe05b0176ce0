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
