using System;
using System.Diagnostics.CodeAnalysis;

using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

/// <summary>
/// Helper extensions for dealing with the set of initial steps.
/// </summary>
[SuppressMessage("Maintainability", "CA1508:Avoid dead conditional code", Justification = "False Flag")]
public static class InitialStepExtensions
{
    /// <summary>
    /// Invokes the correct function for the kind of <see cref="IInitialStep"/> and returns its result.
    /// </summary>
    public static T Match<T>(this IInitialStep                initialStep,
                                          [InstantHandle] Func<IInitialPassThroughStep, T> initialPassThroughStep,
                                          [InstantHandle] Func<IInitialMappingStep, T>     initialMappingStep)
    {
        // The pass-through check comes first, so an object implementing both interfaces always
        // takes the pass-through branch.
        if (initialStep is IInitialPassThroughStep ipts)
            return initialPassThroughStep(ipts);

        if (initialStep is IInitialMappingStep ims)
            return initialMappingStep(ims);

        // Any other IInitialStep implementation is rejected, so a new kind of initial step needs a
        // branch added here.
        throw new ArgumentOutOfRangeException(nameof(initialStep));
    }

    /// <summary>
    /// Invokes the correct function for the kind of <see cref="IInitialStep"/>.
    /// </summary>
    public static void Switch(this IInitialStep                initialStep,
                                           [InstantHandle] Action<IInitialPassThroughStep> initialPassThroughStep,
                                           [InstantHandle] Action<IInitialMappingStep>     initialMappingStep)
    {
        // Same dispatch order as Match: pass-through wins when both interfaces are implemented.
        if (initialStep is IInitialPassThroughStep ipts)
        {
            initialPassThroughStep(ipts);
            return;
        }

        if (initialStep is IInitialMappingStep ims)
        {
            initialMappingStep(ims);
            return;
        }

        // Unknown initial step kinds throw rather than being silently ignored.
        throw new ArgumentOutOfRangeException(nameof(initialStep));
    }
}
