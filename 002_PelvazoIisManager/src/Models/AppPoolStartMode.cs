/*
 * Two start modes for an application pool: on demand or always running.
 */
namespace Pelvazo.IisManager.Models
{
    public enum AppPoolStartMode
    {
        OnDemand,

        AlwaysRunning
    }
}
