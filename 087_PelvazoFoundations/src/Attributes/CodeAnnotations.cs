using System;

namespace Pelvazo.Attributes
{
    // Code-analysis annotations in the JetBrains style: they only document intent for readers and
    // analysers, and nothing reads them at run time.

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event |
                    AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.GenericParameter)]
    public sealed class NotNullAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event |
                    AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.GenericParameter)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }

    /// <summary>The elements of the annotated collection, or the result of the annotated task, are never null.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class ItemNotNullAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class ItemCanBeNullAttribute : Attribute
    {
    }

    /// <summary>The annotated delegate parameter is invoked, or the enumerable enumerated, before the method returns.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InstantHandleAttribute : Attribute
    {
        /// <summary>The delegate returns a task that the method awaits before it returns.</summary>
        public bool RequireAwait { get; set; }
    }

    /// <summary>The method (or property getter) has no side effects.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class PureAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class MustUseReturnValueAttribute : Attribute
    {
        public MustUseReturnValueAttribute()
        {
        }

        public MustUseReturnValueAttribute(string justification)
        {
            Justification = justification;
        }

        public string? Justification { get; }
    }

    /// <summary>The caller owns the returned or constructed object and must dispose it.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor |
                    AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class MustDisposeResourceAttribute : Attribute
    {
    }

    /// <summary>Input-output contract of a method, such as "null =&gt; null; notnull =&gt; notnull".</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContractAnnotationAttribute : Attribute
    {
        public ContractAnnotationAttribute(string contract)
        {
            Contract = contract;
        }

        public string Contract { get; }
    }

    /// <summary>The symbol is used without an explicit reference, e.g. by reflection or serialisation.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
        public UsedImplicitlyAttribute()
        {
        }

        public UsedImplicitlyAttribute(string justification)
        {
            Justification = justification;
        }

        public string? Justification { get; }
    }

    /// <summary>The symbol is part of a public API and may have no callers in this code base.</summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class PublicAPIAttribute : Attribute
    {
    }

    /// <summary>Values of the type are compared with Equals, not with == or !=.</summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class CannotApplyEqualityOperatorAttribute : Attribute
    {
    }

    /// <summary>The string parameter names an MVC controller.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
    public sealed class AspMvcControllerAttribute : Attribute
    {
    }

    /// <summary>The string parameter names an MVC action.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
    public sealed class AspMvcActionAttribute : Attribute
    {
    }

    /// <summary>The string parameter is a path to a file or folder of the web application.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class PathReferenceAttribute : Attribute
    {
    }

    /// <summary>The parameter must be given: a null argument is a caller's fault.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class RequiredAttribute : Attribute
    {
    }

    /// <summary>Names a parameter that a method deliberately does not check, and says why.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class SuppressParameterCheckAttribute : Attribute
    {
        public SuppressParameterCheckAttribute(string parameterName, string reason)
        {
            ParameterName = parameterName;
            Reason = reason;
        }

        public string ParameterName { get; }
        public string Reason { get; }
    }
}
