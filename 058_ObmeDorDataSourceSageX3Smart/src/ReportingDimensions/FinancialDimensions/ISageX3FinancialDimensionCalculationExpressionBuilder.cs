/*
 * Declares how to build a SQL graph expression for one Sage X3 dimension code. It works from a
 * pipeline's selected columns, the table links and the configured data source, with an optional
 * way to choose column names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.DataSource.SageX3.Api;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;


namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// What SageX3FinancialDimensionCalculationExpressionBuilder offers its callers (written from it).
    /// </summary>
    public interface ISageX3FinancialDimensionCalculationExpressionBuilder
    {
        /// <summary>
        /// This overload takes no naming function, so the implementation decides which name each
        /// column gets in the expression.
        /// </summary>
        IExpression Build( SageX3DimensionCode dimensionCode, IReadOnlyList<IColumn> selectedColumns, IEnumerable<TableLink> tableLinks, IConfiguredDataSource dataSource);
        /// <summary>
        /// getName gives the DatabaseName the expression uses for each IColumn it refers to.
        /// </summary>
        IExpression Build( SageX3DimensionCode dimensionCode, IReadOnlyList<IColumn> selectedColumns, IEnumerable<TableLink> tableLinks, IConfiguredDataSource dataSource, Func<IColumn, DatabaseName> getName);
    }
}
