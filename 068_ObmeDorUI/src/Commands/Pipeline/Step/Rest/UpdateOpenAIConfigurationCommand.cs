/*
 * Replaces the query text and parameter columns of a REST step's OpenAI configuration inside a
 * pipeline. Execute passes the private update method to the validation runner and then returns a
 * completed task, so the update itself runs synchronously. The update builds new records with
 * `with` expressions and assigns them back to the step's RestSettings, so settings outside the
 * advanced query keep their values. Parameter column ids are resolved against the step's input
 * schema.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UICommon.Validation;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step.Rest
{
	[UsedInTypeScript]
	public class UpdateOpenAIConfigurationCommand : IAsyncCommand
	{
		private readonly IPipeline pipeline;
		private readonly IValidationRunner validationRunner;

		public UpdateOpenAIConfigurationCommand(IPipeline pipeline, IValidationRunner validationRunner)
		{
			this.pipeline = pipeline;
			this.validationRunner = validationRunner;
		}

		public System.Guid StepId { get; set; }
		public string Query { get; set; }
		/// <summary>
		/// Set before Execute. Each id becomes one column reference, in the same order. A null
		/// array makes the LINQ Select throw ArgumentNullException.
		/// </summary>
		public string[] ParameterColumnIds { get; set; }

		public Task Execute()
		{
			validationRunner.RunAndValidate(UpdateOpenAIConfiguration);
			return Task.CompletedTask;
		}

		private void UpdateOpenAIConfiguration()
		{
			var newSettings = RestStep.RestSettings with { OpenAIConfiguration = CreateUpdatedConfig(Query, ParameterColumnIds, RestStep) };
			// The step sees the change only through this assignment, because the `with` expression
			// builds a new record.
			RestStep.RestSettings = newSettings;
		}

		private static ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.OpenAIConfiguration CreateUpdatedConfig(string query, IReadOnlyList<string> parameterColumnIds, IRestStep step)
		{
			var schema = step.InputSchema;
			// The query and parameter columns live in the advanced query here; its system prompt stays.
			var config = step.RestSettings.OpenAIConfiguration;
			return config with
			{
				Query = config.Query with { AdvancedQuery = config.Query.AdvancedQuery with {
					Query = query,
					ParameterColumns = parameterColumnIds.Select(id => GetColumnReference(id, schema)).ToList() } }
			};
		}

		private static ILocalColumnReference GetColumnReference(string parameterColumnId, IPipelineTableSchema schema)
		{
			return parameterColumnId.Safe(id => new LocalColumnReference(schema[new Core.Relational.ColumnId(id)]));
		}

		/// <summary>
		/// The step is looked up again on each access. The explicit cast throws
		/// InvalidCastException when StepId names a step that is not an IRestStep.
		/// </summary>
		private IRestStep RestStep => (IRestStep)pipeline[StepId];
	}
}
