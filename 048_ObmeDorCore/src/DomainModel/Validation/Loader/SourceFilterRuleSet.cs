using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
	/// <summary>
	/// Encapsulates the <see cref="SourceFilterRuleSet"/> class.
	/// </summary>
	[SingleInstance]
	public class SourceFilterRuleSet
	{
		/// <summary>
		/// Gets the rules.
		/// </summary>
		/// <param name="validationContext">The validation context.</param>
		/// <param name="fromDataSourceLoader">The from data source loader.</param>
		/// <param name="loaderFilterClauseRuleSetFactory">The factory creating the rules of each filter clause.</param>
		public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IFromDataSourceLoader fromDataSourceLoader, ILoaderFilterClauseRuleSetFactory loaderFilterClauseRuleSetFactory)
		{
			// Flattens the rules of every clause under the root group; a loader with no clauses
			// yields no rules.
			return fromDataSourceLoader.FilterSettings.RootClauseGroup.Clauses().SelectMany(c => loaderFilterClauseRuleSetFactory.Create(validationContext, c));
		}
	}
}
