/*
 * Builds folder-grouped tree nodes that report resource validation results. Error-map entries
 * become nodes, limited to those with error text unless valid resources are wanted too. Each node
 * then receives the resources it directly references, kept only when they carry errors of their
 * own. Last, nodes whose resource is an OLAP resource on a Tabular engine are flagged. The builder
 * keeps no state and is registered as one shared instance of its interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    [SingleInstance( As = new[] { typeof( IValidatingResourceTreeBuilder ) } )]
    public class ValidatingResourceTreeBuilder : IValidatingResourceTreeBuilder
    {
        public IEnumerable<ResourceValidatingTreeNode>
        BuildErrorTreeNodes( IDictionary<IResourceReference, string> errorMap, bool displayValidResources )
        {
            var resourceTreeNodes =
                    ResourceTreeBuilder.BuildByFolder<ResourceValidatingTreeNode>(
                            errorMap.Where( kv => displayValidResources || kv.Value.IsNotEmpty() ) );

            // The condition applies even when valid resources are displayed, so a referenced
            // resource appears only with its own error.
            PopulateImmediateSupportingResources( resourceTreeNodes, r => IsValidForDisplay( errorMap, r ) );

            PopulateTabularCalculationFlag( resourceTreeNodes );
            return resourceTreeNodes;
        }

        private static void PopulateTabularCalculationFlag( IEnumerable<ResourceValidatingTreeNode> resourceNodes )
        {
            foreach( var node in resourceNodes )
            {
                // Reads each node's resource again for the current user. Only an OlapResource can
                // set the flag, a null connection leaves it unset, and supporting nodes are never
                // visited.
                if( SecureResourceService.Static.GetResourceForRead( node.ResourceId, User.CurrentUser ) is
                    OlapResource olapResource )
                {
                    if( olapResource.Connection?.StorageEngine == StorageEngine.Tabular )
                    {
                        node.UsesTabularConnection = true;
                    }
                }
            }
        }

        private static void PopulateImmediateSupportingResources(
            IEnumerable<ResourceValidatingTreeNode> resourceNodes, Func<IResourceReference, bool> condition )
        {
            foreach( var node in resourceNodes )
            {
                // Keeps usable references that meet the condition, turns each one into a node and
                // orders them by GranularityOrder before appending.
                node.SupportingResources.AddRange(
                        SecureResourceService.Static.GetResourceForRead( node.ResourceId, User.CurrentUser )
                                .GetPersistedReferences( false )
                                .Where( r => r.IsUsable )
                                .Where( condition )
                                .Select( ResourceTreeBuilder.BuildTreeNode<ResourceValidatingTreeNode> )
                                .OrderBy( n => n.GranularityOrder ) );
            }
        }

        private static bool IsValidForDisplay( IDictionary<IResourceReference, string> errorMap,
            IResourceReference reference )
        {
            // Both conditions must hold, so a reference outside the map or with empty error text
            // is left out even if its type qualifies.
            bool isValidResourceType = reference.ResourceTypeName != "OlapDataSource" && !reference.ResourceForRead.IsSystemContent;
            bool hasError             = errorMap.Get( reference ).IsNotEmpty();

            return isValidResourceType && hasError;
        }
    }
}
