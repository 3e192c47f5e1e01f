/*
 * Builds join constraints between a foreign key source and a primary key source from their
 * schemas. CreateConstraint works from a cube relationship mapping, while the inferred history
 * variant works from a cube relationship and also takes the primary key side's history step and a
 * parameter resolver.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public interface IRelationshipJoinConstraintBuilder
    {
        IConstraint CreateConstraint(ICubeRelationshipMapping mapping, IPipelineTableSchema fkSchema, IPipelineTableSchema pkSchema, ISelectSource fkTable, ISelectSource pkTable);
        IConstraint CreateInferredHistoryMappingConstraint(ICubeRelationship relationship, IPipelineTableSchema fkSchema, IPipelineTableSchema pkSchema, ISelectSource fkTable, ISelectSource pkTable, IHistoryStep pkHistoryStep, Parameters.IParameterResolver parameterResolver);
    }
}
