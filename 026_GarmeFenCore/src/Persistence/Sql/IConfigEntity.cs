/*
 * Settable string key and value pair for a configuration entry.
 */
using System;

namespace GarmeFen.Core.Persistence.Sql
{
    public interface IConfigEntity
    {
        String ConfigKey { get; set; }
        String ConfigValue { get; set; }
    }
}
