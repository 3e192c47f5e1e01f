/*
 * Declares the factory that builds a pipeline for one AX 5 financial dimension of a configured
 * data source, with a loader that reads from pipelines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Factories;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart;
using ObmeDor.ModelUpdating;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;


namespace ObmeDor.DataSource.DynamicsAx5.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// What DynamicsAx5FinancialDimensionPipelineFactory offers its callers (written from it).
    /// </summary>
    public interface IDynamicsAx5FinancialDimensionPipelineFactory
    {
        /// <summary>
        /// One dimension per call; the result is typed IPipeline&lt;IFromPipelineLoader&gt;, unlike
        /// IPipeline&lt;IFromDataSourceTableLoader&gt;.
        /// </summary>
        IPipeline<IFromPipelineLoader> Create(DynamicsAx5Dimension dimension, IConfiguredDataSource dataSource);
    }
}
