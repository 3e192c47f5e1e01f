/*
 * Moves a looked-up foreign key within a pipeline when needed, given the foreign key columns and
 * the relationship ids.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies
{
	public interface IVirtualCompanyStepAdder
	{
		void MoveLookedUpForeignKeyIfNecessary(IPipeline pipeline, IEnumerable<ColumnId> foreignKeys, IEnumerable<RelationshipId> relationships);
	}
}
