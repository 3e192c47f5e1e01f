/*
 * Builds the columns of the pivot SQL step from a fixed dimension list. Each result column is
 * matched to a dimension by the dimension's resolved database name. Its display name is made
 * unique when several dimensions share the same name.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.DimensionLookupPipeline
{
    internal class DynamicsNavDimensionLookupStepColumnFactory : ISqlStepColumnFactory
    {
        private readonly IDynamicsNavDimensionColumnNameResolver _dimensionColumnNameResolver;
        private readonly IReadOnlyList<IDynamicsNavDimension> _dimensions;

        public DynamicsNavDimensionLookupStepColumnFactory(
            IDynamicsNavDimensionColumnNameResolver dimensionColumnNameResolver,
            IReadOnlyList<IDynamicsNavDimension> dimensions)
        {
            _dimensionColumnNameResolver = dimensionColumnNameResolver;
            _dimensions = dimensions;
        }

        /// <summary>
        /// First throws InvalidOperationException if no dimension resolves to the result column's
        /// name, so the pivot SQL must only produce dimension columns. When more than one dimension
        /// resolves to the same name, the earliest in the list wins.
        /// </summary>
        public IColumn Create(IStep step, DataRowColumn dataRowColumn)
        {
            var dimension = _dimensions
                .First(d => (string)_dimensionColumnNameResolver.GetDatabaseName(d) == dataRowColumn.ColumnName);

            // The database name comes from the resolver again, and the data row type is converted
            // to the modeller type.
            return new Column(
                new DatabaseObjectName(GetUniqueDisplayName(dimension), _dimensionColumnNameResolver.GetDatabaseName(dimension)),
                dataRowColumn.DataType.ToModellerType());
        }

        /// <summary>
        /// The display name is returned unchanged unless another dimension has the same name; the
        /// ordinal string equality on names is case-sensitive. If two dimensions are both named
        /// Region, each gets its own code in parentheses after the display name, keeping the two
        /// columns apart.
        /// </summary>
        private DisplayName GetUniqueDisplayName(IDynamicsNavDimension dimension)
        {
            var displayName = _dimensionColumnNameResolver.GetDisplayName(dimension);
            if (!_dimensions.Where(d => d.Name == dimension.Name).CountExceeds(1))
            {
                return displayName;
            }

            return new DisplayName($"{displayName} ({dimension.Code})");
        }
    }
}
