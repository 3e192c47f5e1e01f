/*
 * Produces MDX text for a list of OLAP resources using one ScriptDomGenerator. Named sets are
 * visited before calculated members, and the printed script is returned after duplicate
 * expressions are removed. A resource whose generation throws is logged with its default-culture
 * name and left out of the script, and no failure is reported to the caller.
 */
using System.Collections.Generic;

using GarmeFen.Core.Resources.DataSources;
using static Pelvazo.Collections.CollectionExtensions;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using System.Linq;
using System;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Resources;
using PelvazoNamedSet = Pelvazo.Query.QueryParts.PelvazoNamedSet;

namespace GarmeFen.Resources.Query.Deployment
{
    /// <summary>Generates Mdx text for a set of olap resources.</summary>
    [InstancePerDependency]
    public class MdxScriptGenerator : IMdxScriptGenerator
    {
        private ILogger logger;

        #region | Constructors |

        /// <summary>Initializes a new instance of the <see cref="MdxScriptGenerator"/> class.</summary>
        /// <param name="logger">The logger.</param>
        public MdxScriptGenerator(ILogger logger)
        {
            this.logger = logger;
        }

        #endregion

        #region | IMdxScriptGenerator |

        /// <summary>Generates the mdx for the resources as defined by the resource deployment map.</summary>
        /// <param name="connectionInfo">Connection for cube resources are to be deployed from.</param>
        /// <param name="olapResources">Resources containing queries</param>
        /// <returns>Mdx Script for all resources.</returns>
        public string GetMdx(ICubeConnectionInfo connectionInfo, IReadOnlyList<OlapResource> olapResources)
        {
            var domGenerator = new ScriptDomGenerator(CubeDefinitionFactory.GetCubeDef(connectionInfo), connectionInfo);
            // Each resource is converted and visited in turn. The catch lets the remaining
            // resources still be generated when one of them fails.
            foreach (var resource in OrderForMdx(olapResources))
            {
                try
                {
                    GenerateMdxForResource(domGenerator, resource);
                }
                catch (Exception ex)
                {
                    logger.Warning(ex, "Failed to generate MDX for {ResourceName}", resource.Name.DefaultCultureValue);
                }
            }

            domGenerator.RemoveDuplicateExpressions();
            return domGenerator.DomScript.Print();
        }

        #endregion

        private static IEnumerable<OlapResource> OrderForMdx(IEnumerable<OlapResource> olapResources)
        {
            // Because true sorts after false, sorting on "is PelvazoNamedSet" in descending order
            // puts named sets first. OrderByDescending is stable, so [cm1, ns1, cm2, ns2] becomes
            // [ns1, ns2, cm1, cm2].
            return olapResources.OrderByDescending(r => r is PelvazoNamedSet);
        }

        #region | Mdx Generation |

        private static void GenerateMdxForResource(ScriptDomGenerator domGenerator, OlapResource olapResource)
        {
            IQueryPart queryPart = GetQueryPart(olapResource);
            // Reference lookups are narrowed to the part being visited before the generator walks
            // it.
            domGenerator.QueryPartsForReferenceLookups = queryPart.ToEnumerable();
            queryPart.Accept(domGenerator);
        }

        private static IQueryPart GetQueryPart(OlapResource resource)
        {
            // Tries the calculated-member conversion first and falls back to the named-set
            // conversion when the first yields null.
            return resource.IfIs((PelvazoCalculatedMember c) => (IQueryPart)QueryPart.GetInstance(c))
                ?? resource.IfIs((PelvazoNamedSet ns) => (IQueryPart)QueryPart.GetInstance(ns));
        }

        #endregion
    }
}
