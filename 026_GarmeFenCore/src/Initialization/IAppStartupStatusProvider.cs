/*
 * Exposes the application's current InitializationStatus as a read-only property.
 */
namespace GarmeFen.Core.Initialization;

public interface IAppStartupStatusProvider
{
    InitializationStatus Status { get; }
}
