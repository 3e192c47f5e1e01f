/*
 * Declares string caching operations that each take an ICacheScope, a key, an asynchronous value
 * factory and a Version, and each resolve to the string value. GetOrAddTableProperty also takes a
 * VirtualTableId, and Overwrite is the one member not named GetOrAdd.
 */
using System;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceCache
{
    Task<string> GetOrAdd(ICacheScope scope, string key, Func<Task<string>> valueFactory, Version version);

    Task<string> Overwrite(ICacheScope scope, string key, Func<Task<string>> valueFactory, Version version);

    Task<string> GetOrAddTableProperty(ICacheScope scope, VirtualTableId tableId, string key, Func<Task<string>> valueFactory, Version version);

    Task<string> GetOrAddTablesProperty(ICacheScope scope, string key, Func<Task<string>> valueFactory, Version version);
}
