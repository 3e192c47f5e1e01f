using System.Linq;
using GarmeFen.Core.Resources;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// <see cref="SolutionInfoCleaner"/> used for clearing the fields on a <see cref="TemplateInstance"/> targeted at SOLUTIONINFO
    /// for <see cref="SystemResources.MappingCalculation"/> and <see cref="SystemResources.MemberMapping"/> resources
    /// during <see cref="Solutions.SolutionValidator"/>.<see cref="Solutions.SolutionValidator.ForCompress()"/> execution.
    /// </summary>
    public static class MappingFunctionSolutionInfoCleaner
    {
        /// <summary>
        /// Cleans the specified <see cref="IQueryPartContainer"/>s of potentially sensitive "SOLUTIONINFO" targeted 
        /// <see cref="TemplateInstance"/>s of type <see cref="SystemResources.MappingCalculation"/> or  
        /// <see cref="SystemResources.MemberMapping"/>. Will return <see langword="true"/> when field selections are updated results changing, 
        /// <see langword="false"/> otherwise.
        /// </summary>
        /// <param name="container"><see cref="IQueryPartContainer"/> to clean.</param>
        /// <returns>
        /// <see langword="true"/> when the <see cref="IQueryPartContainer"/> is changed; 
        /// <see langword="false"/> otherwise.
        /// </returns>
        public static bool CleanMappingFunctions(this IQueryPartContainer container)
        {
            // Unlike the other traversals, there is no recursion predicate here, so mapping
            // templates nested inside named sets and calculated members are also found. ToArray
            // keeps the matches fixed while they are mutated.
            var mappingTemplateParts =
                QueryPartTraversal.RecurseOnQueryParts(container.TopLevelQueryParts(), qp => qp.IsSystemTemplate(SystemResources.MappingCalculation) || qp.IsSystemTemplate(SystemResources.MemberMapping), traverseProcessQueryPart: null, preTraverseProcess: null, postTraverseProcess: null, recursePredicate: null).OfType<TypedTemplateInstance>().ToArray();

            foreach (var tpi in mappingTemplateParts)
            {
                // Clearing the default field removes the selected mapping value.
                tpi.TemplateInstance.SetInstanceValue(tpi.TemplateInstance.DefaultField, null);
            }

            // Returns true whenever a match exists, even if its value was already null.
            return mappingTemplateParts.Any();
        }
    }
}
