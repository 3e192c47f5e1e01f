/*
 * Two checkers that each decide whether a resolved type may be deserialized as a command. One
 * requires the TypeScript marker attribute; the other requires the type to implement ICommandBase.
 * Both refuse any type marked with DisableCommandDeserializationAttribute, which is declared here
 * and may be placed only on classes.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using Pelvazo.Reflection;

namespace Pelvazo.Web.Core.Commands.Serialization
{
    [SingleInstance(As = new[] { typeof(ICommandTypeChecker) })]
    public class UsedInTypeScriptCommandTypeChecker : ICommandTypeChecker
    {
        public bool AllowType(Type type)
        {
            // The disable attribute takes priority: a type carrying both attributes is refused.
            if (type.HasCustomAttribute<DisableCommandDeserializationAttribute>())
            {
                return false;
            }
            return type.HasCustomAttribute<UsedInTypeScriptAttribute>();
        }
    }

    [SingleInstance(As = new[] { typeof(ICommandTypeChecker) })]
    public class DerivedFromCommandBaseTypeChecker : ICommandTypeChecker
    {
        // Any type implementing ICommandBase passes unless it carries the disable attribute, even without the TypeScript attribute.
        public bool AllowType(Type type)
        {
            return typeof(ICommandBase).IsAssignableFrom(type) && !type.HasCustomAttribute<DisableCommandDeserializationAttribute>();
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DisableCommandDeserializationAttribute : Attribute
    {
    }
}
