/*
 * Implements the background-validation module contract with a Register step that adds nothing to
 * the container.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Validation;

namespace ObmeDor.UI.Modules;

public class MergeBackgroundValidationModule : IBackgroundValidationModule
{
    public void Register(ContainerBuilder builder)
    {
    }
}
