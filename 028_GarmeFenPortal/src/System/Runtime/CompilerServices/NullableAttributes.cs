namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The attribute is used to specify nullability of types and type parameters in signature of annotated member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NullableAttribute"/> class.
        /// </summary>
        /// <param name="attributes">Attributes that should be taken by property, event or field.</param>
        public NullableAttribute(byte attributes)
        {
            // One byte is shorthand for the same nullability applying to the whole type.
            NullableFlags = new byte[] { attributes };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NullableAttribute"/> class.
        /// </summary>
        /// <param name="attributes">Attributes that should be taken by property, event or field.</param>
        public NullableAttribute(byte[] attributes)
        {
            // An array gives one flag per type position in order, for example outer type then each
            // generic argument. The array is stored as passed, without a copy.
            NullableFlags = attributes;
        }
    }

    /// <summary>
    /// Specifies the default nullable context used for the type it is defined on.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NullableContextAttribute"/> class.
        /// </summary>
        /// <param name="context">Default value.</param>
        public NullableContextAttribute(byte context)
        {
            // This flag applies to members with no NullableAttribute of their own.
            Flag = context;
        }
    }

    /// <summary>
    /// This attribute is applied by the compiler to indicate which ref safety rules it
    /// verified.  The updated ref safety rules are an opt-in feature, and methods verified
    /// using these rules should not be considered safe by previous compilers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RefSafetyRulesAttribute"/> class.
        /// </summary>
        /// <param name="version">The set of rules that should be used for ref-safety analysis.</param>
        public RefSafetyRulesAttribute(int version)
        {
            // The number names the ref safety rule set the module was checked with.
            this.Version = version;
        }
    }
}
