namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Compiler support for net48 (nullable analysis): the parameter is not null when the method returns the given
    /// value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
    internal sealed class NotNullWhenAttribute : Attribute
    {
        public NotNullWhenAttribute(bool returnValue) => ReturnValue = returnValue;

        public bool ReturnValue { get; }
    }
}
