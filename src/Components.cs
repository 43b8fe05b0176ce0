// The component objects: their creators, IUnknown and the helpers that query and hold them.
internal partial class Module1 {
    internal static unsafe int cmp(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int cmq(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int cpj(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int cqm(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int csy(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int csz(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int cta(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int ctb(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int ctc(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int cvr(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int czp(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int czq(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int dej(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int dek(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int del(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int dgx(void* pv, _GUID* riid, void** ppv) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int daf(ic* self, INetCredentialsByHost* source) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int dbz(dl* self, ATL.lh* source) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int dbs(dl* self, INetMapiAttachment* attachment) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe void dbx(dl* elements, uint count) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe void dby(dl* elements, uint count) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int dfr(NativeValue* value, char** result) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
    internal static unsafe int dfs(NativeValue* value, char* text) {
        throw new System.NotImplementedException("issue 4: create the eleven components and hold what they wrap");
    }
}
