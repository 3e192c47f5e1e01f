/*
 * Gives saved objects a settable Guid Id and a DatabaseRowVersion string.
 */
using System;

namespace GarmeFen.Core.Persistence
{
    public interface IPersistedObject
    {
        Guid Id{get;set;}
        string DatabaseRowVersion { get; set; }
    }
}
