/*
 * Supplies a connection timeout and minimum and maximum pool sizes.
 */
using System;

namespace Pelvazo.Olap.Adomd
{
    public interface IConnectionConfigProvider
    {
        TimeSpan ConnectionTimeout { get; }
        int MaxConnectionPoolSize { get; }
        int MinConnectionPoolSize { get; }
    }
}
