/*
 * Reports an error when any dependency of a SQL statement step is not valid, and lists the names
 * of those dependencies in the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
	internal class SqlStatementPipelineExistsValidationRule : IValidationRule
	{
		private IHydratedSqlStatementSettings _settings;
		public SqlStatementPipelineExistsValidationRule(IValidationContext validationContext, IHydratedSqlStatementSettings settings)
		{
			_settings = settings;
			ValidationContext = validationContext;
		}

		public Enum Code => ValidationCode.SqlStatementMissingPrerequisitePipeline;

		public IValidationContext ValidationContext { get; }

		public Severity Severity => Severity.Error;

		/// <summary>
		/// The filter runs again on each read, so the message and the verdict reflect the
		/// dependencies at that moment; with invalid dependencies A and B the argument reads "A,
		/// B".
		/// </summary>
		public IStringFormatArguments? MessageArguments => new StringFormatArguments(UnresolvedDependencies().Select(d => d.Name).Join(", "));

		/// <summary>
		/// A step with no dependencies passes.
		/// </summary>
		public bool? Validate() => UnresolvedDependencies().None();

		private IEnumerable<IPipelineReference> UnresolvedDependencies()
		{
			return _settings.Dependencies.Where(dependency => !dependency.IsValid);
		}
	}
}
