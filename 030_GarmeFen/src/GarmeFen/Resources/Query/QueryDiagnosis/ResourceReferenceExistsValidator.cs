/*
 * Reports query parts that refer to a named set, calculated member, expression template or other
 * resource that does not exist. Diagnose dispatches on the part's type, checked in order so the
 * first match wins, and each helper tests ResourceExists on the part's reference. A missing
 * resource yields a ResourceNotFound diagnosis. Its English log message is built from the
 * default-culture name, and its localized message from the Value of the name. Ancestry is not
 * used.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.TemplateInstances;
using Pelvazo.Text;
using PelvazoNamedSet = Pelvazo.Query.QueryParts.PelvazoNamedSet;


#nullable enable


namespace GarmeFen.Resources.Query.QueryDiagnosis
{
	public class ResourceReferenceExistsValidator : QueryDiagnosisValidator
	{
		public override QueryPartDiagnosis? Diagnose(IQueryPart queryPart, IEnumerable<IQueryPart> ancestry)
		{
			if (queryPart is PelvazoNamedSetInstance namedSetInstance)
			{
				return DiagnoseNamedSetExists(namedSetInstance);
			}

			if (queryPart is PelvazoCalculatedMemberInstance calcMemberInstance)
			{
				return DiagnoseCalculatedMemberExists(calcMemberInstance);
			}

			if (queryPart is TypedTemplateInstance templateInstance)
			{
				// Templates are checked through TemplateResourceReference and reported with
				// TemplateInstanceText rather than QueryText.
				return DiagnoseExpressionTemplateExists(templateInstance, templateInstance.TemplateResourceReference);
			}

			if (queryPart is ResourcePart resourcePart)
			{
				return DiagnoseResourcePartResourceExists(resourcePart);
			}

			// Parts of any other type carry no resource reference and pass.
			return null;
		}


		private static QueryPartDiagnosis? DiagnoseResourcePartResourceExists(ResourcePart resourcePart)
		{
			IResourceReference resRef = resourcePart.ResourceReference;
			if (!resRef.ResourceExists)
			{
				// A null name concatenates as empty, giving a log message such as "The resource
				// could not be found", while the localized text is formatted with a null argument.
				return new QueryPartDiagnosis(resourcePart, "The resource " + resRef.Name?.DefaultCultureValue + " could not be found", // human-facing is English for the log
					QueryText.Error_ResourceNotFound.FormatWith(resRef.Name?.Value), // localized
					OlapErrorCode.ResourceNotFound
				);
			}

			return null;
		}


		private static QueryPartDiagnosis? DiagnoseNamedSetExists(PelvazoNamedSetInstance namedSetInstance)
		{
			// Named sets are read through the typed NamedSetResource rather than a general
			// IResourceReference.
			ResourceReference<PelvazoNamedSet> namedSetRef = namedSetInstance.NamedSetResource;
			if (!namedSetRef.ResourceExists)
			{
				return new QueryPartDiagnosis(namedSetInstance, "The Named Set resource " + namedSetRef.Name?.DefaultCultureValue + " could not be found", // human-facing is English for the log
					QueryText.Error_NamedSetResourceNotFound.FormatWith(namedSetRef.Name?.Value), // localized
					OlapErrorCode.ResourceNotFound
				);
			}

			return null;
		}


		private static QueryPartDiagnosis? DiagnoseCalculatedMemberExists(PelvazoCalculatedMemberInstance calcMemberInstance)
		{
			ResourceReference<PelvazoCalculatedMember> calcMemberRef = calcMemberInstance.CalculatedMemberResource;
			// Calculated member instances follow the same pattern through their
			// CalculatedMemberResource.
			if (!calcMemberRef.ResourceExists)
			{
				return new QueryPartDiagnosis(calcMemberInstance, "The Calculated Member resource " + calcMemberRef.Name?.DefaultCultureValue + " could not be found", // human-facing is English for the log
					QueryText.Error_CalculatedMemberResourceNotFound.FormatWith(calcMemberRef.Name?.Value), // localized
					OlapErrorCode.ResourceNotFound
				);
			}

			return null;
		}


		private static QueryPartDiagnosis? DiagnoseExpressionTemplateExists(TypedTemplateInstance templateInstance, IResourceReference resourceReference)
		{
			if (!resourceReference.ResourceExists)
			{
				return new QueryPartDiagnosis(templateInstance, "The Expression Template resource " + resourceReference.Name?.DefaultCultureValue + " could not be found", // human-facing is English for the log
					TemplateInstanceText.Error_ExpressionTemplateResourceNotFound.FormatWith(resourceReference.Name?.Value), // localized
					OlapErrorCode.ResourceNotFound
				);
			}

			return null;
		}
	}
}
