/*
 * Exposes a single Guid DomainId for modeller resource properties.
 */
using System;

namespace ObmeDor.UI.Resources
{
    public interface IModellerResourceProperties
    {
        Guid DomainId { get; }
    }
}
