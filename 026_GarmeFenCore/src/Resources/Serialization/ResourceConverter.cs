using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Autofac;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.SerializationModels;
using SerializedResource = GarmeFen.Core.Resources.SerializationModels.Resource;

namespace GarmeFen.Core.Resources.Serialization;

/// <summary>
/// Converts any resource to and from its JSON model with the <see cref="IDomainResourceConverter{TResource}"/> /
/// <see cref="ISerializationResourceConverter{TSerialized}"/> registered for its type (the resource's own type or the
/// nearest base type that has one). Null when the type has no JSON model.
/// </summary>
[SingleInstance]
public class ResourceConverter
{
    private readonly ILifetimeScope _scope;

    public ResourceConverter(ILifetimeScope scope)
    {
        _scope = scope;
    }

    public SerializedResource? ToSerialized(GarmeFen.Core.Resources.Resource domain)
    {
        return (SerializedResource?)Convert(typeof(IDomainResourceConverter<>), typeof(GarmeFen.Core.Resources.Resource), domain,
            nameof(IDomainResourceConverter<GarmeFen.Core.Resources.Resource>.ToSerialized));
    }

    public GarmeFen.Core.Resources.Resource? ToDomain(SerializedResource serialized)
    {
        return (GarmeFen.Core.Resources.Resource?)Convert(typeof(ISerializationResourceConverter<>), typeof(SerializedResource), serialized,
            nameof(ISerializationResourceConverter<SerializedResource>.ToDomain));
    }

    private object? Convert(Type converterInterface, Type rootType, object value, string methodName)
    {
        // The loop checks the value's own type first, then each base type down to the root type,
        // and never goes past the root to object; the first registered converter wins.
        for (var type = value.GetType(); type != null && rootType.IsAssignableFrom(type); type = type.BaseType)
        {
            var converterType = converterInterface.MakeGenericType(type);
            if (_scope.TryResolve(converterType, out var converter))
            {
                try
                {
                    return converterType.GetMethod(methodName).Invoke(converter, new[] { value });
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    // Rethrowing the inner exception keeps its stack trace, so callers see the
                    // converter's own exception; the throw below only satisfies the compiler,
                    // since Throw never returns.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            }
        }

        return null;
    }
}
