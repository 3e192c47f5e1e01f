/*
 * Runs EnsureValid on typed template instances and turns an OlapException into a diagnosis; other
 * exceptions propagate.
 */
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.Diagnosis;


#nullable enable


namespace GarmeFen.Resources.Query.QueryDiagnosis
{
	public class TemplateInstanceValidator : QueryDiagnosisValidator
	{
		public override QueryPartDiagnosis? Diagnose(IQueryPart queryPart, IEnumerable<IQueryPart> ancestry)
		{
			if (queryPart is TypedTemplateInstance templateInstance)
			{
				try
				{
					// The flag is true only when the immediate parent, first in ancestry, is
					// ITemplateAugmentable and lists this instance among its TemplateInstances.
					templateInstance.EnsureValid(
						ancestry.FirstOrDefault() is ITemplateAugmentable templateAugmentable && templateAugmentable.TemplateInstances.Contains(templateInstance)
					);
				}
				catch (Pelvazo.Query.OlapException ex)
				{
					return new QueryPartDiagnosis(queryPart, ex.LogMessage, ex.AdvancedErrorMessage, ex.ErrorCode, ex.SimpleErrorMessage, ex.HelpLink);
				}
			}

			return null;
		}
	}
}
