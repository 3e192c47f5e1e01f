/*
 * Produces one summary category for a cube connection, holding a table of server, database and
 * cube rows. The server row appears only when the server connection info reports itself valid. The
 * attribute registers the class as a single shared instance.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models
{
    [SingleInstance(As = new[] { typeof(ICubeConnectionInfoSummaryBuilder) })]
    public class CubeConnectionInfoSummaryBuilder : ICubeConnectionInfoSummaryBuilder
    {
        public IEnumerable<ISummaryNode> Build(ICubeConnectionInfo item)
        {
            // The row iterator is deferred, so the item's properties are read only when the table
            // enumerates it.
            yield return new CategoryNode(ResourceSummaryText.Label_CubeConnection,
                new TableNode(GetPropertyRowNodes(item)));
        }

        private static IEnumerable<PropertyRowNode> GetPropertyRowNodes(ICubeConnectionInfo item)
        {
            // When the connection is invalid the table has two rows, Database and Cube, instead of
            // three.
            if (item.ServerConnectionInfo.IsValid)
            {
                yield return new PropertyRowNode(ResourceSummaryText.Label_Server,
                    new ValueNode(item.Server));
            }

            yield return new PropertyRowNode(ResourceSummaryText.Label_Database,
                new ValueNode(item.DatabaseName));
        
            yield return new PropertyRowNode(ResourceSummaryText.Label_Cube,
                new ValueNode(item.CubeName));
        }
    }
}
