/*
 * Wraps a SqlExpressionCalculationSettings object behind
 * IHydratedSqlExpressionCalculationSettings. Each property read or write goes straight to the held
 * settings field, so this class keeps no copies of its own. Only two members are derived.
 * Dependencies builds an IPipelineReference for each stored dependency through the injected
 * factory on every read. FinalDataType calls the settings' own FinalDataType method.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
	public class HydratedSqlExpressionCalculationSettings: IHydratedSqlExpressionCalculationSettings
	{
		private SqlExpressionCalculationSettings settings;
		private IPipelineReferenceFactory pipelineReferenceFactory;
		public HydratedSqlExpressionCalculationSettings(SqlExpressionCalculationSettings settings, IPipelineReferenceFactory pipelineReferenceFactory)
		{
			this.settings = settings;
			this.pipelineReferenceFactory = pipelineReferenceFactory;
		}

		/// <summary>
		/// There is no setter here, so the output column can't be changed through this wrapper.
		/// </summary>
		public ColumnId OutputColumnId
		{
			get { return settings.OutputColumnId; }
		}

		public IDatabaseObjectName Name
		{
			get { return settings.Name; }
			set { settings.Name = value; }
		}

		public CalculationType CalculationType
		{
			get { return settings.CalculationType; }
			set { settings.CalculationType = value; }
		}

		public ColumnId ParentColumnId
		{
			get { return settings.ParentColumnId; }
			set { settings.ParentColumnId = value; }
		}

		public string Expression
		{
			get { return settings.Expression; }
			set { settings.Expression = value; }
		}

		public string IncrementalOverrideCondition
		{
			get { return settings.IncrementalOverrideCondition; }
			set { settings.IncrementalOverrideCondition = value; }
		}

		public string Prompt
		{
			get { return settings.Prompt; }
			set { settings.Prompt = value; }
		}

		public DataType DetectedDataType
		{
			get { return settings.DetectedDataType; }
			set { settings.DetectedDataType = value; }
		}

		public bool AnalyticsPopulated
		{
			get { return settings.AnalyticsPopulated; }
			set { settings.AnalyticsPopulated = value; }
		}

		public CalculationStatus Status
		{
			get { return settings.Status; }
			set { settings.Status = value; }
		}

		public IReadOnlyList<IPipelineReference> Dependencies
		{
			// Each read builds a new list, one reference per stored dependency in stored order.
			// Changing that list doesn't alter the stored dependencies.
			get { return settings.Dependencies.Select(pipelineReferenceFactory.CreatePipelineReference).ToList(); }
		}

		public DataType DataTypeOverride
		{
			get { return settings.DataTypeOverride; }
			set { settings.DataTypeOverride = value; }
		}

		public DataType FinalDataType
		{
			// This is computed on each read rather than stored, so it is read-only here.
			get { return settings.FinalDataType(); }
		}
	}
}
