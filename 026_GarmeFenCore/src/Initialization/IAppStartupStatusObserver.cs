/*
 * Receives startup InitializationStatus values through an OnNext callback.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Core.Initialization;

[RegisterAllImplementations]
public interface IAppStartupStatusObserver
{
    void OnNext(InitializationStatus status);
}
