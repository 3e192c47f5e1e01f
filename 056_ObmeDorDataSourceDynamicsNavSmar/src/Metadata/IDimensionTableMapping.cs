/*
 * Exposes a mapping's dimension table as a common-schema VirtualTableId, its only member.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

using Pelvazo.DataSource.Api.Common.Schema;

public interface IDimensionTableMapping
{
	VirtualTableId DimensionTable { get; }
}
