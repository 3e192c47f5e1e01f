/*
 * Supplies new Guid values behind an interface, so callers can swap the source.
 */
using System;

namespace ObmeDor.UI.Resources.Serialization.Upgraders
{
    public interface IGuidGenerator
    {
        Guid NewGuid();
    }
}
