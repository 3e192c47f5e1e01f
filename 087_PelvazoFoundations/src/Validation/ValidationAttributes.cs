using System;

namespace Pelvazo.Validation
{
    /// <summary>
    /// Marks a property of a model the client edits (a [UsedInTypeScript] type) with the client-side check its
    /// form applies: Template names the validation template (e.g. "invalidDomainName"); AllowNoValidationAttributes
    /// lets the field pass when it carries no further validation attributes (e.g. left empty).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class ValidationAttribute : Attribute
    {
        public string Template { get; set; }

        public bool AllowNoValidationAttributes { get; set; }
    }

    /// <summary>The client form requires a value in the property.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class RequiredAttribute : ValidationAttribute
    {
    }
}
