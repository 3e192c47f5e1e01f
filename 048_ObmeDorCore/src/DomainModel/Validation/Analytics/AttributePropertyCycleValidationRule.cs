/*
 * Checks whether the current attribute column lies on any attribute dependency cycle and, if so,
 * names every column of those cycles in the error message. Validate returns null, giving no
 * verdict, when dimension analytics or the column's attribute analytics are off, or when the
 * model's semantic layer is Tabular. Otherwise it takes all cycles from the injected provider and
 * keeps those that contain this column's Id. It stores them in _dependencyCycles and passes only
 * when none remain. MessageArguments reads that stored list, so Validate must run first; until
 * then the field is null.
 */
namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    using Pelvazo.Collections;
    using ObmeDor.Core.DomainModel.Validation.Pipeline;
    using Pelvazo.Text;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class AttributePropertyCycleValidationRule : IValidationRule
    {
        private readonly IAttributeDependencyCycleProvider _dependencyCycleProvider;
        /// <summary>
        /// Set only by Validate; holds the cycles that pass through this column, e.g. the single
        /// cycle A -&gt; B -&gt; A when checking A.
        /// </summary>
        private IReadOnlyList<ObmeDor.Core.DomainModel.Dependencies.DependencyCycle<ColumnDependencyNode>> _dependencyCycles;

        public AttributePropertyCycleValidationRule(IValidationContext validationContext, IAttributeDependencyCycleProvider dependencyCycleProvider)
        {
            this._dependencyCycleProvider = dependencyCycleProvider;
            this.ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.AttributePropertyCycle;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Validation.Severity.Error;

        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(GetAttributesInvolvedInRelationshipCycles()
                .Select(p => ValidationCodeText.Identifier_Quotes.FormatWith(p.Name.Display))
                .Join(ValidationCodeText.Identifier_Delimiter));

        /// <summary>
        /// Flattens the stored cycles into their columns, including the checked column itself; a
        /// column that sits in two matching cycles is returned twice.
        /// </summary>
        private IEnumerable<ObmeDor.Core.Relational.IColumn> GetAttributesInvolvedInRelationshipCycles()
        {
            return this._dependencyCycles.SelectMany(dc => dc.Nodes).Select(n => n.Column);
        }

        public bool? Validate()
        {
            if (!this.ValidationContext.Pipeline.Analytics.DimensionEnabled || !this.ValidationContext.ColumnWithAnalytics.AttributeAnalytics.Enabled || this.ValidationContext.Model?.SemanticLayerType == GarmeFen.Core.Resources.DataSources.SemanticLayerType.Tabular)
            {
                return (bool?)null;
            }

            this._dependencyCycles = GetDependencyCycles().ToList();
            return this._dependencyCycles.None();
        }

        private IEnumerable<ObmeDor.Core.DomainModel.Dependencies.DependencyCycle<ColumnDependencyNode>> GetDependencyCycles()
        {
            // Matches cycles by column Id. The list is materialized here, and Validate copies it
            // again with ToList.
            return this._dependencyCycleProvider.GetDependencyCycles()
                .Where(
                    dc => dc.Nodes.Select(n => n.Column.Id).Contains(this.ValidationContext.ColumnWithAnalytics.Id))
                .ToList();
        }
    }
}
