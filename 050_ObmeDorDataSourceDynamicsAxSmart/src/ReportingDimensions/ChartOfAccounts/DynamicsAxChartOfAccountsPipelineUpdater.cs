/*
 * Adds a Label column to the last step of a Chart of Accounts pipeline. The column is a SQL
 * expression calculation that joins the account number and the account name. Subclasses supply the
 * two source column names. Both are looked up by name in the loader's source schema and then
 * mapped by id into the step's pre-calculation schema.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.Relational;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using Pelvazo.Primitives;
using Pelvazo.Text;
using static Pelvazo.Utilities.SafeUtils;

namespace ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.ChartOfAccounts
{
	/// <summary>
	///     Provides methods to update a <see cref="IPipeline" />.
	/// </summary>
	public abstract class DynamicsAxChartOfAccountsPipelineUpdater
	{
		protected abstract String AccountNameColumn { get; }

		protected abstract String AccountNumberColumn { get; }

		public void ConfigureChartOfAccounts( IPipeline pipeline )
		{
			// Exceptions for which AlwaysThrow returns false are swallowed. In that case the
			// pipeline is left without the label column and the caller is not told.
			try
			{
				AddLabelCalculation( pipeline );
			}
			catch ( Exception ex ) when ( !ex.AlwaysThrow( ) )
			{ }
		}

		private void AddLabelCalculation( IPipeline pipeline )
		{ 
			var step = pipeline.Steps.Last( );

			var newColumnId = ColumnId.New();
			IDatabaseObjectName newColumnName = new DatabaseObjectName(
				new DisplayName( "Label" ),
				new DatabaseName( "Pelvazo_Label" )
			);
			var settings = new SqlExpressionCalculationSettings( newColumnId, newColumnName )
			               {
				               Expression = GetExpression( pipeline, step ),
				               DetectedDataType = StringDataType.Default,
				               DataTypeOverride = StringDataType.Default
			               };

			pipeline.State.Steps.Last( ).CalculationTransformSettings.AddSettings( settings );
		}

		private String GetExpression( IPipeline pipeline, IStep step )
		{
			var schema = step.GetPreCalculationSchema( );
			var pipelineSchema = pipeline.Loader.SourceSchema;

			var accountCol = pipelineSchema.GetColumnByNameIgnoreCase( new DatabaseName( AccountNumberColumn ) );
			var accountNameCol = pipelineSchema.GetColumnByNameIgnoreCase( new DatabaseName( AccountNameColumn ) );

			var col = Safe(accountCol, c => schema[c.Id]);
			var nameCol = Safe(accountNameCol, c => schema[c.Id]);

			// Example: columns MainAccount and Name give [MainAccount] + ' - ' + [Name]. A column
			// that cannot be found in either schema becomes the empty literal ''.
			return GetColumnNameExpression( col ) + " + ' - ' + " + GetColumnNameExpression(nameCol);
		}

		private static String GetColumnNameExpression( IColumn accountCol )
		{
			// Closing brackets are doubled, so a name like a]b becomes [a]]b].
			return Safe( accountCol,
			             c => "[" + ( (String)c.Name.Database ).EscapeByDoubling( "]" ) +
			                  "]" ) ?? "''";
		}
	}
}
