/// <summary>
/// Compile-time constants describing the source-control state at build time: a dirty flag as bool
/// and string, branch names, short and full commit identifiers, a commit count and a describe-style
/// tag. Nested classes split the base tag version and the semantic version into string parts. Being
/// const, the values are copied into any code that reads them.
/// </summary>
internal static class ThisAssembly {
    internal static class Git {
        internal const bool IsDirty = true;
        internal const string IsDirtyString = "true";
        internal const string Branch = "master";
        internal const string FullBranch = "$GitFullBranch$";
        internal const string BranchEscaped = "master";
        internal const string Commit = "b442bc5";
        internal const string Sha = "b442bc57c25965c17d6c9c07876dda3c0dadd271";
        internal const string Commits = "165";
        internal const string Tag = "v8.0.272-165-gb442bc5";
        internal const string BaseTag = "v8.0.272";
        internal static class BaseVersion {
            internal const string Major = "8";
            internal const string Minor = "0";
            internal const string Patch = "272";
        }
        internal static class SemVer {
            internal const string Major = "8";
            internal const string Minor = "0";
            internal const string Patch = "437";
            internal const string Label = "";
            internal const string DashLabel = "";
            internal const string Source = "Tag";
        }
    }
}
