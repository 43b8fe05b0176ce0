// The module's registrar: reads a component's registry script and applies it.
internal partial class Module1 {
    internal static unsafe int bzl(nint module, uint resource, int bRegister, nint mapEntries) {
        throw new System.NotImplementedException("issue 3: register and unregister the eleven components");
    }
    internal static unsafe int byd(ATL.CRegParser.CParseBuffer* self, char* pch, int nChars) {
        throw new System.NotImplementedException("issue 3: register and unregister the eleven components");
    }
    internal static unsafe int bxg(ATL.CExpansionVector* self) {
        throw new System.NotImplementedException("issue 3: register and unregister the eleven components");
    }
}
