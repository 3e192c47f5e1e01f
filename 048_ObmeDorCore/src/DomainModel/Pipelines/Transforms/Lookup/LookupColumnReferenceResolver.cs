/*
 * Finds the column a lookup refers to, or null when the lookup pipeline reference is missing or
 * invalid. A local lookup column is resolved against the lookup step's own schema. A remote one is
 * resolved against that same local schema when the lookup's first path step goes through the
 * lookup pipeline itself, and otherwise against the schema of the resolved lookup pipeline.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    [SingleInstance(As = new[] { typeof(ILookupColumnReferenceResolver) })]
    public class LookupColumnReferenceResolver : ILookupColumnReferenceResolver
    {
        public IColumn Resolve(IPipelineTableSchema localLookupStepSchema, IHydratedLookupSettings lookupSettings)
        {
            IPipelineReference lookupPipelineReference = HydratedLookupSettingsHelper.LookupPipelineReference(lookupSettings);

            if (lookupPipelineReference is null || !lookupPipelineReference.IsValid)
            {
                return null;
            }

            bool isLocalLookupColumn = IsLocalLookupColumn(lookupSettings, lookupPipelineReference);

            IPipelineTableSchema pkSchema = isLocalLookupColumn
                ? localLookupStepSchema
                : (IPipelineTableSchema) lookupPipelineReference.Resolve().Schema;

            return lookupSettings.LookupColumn.Match(
                local => local.Resolve(localLookupStepSchema),
                remote => remote.Resolve(pkSchema));
        }

        private static bool IsLocalLookupColumn(IHydratedLookupSettings lookupSettings, IPipelineReference lookupPipelineReference)
        {
            // Needs a non-empty LookupPath, since First throws on an empty sequence.
            return lookupSettings.LookupPath.First().RelationshipReference.RelationshipProviderReference.IdEquals(lookupPipelineReference);
        }
    }

}
