/*
 * Profiling result contract that exposes only a validity flag.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Profiling
{
    [UsedInTypeScript]
    public interface IProfilingResultViewModel
    {
        bool IsValid { get; }
    }
}
