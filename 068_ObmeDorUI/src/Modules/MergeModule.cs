/*
 * A container module with no members beyond what its base class supplies, so it contributes no
 * registrations of its own.
 */
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Modules;

public class MergeModule : Module
{
}
