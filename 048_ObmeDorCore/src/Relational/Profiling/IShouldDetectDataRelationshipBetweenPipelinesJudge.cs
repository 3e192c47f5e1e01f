/*
 * Decides for each foreign-key and primary-key pipeline pair whether data relationship detection
 * runs; this is a coarser check than the column-pair judge.
 */
using NodaTime;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.Relational.Profiling
{
	internal interface IShouldDetectDataRelationshipBetweenPipelinesJudge
	{
		bool ShouldDetectDataRelationship(IPipeline foreignKey, IPipeline primaryKey);
	}
}
