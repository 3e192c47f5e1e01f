/*
 * Tells an upgrader runner whether to use the resource cache or not.
 */
namespace GarmeFen.Core.Initialization;

public enum CacheType
{
    NoResourceCache,
    UseCache
}
