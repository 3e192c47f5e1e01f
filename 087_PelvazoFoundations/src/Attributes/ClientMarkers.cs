using System;

namespace Pelvazo.Attributes
{
    /// <summary>The type crosses to the browser's TypeScript client, which declares it too.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface |
                    AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class UsedInTypeScriptAttribute : Attribute
    {
    }

    /// <summary>The controller or class is a service that the TypeScript client calls.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class TypeScriptServiceAttribute : Attribute
    {
    }

    /// <summary>The enum is declared in the TypeScript client, in <see cref="Namespace"/> where one is given.</summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class TypeScriptEnumAttribute : Attribute
    {
        public TypeScriptEnumAttribute()
        {
        }

        public TypeScriptEnumAttribute(string? @namespace)
        {
            Namespace = @namespace;
        }

        public string? Namespace { get; set; }

        /// <summary>The TypeScript module that declares the enum.</summary>
        public string? Module { get; set; }
    }

    /// <summary>The enum's names and values are sent to the browser's script, under <see cref="Namespace"/>.</summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class JavaScriptEnumAttribute : Attribute
    {
        public JavaScriptEnumAttribute()
        {
        }

        public JavaScriptEnumAttribute(string? @namespace)
        {
            Namespace = @namespace;
        }

        public string? Namespace { get; set; }
    }

    /// <summary>The TypeScript client declares the member or type with this TypeScript type.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface |
                    AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class CustomTypeScriptTypeAttribute : Attribute
    {
        public CustomTypeScriptTypeAttribute(string typeScriptType)
        {
            TypeScriptType = typeScriptType;
        }

        public string TypeScriptType { get; }
    }
}
