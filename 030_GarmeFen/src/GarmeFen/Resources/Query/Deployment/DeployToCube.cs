/*
 * Replaces a delimited generated block in a cube's default MDX script with declarations built from
 * named sets and calculated members, then checks that the cube can still be queried and rolls back
 * if it cannot. Deploy keeps only the resources the validator reports no errors for, builds one
 * combined script with a single ScriptDomGenerator, and passes the text to
 * WriteDeclarationsToCube. That method edits the first command of the default MDX script through
 * an AMO server context, writes it, refreshes the ADOMD pool and runs a test query. An ADOMD
 * failure puts back the saved command text and writes the script again. The result is success, a
 * write failure carrying its message, or success with some resources skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Mdx;
using Pelvazo.Olap.Adomd;
using Pelvazo.Pooling;
using Pelvazo.Query;
using static Pelvazo.Query.QueryParts.QueryPartTraversal;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;

using Microsoft.AnalysisServices;
using Microsoft.AnalysisServices.AdomdClient;
using Serilog;
using GarmeFen.Core.Resources;
using Pelvazo.Mdx.MdxClass;
using PelvazoNamedSet = Pelvazo.Query.QueryParts.PelvazoNamedSet;

namespace GarmeFen.Resources.Query.Deployment
{
    /// <summary>Deploys resources to a cube MDX script.</summary>
    public class DeployToCube
    {
        private ICubeConnectionInfo cubeConnectionInfo;
        private IDeployToCubeValidator validator;
        private IConnectionFactory connectionFactory;

        /// <summary>
        /// These markers begin with "--" so the block reads as MDX comment lines. TokenPattern and
        /// GetNewCommandText both match these exact strings, so changing them leaves blocks already
        /// deployed unrecognised and they would then accumulate.
        /// </summary>
        internal const string GarmeFenSectionBeginToken = "--GarmeFen Generated Section Begin";
        internal const string GarmeFenSectionEndToken = "--GarmeFen Generated Section End";

        /// <summary>
        /// Singleline lets ".*" cross newlines, and it is greedy, so one match spans from the first
        /// begin marker to the last end marker and takes one optional newline on each side. For
        /// example, "CALCULATE;\n--GarmeFen Generated Section Begin\nX\n--GarmeFen Generated
        /// Section End\n" becomes "CALCULATE;".
        /// </summary>
        private static Regex TokenPattern = new Regex(@"\n?" + GarmeFenSectionBeginToken +
                                                      ".*" + GarmeFenSectionEndToken + @"\n?",
                                                     RegexOptions.Compiled | RegexOptions.Singleline);

        #region | Constructors and Public Methods |

        /// <summary>Initializes a new instance of the <see cref="DeployToCube"/> class.</summary>
        /// <param name="cubeConnectionInfo">The cube connection information.</param>
        /// <param name="validator">The validator.</param>
        /// <param name="connectionFactory">The connection factory.</param>
        public DeployToCube(ICubeConnectionInfo cubeConnectionInfo, IDeployToCubeValidator validator, IConnectionFactory connectionFactory)
        {
            this.cubeConnectionInfo = cubeConnectionInfo;
            this.validator = validator;
            this.connectionFactory = connectionFactory;
        }

        /// <summary>Deploys resources to a cube server.</summary>
        /// <param name="resources">The resources.</param>
        /// <returns>The deploy result.</returns>
        public DeployResult Deploy(IEnumerable<IDeployableToCube> resources)
        {
            // ToList forces the lazy filter, so the validator runs once per candidate, before any
            // MDX is generated.
            IReadOnlyList<OlapResource> resourcesList = BuildDeployableResourceList(resources).ToList();
            var generateResult = GenerateDeclarations(resourcesList);

            var result = WriteDeclarationsToCube(generateResult.DeclarationsScript);
            // Resources rejected by the validator are left out without being reported. Only
            // resources whose generation threw count as skipped, and that status replaces Success
            // only, never a write failure.
            if (result.Status == DeployToCubeStatus.Success && generateResult.ResourcesSkippedDueToError.Any())
            {
                return new DeployResult(DeployToCubeStatus.SomeResourcesSkippedDueToError);
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Named sets are ordered before calculated members. Other OlapResource kinds and inputs
        /// that are not OlapResource are dropped, and HasNoErrors runs only when the result is
        /// enumerated.
        /// </summary>
        private IEnumerable<OlapResource> BuildDeployableResourceList(IEnumerable<IDeployableToCube> resources)
        {
            var olapResources = resources.OfType<OlapResource>();
            return olapResources.Where(r => r is PelvazoNamedSet)
                                .Concat(olapResources.Where(r => r is PelvazoCalculatedMember))
                                .Where(HasNoErrors);
        }

        private bool HasNoErrors(OlapResource resource)
        {
            return validator.GetNonDeployableErrors(resource).None();
        }

        #region | AMO/Cube Deployment Methods |

        /// <summary>Writes the declarations to the Cube MdxScript.</summary>
        /// <param name="declarations">The declarations.</param>
        /// <returns>The deploy result.</returns>
        private DeployResult WriteDeclarationsToCube(string declarations)
        {
            using (var serverContext = connectionFactory.AmoConnectionFactory.GetServerContextForSystem(cubeConnectionInfo))
            {
                var amoCube = GetAmoCube(serverContext);
                EnsureDefaultMdxSriptExists(amoCube);
                // Only the first command is rewritten, and EnsureDefaultMdxSriptExists is what
                // makes index 0 available. The original text is kept so that a failed validation
                // can restore it.
                Command overwriteCommand = amoCube.DefaultMdxScript.Commands[0];
                string originalCommandText = overwriteCommand.Text;

                overwriteCommand.Text = GetNewCommandText(originalCommandText, declarations);

                try
                {
                    WriteScriptToCube(amoCube);
                }
                catch(OperationException ex)
                {
                    // A write failure returns here, before the pool refresh and the validation
                    // query.
                    return new DeployResult(DeployToCubeStatus.ScriptWriteFailure, ex.Message);
                }

                // The pool refresh happens after the script write and before the test query, which
                // is the order the validation step depends on.
                connectionFactory.AdomdConnectionFactory.RefreshPool(cubeConnectionInfo);
                return EnsureCubeStillValidOrRollback(amoCube, overwriteCommand, originalCommandText);
            }
        }

        /// <summary>
        /// When the cube has no default script, adds one named "PelvazoGenerated" holding a single
        /// "CALCULATE;" command and updates the cube, so that DefaultMdxScript.Commands[0] can be
        /// read afterwards.
        /// </summary>
        private static void EnsureDefaultMdxSriptExists(Cube amoCube)
        {
            if (amoCube.DefaultMdxScript != null) { return; }

            amoCube.MdxScripts.Add("PelvazoGenerated");
            amoCube.DefaultMdxScript.Commands.Add(new Command("CALCULATE;"));
            amoCube.Update();
        }

        private DeployResult EnsureCubeStillValidOrRollback(Cube amoCube, Command command, string originalCommandText)
        {
            try
            {
                var dataManager = StaticAdomdDataManagerFactory.CreateAdomdDataManager(cubeConnectionInfo);
                // Only an AdomdException triggers the rollback. Any other exception type
                // propagates with the new script still written.
                dataManager.EnsureCanQueryCube(cubeConnectionInfo.CubeName); // should throw if broken.
                return DeployResult.Success;
            }
            catch (AdomdException ex)
            {
                Log.Warning(ex, "An error occurred in {TypeName}", GetType().Name);
                // Restores the saved text on the same Command object and writes the script again.
                // The caller still receives ScriptWriteFailure with the query error message.
                command.Text = originalCommandText;
                WriteScriptToCube(amoCube);
                return new DeployResult(DeployToCubeStatus.ScriptWriteFailure, ex.Message);
            }
        }

        private Cube GetAmoCube(IPooledResourceContext<ASServer> serverContext)
        {
            return serverContext.Resource.GetCubeOrPerspective(cubeConnectionInfo.CubeName);
        }

        /// <summary>
        /// Strips any earlier generated block, then appends a fresh one. For example, "CALCULATE;"
        /// with declarations "D" becomes "CALCULATE;\n--GarmeFen Generated Section
        /// Begin\nD\n--GarmeFen Generated Section End\n", so repeated deploys replace the block
        /// instead of stacking copies.
        /// </summary>
        private static string GetNewCommandText(string originalCommandText, string declarations)
        {
            var addedBuilder = new StringBuilder(PrepareCubeScriptForAppend(originalCommandText));
            addedBuilder.Append("\n" + GarmeFenSectionBeginToken + "\n");
            addedBuilder.Append(declarations);
            addedBuilder.Append("\n" + GarmeFenSectionEndToken + "\n");
            return addedBuilder.ToString();
        }

        private static void WriteScriptToCube(Cube amoCube)
        {
            amoCube.DefaultMdxScript.Update();
        }

        internal static string PrepareCubeScriptForAppend(string originalCommandText)
        {
            return TokenPattern.Replace(originalCommandText, string.Empty);
        }

        #endregion

        #region | Mdx Declaration Generation Methods |

        /// <summary>
        /// One generator accumulates the declarations for every resource. A resource whose
        /// generation throws is logged and collected into the list that is reported as skipped,
        /// while the other resources continue.
        /// </summary>
        private GenerateDeclarationsResult GenerateDeclarations(IReadOnlyList<OlapResource> olapResources)
        {
            var domGenerator = new ScriptDomGenerator(CubeDefinitionFactory.GetCubeDef(cubeConnectionInfo), cubeConnectionInfo);
            IList<OlapResource> resourcesForDeployment = new List<OlapResource>();
            foreach (var resource in olapResources)
            {
                try
                {
                    GenerateMdxForResource(domGenerator, resource);
                }
                catch (Exception ex)
                {
                    Log.Warning(ex, "An error occurred in {TypeName}", GetType().Name);
                    resourcesForDeployment.Add(resource);
                }
            }

            // Duplicate removal runs once, over the combined output of all resources, before the
            // script is printed.
            domGenerator.RemoveDuplicateExpressions();
            var script = domGenerator.DomScript.Print();
            return new GenerateDeclarationsResult(script, resourcesForDeployment);
        }

        private static void GenerateMdxForResource(ScriptDomGenerator domGenerator, OlapResource olapResource)
        {
            IQueryPart queryPart = GetQueryPart(olapResource);
            // Reference lookups are narrowed to the part currently being visited before the
            // generator walks it.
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

        /// <summary>
        /// Carries the printed script together with the resources whose generation failed, which
        /// Deploy checks to choose its final status.
        /// </summary>
        private class GenerateDeclarationsResult
        {
            public GenerateDeclarationsResult(string declarations, IEnumerable<OlapResource> resourcesSkipped)
            {
                DeclarationsScript = declarations;
                ResourcesSkippedDueToError = resourcesSkipped;
            }

            public string DeclarationsScript { get; }
            public IEnumerable<OlapResource> ResourcesSkippedDueToError { get; }
        }

        #endregion

        #region | Query Methods |

        /// <summary>
        /// The server context comes from the connectionInfo argument, but GetAmoCube looks up the
        /// cube by cubeConnectionInfo.CubeName. This requires the default script to exist with at
        /// least one command.
        /// </summary>
        internal string GetCubeCalculationsScript(IDatabaseConnectionInfo connectionInfo)
        {
            using (var serverContext = connectionFactory.AmoConnectionFactory.GetServerContextForSystem(connectionInfo))
            {
                Cube cube = GetAmoCube(serverContext);
                return cube.DefaultMdxScript.Commands[0].Text;
            }
        }

        #endregion
    }
}
