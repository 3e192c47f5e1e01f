/*
 * Collects the reasons an OLAP resource cannot be placed in a cube script, and detects unique-name
 * clashes within a batch. GetNonDeployableErrors first takes the general error map for the single
 * resource. It then walks every top-level query part in pre-order, adding a message for typed
 * template instances that have an unfilled time-context field or that use one of the listed
 * template tokens. GetDuplicateUniqueNameError prints each resource's MDX unique name and checks
 * it against a dictionary owned by the caller, recording names the first time they appear.
 */
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Collections;
using Pelvazo.Mdx;
using Pelvazo.Query;
using static Pelvazo.Query.QueryParts.QueryPartTraversal;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Autofac.AttributeExtensions;
using PelvazoNamedSet = Pelvazo.Query.QueryParts.PelvazoNamedSet;

namespace GarmeFen.Resources.Query.Deployment
{
    /// <summary>Determines error validations that are only relevant to deploying to a cube, not queryable errors.</summary>
    [SingleInstance(As = new []{typeof(IDeployToCubeValidator)})]
    public class DeployToCubeValidator : IDeployToCubeValidator
    {
        private IResourceErrorCheckerFactory resourceErrorCheckerFactory;
        private IResourceAncestryService resourceAncestry;

        // Each entry is matched as a plain substring against the combined WITH and SELECT text of
        // an expression template. A single hit marks the template as not deployable.
        private static readonly string[] NonDeployableMdxExtensions =
        {
            TemplateTokens.OppositeAxis,
            TemplateTokens.OppositeAxisPreAxisFilters,
            TemplateTokens.OppositeAxisPostOrder,
            TemplateTokens.OppositeAxisCurrentTuple,
            TemplateTokens.OppositeAxisDefaultHierarchy,
            TemplateTokens.FilterCurrentTuple,
            TemplateTokens.CurrentMembers,
            TemplateTokens.CurrentPeriodWithDynamicLevel,
            TemplateTokens.IsMemberOf,
            TemplateTokens.CurrentUserName,
            TemplateTokens.CurrentSid,  
            TemplateTokens.CurrentEmail
        };

        #region | Constructors |

        /// <summary>Initializes a new instance of the <see cref="DeployToCubeValidator"/> class.</summary>
        /// <param name="resourceErrorCheckerFactory">The resource error checker factory.</param>
        /// <param name="resourceAncestry">The resource ancestry.</param>
        public DeployToCubeValidator(IResourceErrorCheckerFactory resourceErrorCheckerFactory, IResourceAncestryService resourceAncestry)
        {
            this.resourceErrorCheckerFactory = resourceErrorCheckerFactory;
            this.resourceAncestry = resourceAncestry;
        }

        #endregion

        #region | IDeployToCubeValidator |

        /// <summary>Gets non deployable errors that can render a resource unusable on the cube.</summary>
        /// <param name="olapResource">The olap resource.</param>
        /// <returns>List of error messages.</returns>
        public IReadOnlyList<string> GetNonDeployableErrors(OlapResource olapResource)
        {
            // Builds an error checker for this one resource only, and keeps the map values that
            // are neither null nor empty.
            var reference = new ResourceReference<OlapResource>(olapResource.Id);
            var nonDeployableErrors = resourceErrorCheckerFactory.CreateChecker(new[] { reference })
                                                                 .BuildErrorMap(false)
                                                                 .Values
                                                                 .NotNullOrEmpty()
                                                                 .ToList();

            // The cast requires every resource passed in to implement IQueryPartContainer. The
            // depth-limit flag from the traversal is not read.
            foreach (var queryContainer in ((IQueryPartContainer)olapResource).ConnectionKeyedTopLevelQueryParts)
            {
                bool depthLimited;
                queryContainer.QueryPart.RecurseOnQuery(null, null,
                               preTraverseProcess: qp => GetNonDeployableErrors(qp, nonDeployableErrors),
                               null, null,
                               out depthLimited);
            }

            return nonDeployableErrors;
        }

        /// <summary>Gets errors for duplicate unique names in a collection of resources to be deployed to a cube.</summary>
        /// <param name="resource">The resource.</param>
        /// <param name="uniqueNames">The unique names.</param>
        /// <returns>Enumeration of error messages.</returns>
        public IEnumerable<string> GetDuplicateUniqueNameError(OlapResource resource, Dictionary<string, OlapResource> uniqueNames)
        {
            // The method is an iterator, so nothing runs and the dictionary is not updated until
            // the caller enumerates the result. Resources that are neither calculated members nor
            // named sets yield nothing.
            string uniqueName = null;

            PelvazoCalculatedMember calcMemberResource = resource as PelvazoCalculatedMember;
            PelvazoNamedSet namedSetResource;
            if (calcMemberResource != null)
            {
                uniqueName = ScriptDomGenerator.UniqueNameForCalcMember(calcMemberResource, resource.Connection).Print();
            }
            else if ((namedSetResource = resource as PelvazoNamedSet) != null)
            {
                uniqueName = ScriptDomGenerator.UniqueNameForNamedSet(namedSetResource).Print();
            }

            if (uniqueName != null)
            {
                OlapResource existingResource;
                // The first resource to claim a name keeps it. For example, if A and B both print
                // "[Measures].[X]", the call for A stores A, and the call for B yields one error
                // listing B's path and then A's path, leaving A stored.
                if (uniqueNames.TryGetValue(uniqueName, out existingResource))
                {
                    yield return QueryText.Error_UniqueNameConflict.FormatLocal(
                        resourceAncestry.LocalizedResourcePath(resource.Properties),
                        resourceAncestry.LocalizedResourcePath(existingResource.Properties));
                }
                else
                {
                    uniqueNames[uniqueName] = resource;
                }
            }
        }

        #endregion

        #region | Errors |

        /// <summary>Searches the query part for known cases of items that can render a query unusable on the cube.</summary>
        /// <param name="queryPart">The query.</param>
        /// <param name="errors">List of errors to aggregate to.</param>
        private static void GetNonDeployableErrors(IQueryPart queryPart, List<string> errors)
        {
            // Only typed template instances are checked. The else-if keeps it to at most one
            // message per part, and the unfilled time-context field takes precedence over the
            // token check.
            var typedTemplateInstance = queryPart as TypedTemplateInstance;
            if (typedTemplateInstance != null)
            {
                if (ContainsUnpopulatedTimeContextField(typedTemplateInstance))
                {
                    errors.Add(QueryText.Error_CannotDeployUnpopulatedContetTimeField.FormatWith(typedTemplateInstance.Name));
                }
                else if (ContainsNonDeployableMdxExtensions(typedTemplateInstance))
                {
                    errors.Add(QueryText.Error_CannotDeployUnsupportedMDXExtensions.FormatWith(typedTemplateInstance.Name));
                }
            }
        }

        private static bool ContainsUnpopulatedTimeContextField(TypedTemplateInstance typedTemplateInstance)
        {
            // A context time field counts as unpopulated when the instance holds a null value for
            // its key.
            return QueryPart.GetContextTimeFields(typedTemplateInstance).Any(f => typedTemplateInstance.GetInstanceValue(f.Key) == null);
        }

        private static bool ContainsNonDeployableMdxExtensions(TypedTemplateInstance typedTemplateInstance)
        {
            // Only ExpressionTemplate resources are inspected, by concatenating their WITH and
            // SELECT expressions and searching for each listed token.
            return typedTemplateInstance.TemplateResource.IfIs((ExpressionTemplate et) =>
            {
                return NonDeployableMdxExtensions.Any(e => (et.WithExpression + et.SelectExpression).Contains(e));
            });
        }

        #endregion
    }
}
