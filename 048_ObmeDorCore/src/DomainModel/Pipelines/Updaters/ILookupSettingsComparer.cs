/*
 * Internal contract that decides whether two hydrated lookup settings are equivalent and returns a
 * bool.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

internal interface ILookupSettingsComparer
{
    bool AreEquivalent(IHydratedLookupSettings left, IHydratedLookupSettings right);
}
