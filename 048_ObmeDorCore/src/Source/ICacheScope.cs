/*
 * Holds a cache scope's global and table generation ids, which can be replaced through their
 * setters. It also exposes Guid generation dictionaries keyed by string key, by table id and by
 * table-group key, open to in-place updates.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using System.Collections.Generic;
using Pelvazo.Cryptography;
using System;

namespace ObmeDor.Core.Source
{
	public interface ICacheScope
	{
		GlobalGenerationId GlobalGenerationId { get; set; }
		TablesGenerationId TablesGenerationId { get; set; }

		IDictionary<string, Guid> KeyGenerations { get; }
		IDictionary<VirtualTableId, Guid> TableKeyGenerations { get; }
		IDictionary<string, Guid> TablesKeyGenerations { get; }
	}
}
