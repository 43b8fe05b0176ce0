// The types that Module1 points at. Most are opaque and only ever appear behind pointers, so they
// stay empty. A type that code puts on the stack or in a field has the size its offsets need, in
// the 32-bit layout: pointers and handles are 4-byte slots.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _GUID { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _FILETIME { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct _RTL_CRITICAL_SECTION { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct tagVARIANT { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _variant_t { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _bstr_t {
    /// <summary>The shared block: the BSTR at 0, its narrow copy at 4, the reference count at 8.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct Data_t { }
}
/// <summary>A string of the maker's framework: a 4-byte slot holding a UTF-16 string.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct NativeValue { }
/// <summary>The GC handle slot that the language support and other records start with.</summary>
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct gcroot { }
/// <summary>Whether the instance is a module DLL, then the instance handle.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct PostDllMain { }
internal struct PostRawDllMain { }

// Slots of 4 bytes: GC handles of the wrapped System.Net objects and COM interface pointers.
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct AttachmentHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct AttachmentCollectionHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ContentTypeHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct MailMessageHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CredentialCacheHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct NetworkCredentialHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct MailAddressHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct MailAddressCollectionHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct SmtpClientHandle { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct INetCredentialsByHostPtr { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct INetMapiAttachmentPtr { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct INetMapiMessagePtr { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IStringListPtr { }
internal struct CNetAttachmentCollection { }
internal struct CNetCredentialCache { }
internal struct CNetMailAddressCollection { }

internal enum tagSYSKIND { SYS_WIN16, SYS_WIN32, SYS_MAC, SYS_WIN64 }
internal enum tagSmtpStatusCode { }
internal enum __enative_startup_state { __uninitialized, __initializing, __initialized }

internal struct HINSTANCE__ { }
internal struct HKEY__ { }
internal struct HRSRC__ { }
internal struct IUnknown { }
internal struct IDispatch { }
internal struct IErrorInfo { }
internal struct ITypeLib { }
internal struct IConnectionPoint { }
internal struct _EXCEPTION_POINTERS { }
internal struct _SECURITY_ATTRIBUTES { }
internal struct _s__ThrowInfo { }
internal struct tagMSG { }
internal struct tagDISPPARAMS { }
internal struct tagEXCEPINFO { }
internal struct CObject { }
internal struct CException { }
internal struct CCmdTarget { }
internal struct CWinThread { }
internal struct CWinApp { }
internal struct CWnd { }
internal struct CDocument { }
internal struct CDumpContext { }
internal struct CArchive { }
internal struct CPtrArray { }
internal struct CRuntimeClass { }
internal struct CTypeLibCache { }
internal struct AFX_MODULE_STATE { }
internal struct AFX_MAINTAIN_STATE2 { }
internal struct AFX_MSGMAP { }
internal struct AFX_CMDHANDLERINFO { }
internal struct AFX_EVENTSINKMAP { }
internal struct AFX_INTERFACEMAP { }
internal struct AFX_CONNECTIONMAP { }
internal struct AFX_DISPMAP { }
internal struct AFX_OLECMDMAP { }
internal struct CPiApp { }
internal struct CPiCultureInfo { }
internal struct CPiTypeInfoHolder { }
internal struct CPiWriter { }
internal struct CPiReader { }
internal struct CPiComCreator {
    internal struct CRef { }
}
internal struct CPiException {
    internal enum CPiExceptionType { }
}
internal struct ENetMailError { }
internal struct ENetMapiException { }
internal struct EExternal { }
/// <summary>The application object, as large as the host stand-in's CPiApp.</summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CModNetApp { }
internal struct CModNetModule { }
internal struct INetAttachmentImpl { }
internal struct INetAttachmentCollectionImpl { }
internal struct INetContentTypeImpl { }
internal struct INetCredentialCacheImpl { }
internal struct INetCredentialsByHost { }
internal struct INetMailAddressImpl { }
internal struct INetMailAddressCollectionImpl { }
internal struct INetMailMessageImpl { }
internal struct INetMapiAttachment { }
internal struct INetMapiMessage { }
internal struct INetMapiMessageImpl { }
internal struct INetNetworkCredentialImpl { }
internal struct INetSmtpClientImpl { }
internal struct IStringList { }

namespace CrtImplementationDetails {
    /// <summary>Holds the GC handle whose target is the text reported when a load phase fails.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct LanguageSupport { }
    internal static class Progress {
        internal enum State { Uninitialized, Started, Completed }
    }
    internal static class ThisModule { }
}

namespace ATL {
    internal struct CAtlModule { }
    internal struct IAtlStringMgr { }
    internal struct _ATL_CATMAP_ENTRY { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct CComCriticalSection { }
    /// <summary>A critical section followed by its initialized flag at 24.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)] internal struct CComAutoDeleteCriticalSection { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CComBSTR { }
    internal struct CComTypeInfoHolder {
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct stringdispid { }
    }
    /// <summary>The replacement map: the key array, the value array and the count.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct CExpansionVector { }
    /// <summary>An open key handle and the field at 4 that closing clears.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CRegKey { }
    /// <summary>A vtable slot, the replacement map at 4 and its critical section at 16.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 44)] internal struct CRegObject { }
    internal struct CRegParser {
        /// <summary>The position, the size in characters and the buffer.</summary>
        [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct CParseBuffer { }
    }
    internal struct CAtlDllModuleT { }
    internal struct CAtlModuleT { }
    /// <summary>A critical section pointer and whether it is held.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CComCritSecLock { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct CSimpleMap { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CAutoVectorPtr { }
    /// <summary>Temp buffers: the buffer pointer, then the inline space.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 1028)] internal struct CTempCharBuffer1024 { }
    [StructLayout(LayoutKind.Sequential, Size = 260)] internal struct CTempCharBuffer256 { }
    [StructLayout(LayoutKind.Sequential, Size = 260)] internal struct CTempByteBuffer256 { }
    internal struct CStringW { }
    internal struct cm { }
    internal struct IDispatchImplMailError { }
    internal struct CComObjectMailError { }
    internal struct CComAggObjectMailError { }
    internal struct IDispatchImplAttachment { }
    internal struct CComObjectAttachment { }
    internal struct IDispatchImplAttachmentCollection { }
    internal struct CComObjectAttachmentCollection { }
    internal struct IDispatchImplContentType { }
    internal struct CComObjectContentType { }
    internal struct IDispatchImplNetworkCredential { }
    internal struct CComObjectNetworkCredential { }
    internal struct IDispatchImplCredentialCache { }
    internal struct CComObjectCredentialCache { }
    internal struct IDispatchImplCredentialsByHost { }
    internal struct CComObjectMailMessage { }
    internal struct CComAggObjectCredentialCache { }
    internal struct iv { }
    internal struct CComAggObjectMailMessage { }
    internal struct ix { }
    internal struct IDispatchImplMailAddress { }
    internal struct CComObjectMailAddress { }
    internal struct IDispatchImplMailAddressCollection { }
    internal struct CComObjectMailAddressCollection { }
    internal struct IDispatchImplSmtpClient { }
    internal struct CComObjectSmtpClient { }
    internal struct CComAggObjectSmtpClient { }
    internal struct kz { }
    internal struct le { }
    internal struct IDispatchImplMapiAttachment { }
    internal struct CComObjectMapiAttachment { }
    internal struct li { }
    /// <summary>An array: the data, the size, the capacity and the grow-by.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CAtlArray { }
    internal struct IDispatchImplMapiSession { }
    internal struct CSimpleStringA { }
    internal struct CStringA { }
    internal struct IDispatchImplMapi { }
    internal struct CComObjectMapi { }
    internal struct CComObjectMapiSession { }
    internal struct CComAggObjectMapi { }
    internal struct IDispatchImplMapiMessage { }
    internal struct CComObjectMapiMessage { }
}
