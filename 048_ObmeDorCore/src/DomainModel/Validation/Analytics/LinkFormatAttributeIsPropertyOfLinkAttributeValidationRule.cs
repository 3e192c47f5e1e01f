namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    using DomainModel.Pipelines;
    using DomainModel.Pipelines.Results;
    using Relational;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Pelvazo.Collections;
    using ObmeDor.Core.Analytics;

    /// <summary>
    /// Passes only when every link format attribute of a link column reaches that column by
    /// following PropertyOf links; null means the rule could not decide or does not apply.
    /// </summary>
    internal class LinkFormatAttributeIsPropertyOfLinkAttributeValidationRule : IValidationRule
    {
        private readonly IPipelineTableSchema _pipelineTableSchema;
        private ILocalColumnReference _offendingColumn;

        public LinkFormatAttributeIsPropertyOfLinkAttributeValidationRule(IValidationContext validationContext, IPipelineTableSchema schema)
        {
            _pipelineTableSchema = schema;
            this.ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.LinkFormatAttributeNotPropertyOfLinkAttribute;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Validation.Severity.Error;

        /// <summary>
        /// Reads the column found by the last Validate call, so it is only meaningful after
        /// Validate has returned false.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)this._offendingColumn.Name, (string)this.ValidationContext.ColumnWithAnalytics.Name.Display);

        public bool? Validate()
        {
            if (this.ValidationContext.Model?.SemanticLayerType == GarmeFen.Core.Resources.DataSources.SemanticLayerType.Tabular)
            {
                return (bool?)null;
            }

            var pipelineAnalytics = this.ValidationContext.Pipeline.Analytics;
            var attributeAnalytics = this.ValidationContext.ColumnWithAnalytics.AttributeAnalytics;
            if (!pipelineAnalytics.DimensionEnabled || attributeAnalytics == null || !attributeAnalytics.Enabled || attributeAnalytics.ReportingType != ReportingType.Link)
            {
                return (bool?)null;
            }

            // Basic semantic layers, disabled dimensions and non-link attributes are skipped with
            // null rather than passed.
            return ValidateLinkFormatColumns(pipelineAnalytics);
        }

        private bool? ValidateLinkFormatColumns(IPipelineAnalytics pipelineAnalytics)
        {
            var linkColumn = this.ValidationContext.ColumnWithAnalytics;

            // If this column is the primary key column, bypass validation.
            if (linkColumn.Id.Equals(pipelineAnalytics.PrimaryKeyColumnId))
            {
                return true;
            }

            // Every format attribute is checked, not just until the first failure, so a definite
            // failure can win over an earlier undecided one.
            var linkFormatColumnValidations = linkColumn.AttributeAnalytics.LinkFormatAttributes.Values
                .Select(formatAttribute => (
                    AttributeColumn: formatAttribute,
                    IsValid: this.IsLinkFormatColumnValid(formatAttribute.Resolve(this._pipelineTableSchema), linkColumn.Id, pipelineAnalytics)))
                .ToArray();

            // A default tuple has a null AttributeColumn, so with no false result this stays null;
            // an empty attribute set gives true below.
            this._offendingColumn = linkFormatColumnValidations
                .FirstOrDefault(r => false == r.IsValid)
                .AttributeColumn;

            // Prefer known issue (a format column is not a property of the link column) over undetermined status (a visited column).
            if (this._offendingColumn is not null) 
            {
                return false;
            }

            // Only reached with no failures: true when every chain was decided, null when any was
            // unresolved or cyclic.
            if (!linkFormatColumnValidations.Any(r => r.IsValid.HasValue == false))
            {
                return true;
            }

            return (bool?)null;
        }

        /// <summary>
        /// Walks the PropertyOf chain from a format column upwards. For A -&gt; B -&gt; link it
        /// visits A, then B, then returns true on reaching the link column.
        /// </summary>
        private bool? IsLinkFormatColumnValid(
            IColumn column,
            ColumnId linkColumnId,
            IPipelineAnalytics pipelineAnalytics,
            HashSet<ColumnId> visited = null)
        {
            if (column is null)
            {
                // The format column could not be resolved so we cannot make a determination as to whether it is a property of the parent link column.
                return (bool?)null;
            }

            if (column.Id.Equals(linkColumnId))
            {
                // We have found the parent link column.
                return true;
            }

            // One set is shared across the recursion so a chain such as A -> B -> A stops instead
            // of recursing forever.
            visited ??= [];
            if (!visited.Add(column.Id))
            {
                // We cannot determine whether the current column is the parent link column, as we are in a cyclic dependency situation
                // and have already visited this column in the chain.
                return (bool?)null;
            }

            var candidatePropertyOfColumnId = pipelineAnalytics.ColumnAnalytics.Get(column.Id)?.AttributeAnalytics?.PropertyOf;
            if (candidatePropertyOfColumnId is null)
            {
                // The current column is no longer linked as a property to the parent link column we are searching for.
                return false;
            }

            var candidatePropertyOfColumn = candidatePropertyOfColumnId.Resolve(this._pipelineTableSchema);
            if (candidatePropertyOfColumn is null)
            {
                // We could not resolve the candidate property column so we cannot make a determination as to whether it is a property of the parent link column.
                return (bool?)null;
            }

            // Recursively check to see if the candidate property column is linked to the parent link column.
            return this.IsLinkFormatColumnValid(candidatePropertyOfColumn, linkColumnId, pipelineAnalytics, visited);
        }
    }
}
