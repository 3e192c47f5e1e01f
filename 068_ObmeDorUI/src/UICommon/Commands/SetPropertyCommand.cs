using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UICommon.Commands;

/// <summary>
/// Sets one named property of a view model from the value the client sends. The binder returns the
/// value the property had, and Revert writes that back.
/// </summary>
public abstract class SetPropertyCommand<T> : ICommand
{
    private readonly IPelvazoPropertyBinder propertyBinder;
    private string oldValue = null!;

    protected SetPropertyCommand(IPelvazoPropertyBinder propertyBinder)
    {
        this.propertyBinder = propertyBinder;
    }

    public string PropertyName { get; set; } = null!;

    public string PropertyValue { get; set; } = null!;

    /// <summary>The view model whose property is set.</summary>
    protected abstract T Target { get; }

    public virtual void Execute() => oldValue = propertyBinder.UpdateProperty(Target!, PropertyName, PropertyValue);

    public virtual void Revert() => propertyBinder.UpdateProperty(Target!, PropertyName, oldValue);
}
