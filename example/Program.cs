// The host's part: loads the module and prints what its start set up.
internal static class Program {
    private static unsafe void Main() {
        System.Console.WriteLine("module object lock count: " + Module1.GetModuleRefCount((ATL.CAtlModule*)Module1.rh));
        System.Console.WriteLine("startup state: " + Module1.__native_startup_state);
    }
}
