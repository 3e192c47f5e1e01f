#nullable enable
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// RefSafetyRulesAttribute
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : global::System.Attribute
    {
        /// <summary>
        /// The version of the ref safety rules the module was compiled under.
        /// </summary>
        public readonly int Version;

        /// <summary>
        /// Initializes a new instance of the <see cref="RefSafetyRulesAttribute"/> class.
        /// </summary>
        public RefSafetyRulesAttribute(int version) =>
            this.Version = version;
    }
}
#nullable restore
