namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// These nullability attributes are only read by the compiler's flow analysis; none of them
    /// changes behaviour at run time.
    /// </summary>
    [AttributeUsage(
           AttributeTargets.Property
           | AttributeTargets.Field
           | AttributeTargets.Parameter,
           Inherited = false)]
    sealed class AllowNullAttribute : Attribute
    { }

    [AttributeUsage(
        AttributeTargets.Property
        | AttributeTargets.Field
        | AttributeTargets.Parameter,
        Inherited = false)]
    sealed class DisallowNullAttribute : Attribute
    { }

    [AttributeUsage(
         AttributeTargets.Property
       | AttributeTargets.Field
       | AttributeTargets.Parameter
       | AttributeTargets.ReturnValue,
        Inherited = false)]
    sealed class MaybeNullAttribute : Attribute
    { }

    [AttributeUsage(
         AttributeTargets.Property
       | AttributeTargets.Field
       | AttributeTargets.Parameter
       | AttributeTargets.ReturnValue,
        Inherited = false)]
    sealed class NotNullAttribute : Attribute
    { }

    /// <summary>
    /// The parameter may be null after the call when the method returns the given value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    sealed class MaybeNullWhenAttribute : Attribute
    {
        public MaybeNullWhenAttribute(bool returnValue) => ReturnValue = returnValue;

        public bool ReturnValue { get; }
    }

    /// <summary>
    /// The parameter is known non-null after the call when the method returns the given value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    sealed class NotNullWhenAttribute : Attribute
    {
        public NotNullWhenAttribute(bool returnValue) => ReturnValue = returnValue;

        public bool ReturnValue { get; }
    }

    /// <summary>
    /// The annotated result is non-null whenever the named parameter was non-null; the name must
    /// match the parameter exactly.
    /// </summary>
    [AttributeUsage(
          AttributeTargets.Property
        | AttributeTargets.Parameter
        | AttributeTargets.ReturnValue,
        AllowMultiple = true,
        Inherited = false)]
    sealed class NotNullIfNotNullAttribute : Attribute
    {
        public NotNullIfNotNullAttribute(string parameterName) => ParameterName = parameterName;

        public string ParameterName { get; }
    }

    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    sealed class DoesNotReturnAttribute : Attribute
    { }

    /// <summary>
    /// Flow analysis treats code after the call as unreachable when the argument equals the given
    /// value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    sealed class DoesNotReturnIfAttribute : Attribute
    {
        public DoesNotReturnIfAttribute(bool parameterValue) => ParameterValue = parameterValue;

        public bool ParameterValue { get; }
    }

    /// <summary>
    /// The listed members are non-null once the method or property returns.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method
      | AttributeTargets.Property,
        Inherited = false,
        AllowMultiple = true)]
    sealed class MemberNotNullAttribute : Attribute
    {
        public MemberNotNullAttribute(string member) =>
            Members = new[] { member };

        public MemberNotNullAttribute(params string[] members) =>
            Members = members;

        public string[] Members { get; }
    }

    /// <summary>
    /// The listed members are non-null only when the method returns the given value.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method
      | AttributeTargets.Property,
        Inherited = false,
        AllowMultiple = true)]
    sealed class MemberNotNullWhenAttribute : Attribute
    {
        public MemberNotNullWhenAttribute(bool returnValue, string member)
        {
            ReturnValue = returnValue;
            Members = new[] { member };
        }

        public MemberNotNullWhenAttribute(bool returnValue, params string[] members)
        {
            ReturnValue = returnValue;
            Members = members;
        }

        public bool ReturnValue { get; }

        public string[] Members { get; }
    }
}
