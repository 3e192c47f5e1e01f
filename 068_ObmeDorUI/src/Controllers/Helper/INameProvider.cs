/*
 * Exposes a single read-only name string for implementers to supply.
 */
namespace ObmeDor.UI.Controllers.Helper
{
    public interface INameProvider
    {
        string Name { get; }
    }
}
