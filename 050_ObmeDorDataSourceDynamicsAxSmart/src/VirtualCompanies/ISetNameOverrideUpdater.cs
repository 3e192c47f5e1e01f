/*
 * Sets a name override on a database object name for a given column id, and is internal to this
 * assembly.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies
{
	internal interface ISetNameOverrideUpdater
	{
		void SetNameOverride(IDatabaseObjectName nameOptions, ColumnId columnId);
	}
}
