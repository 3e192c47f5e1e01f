/*
 * Warns when a relationship used for warehouse reporting leaves key columns of its primary-key
 * pipeline unmapped. Validate runs only if the model is set to optimise for warehouse reporting,
 * and both the pipeline and the resolved relationship's primary key are for reporting and
 * materialised as tables. It checks the cube key columns first, then the warehouse key columns. It
 * stores the names of unmapped warehouse keys for the message, so MessageArguments lists them only
 * after Validate reaches that step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class WarehouseKeysMappedValidationRule : IValidationRule
    {
        private readonly IReadOnlyModel _model;
        private readonly IPipeline _pipeline;
        private readonly ICubeRelationship _relationship;
        private readonly ICompositeKeyColumnHelper _compositeKeyColumnHelper;
        private readonly IReportingRelationshipResolver _relationshipResolver;

        public WarehouseKeysMappedValidationRule(IValidationContext validationContext,
                                                 IReadOnlyModel model,
                                                 IPipeline pipeline,
                                                 ICubeRelationship relationship,
                                                 ICompositeKeyColumnHelper compositeKeyColumnHelper,
                                                 IReportingRelationshipResolver relationshipResolver)
        {
            _model = model;
            _pipeline = pipeline;
            _relationship = relationship;
            _compositeKeyColumnHelper = compositeKeyColumnHelper;
            _relationshipResolver = relationshipResolver;
            // Starts empty, so MessageArguments can be read before Validate has run.
            UnmappedColumns = Enumerable.Empty<string>();
            ValidationContext = validationContext;
        }

        private IEnumerable<string> UnmappedColumns { get; set; }

        public Enum Code => ValidationCode.RelationshipDoesNotMapToWarehouseKeys;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        /// <summary>
        /// The primary key's name falls back to an empty string when the relationship's primary key
        /// does not resolve.
        /// </summary>
        public IStringFormatArguments MessageArguments => StringFormatArguments.Empty.Add(_relationship.Name.DefaultCultureValue)
                                                                                .Add(_relationship.ResolvePrimaryKey()?.Name.Display.DefaultCultureValue ?? string.Empty)
                                                                                .Add(UnmappedColumns.Join(", "));

        public bool? Validate()
        {
            // No verdict unless the model is set to optimise for warehouse reporting.
            if (_model.OptimizeForWarehouseReporting.Value == false)
            {
                return null;
            }

            if (_pipeline.ForReporting.Value == false || _pipeline.GetDerivedMaterializationMode() != WarehouseMaterializationMode.Table)
            {
                return null;
            }

            // If the reporting resolver produces no relationship, the check below gives no
            // verdict.
            var relationship = _relationshipResolver.Resolve(_pipeline, _relationship).OrNull();

            if (relationship == null || relationship.PrimaryKey.ForReporting.Value == false || relationship.PrimaryKey.GetDerivedMaterializationMode() != WarehouseMaterializationMode.Table)
            {
                return null;
            }

            // Key columns are taken from the resolved primary key's own schema.
            var pipelineSchema = relationship.PrimaryKey.Schema;

            // Any unmapped cube key column makes this rule pass with true before the warehouse
            // keys are examined, and UnmappedColumns stays empty.
            if (_compositeKeyColumnHelper.AllUnmappedKeyColumns(relationship.Mappings, relationship.PrimaryKey.CubeKeyColumns(pipelineSchema)).Any())
            {
                return true;
            }

            // The helper is called again, this time with the warehouse key columns. ToList
            // materialises the names, so the message and the check below see the same list.
            UnmappedColumns = _compositeKeyColumnHelper.AllUnmappedKeyColumns(relationship.Mappings, relationship.PrimaryKey.WarehouseKeyColumns(pipelineSchema)).Select(c => c.Name.Display.Value).ToList();

            // Passes only when no warehouse key is left unmapped. For example, unmapped keys named
            // A and B give false, and the message lists "A, B".
            return UnmappedColumns.None();
        }
    }
}
