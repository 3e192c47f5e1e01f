/*
 * Pairs the source tables whose deletes are supported with those whose deletes are not.
 */
using System;
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public record SupportedSourceDeleteTables( IReadOnlyList<SourceTableId> SupportedTables, IReadOnlyList<SourceTableId> UnsupportedTables )
	{
		/// <summary>
		/// Both lists are empty, and each read builds a new instance.
		/// </summary>
		public static SupportedSourceDeleteTables None => new( Array.Empty<SourceTableId>(), Array.Empty<SourceTableId>() );
	}
}
