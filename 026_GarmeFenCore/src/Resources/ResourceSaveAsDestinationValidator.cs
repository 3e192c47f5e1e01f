/*
 * Checks a save-as destination by dispatching on its runtime type to an optional validator for
 * that type, resolved from a short-lived child lifetime scope. When no validator for that type is
 * registered, the destination is accepted with IsValid true.
 */
using GarmeFen.Core.Security;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Core.Resources;

/// <summary>
/// Default implementation of <see cref="IResourceSaveAsDestinationValidator"/>.
/// Delegates validation logic to the typed services resolved from the scope.
/// </summary>
public class ResourceSaveAsDestinationValidator : IResourceSaveAsDestinationValidator
{
    private readonly ILifetimeScope parentScope;

    public ResourceSaveAsDestinationValidator(ILifetimeScope parentScope)
    {
        this.parentScope = parentScope;
    }

    public SaveAsDestinationValidationResult IsValidDestinationForSaveAs(Resource destination)
    {
        // The dynamic cast defers binding to run time, so T becomes the destination's actual type:
        // a subclass instance resolves the validator registered for that subclass.
        return IsValidDestinationForSaveAsTyped((dynamic) destination);
    }

    private SaveAsDestinationValidationResult IsValidDestinationForSaveAsTyped<T>(T destination)
        where T: Resource
    {
        // The child scope is disposed when the method returns, along with anything resolved in it.
        using var scope = parentScope.BeginLifetimeScope();

        return scope.ResolveOptional<IResourceSaveAsDestinationValidator<T>>()?.IsValidDestinationForSaveAs(destination)
               ?? new SaveAsDestinationValidationResult { IsValid = true };
    }
}
