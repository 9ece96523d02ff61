/// <summary>
/// Holds build metadata as compile-time constants: the configuration name, several version strings,
/// the assembly name, the root namespace and the commit identifier, plus the commit time as a UTC
/// DateTime built from a tick count.
/// </summary>
internal static class ThisAssembly {
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "1.5.2.1";
    internal const string AssemblyInformationalVersion = "1.5.2-release+dba3d90da1";
    internal const string AssemblyName = "Resto.Front.Api.ZaltatoFiscalRegister";
    internal const string AssemblyVersion = "1.5.0.0";
    internal const string GitCommitId = "dba3d90da198b2825f67c3405c2d07d2f6887ed8";
    internal const bool IsPrerelease = true;
    internal const bool IsPublicRelease = false;
    internal const string RootNamespace = "braratro";
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(638760801180000000L, System.DateTimeKind.Utc);
}
