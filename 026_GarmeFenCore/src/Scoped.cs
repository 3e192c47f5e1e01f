using System;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Core;

/// <summary>
/// A service resolved from its own lifetime scope; disposing it ends the scope (and what the scope owns).
/// </summary>
public interface IScoped<out T> : IDisposable
{
    T Value { get; }
}

public class Scoped<T> : IScoped<T>
{
    private readonly ILifetimeScope _scope;
    private readonly Lazy<T> _value;

    public Scoped(ILifetimeScope scope)
    {
        _scope = scope;
        _value = new Lazy<T>(() => _scope.Resolve<T>());
    }

    public T Value => _value.Value;

    public void Dispose()
    {
        _scope.Dispose();
    }
}
