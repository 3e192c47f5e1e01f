using System.Threading.Tasks;

namespace Pelvazo.Threading;

/// <summary>
/// Contravariant in TConfig, so an action taking a base config type can serve a more derived one.
/// </summary>
public interface IBackgroundAction<in TConfig>
{
    Task Run(TConfig config);
}
