/*
 * Turns an optional server connection into summary nodes for display: one category holding a table
 * whose first row is the server type. When a connection is present, rows for server, username,
 * password and site name follow. With no connection, the table holds only the None type row. The
 * injected key provider is used solely to build the password node, so the password is not shown
 * through a plain string node.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Cryptography;
using ObmeDor.Tableau.Server;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using static ObmeDor.UI.Localization.TableauSummaryText;

namespace ObmeDor.UI.Models.ModelServer
{
    [SingleInstance(As = new[] { typeof(ITableauServerSummaryBuilder) })]
    public class TableauServerSummaryBuilder : ITableauServerSummaryBuilder
    {
        private readonly IKeyProvider keyProvider;

        public TableauServerSummaryBuilder(IKeyProvider keyProvider)
        {
            this.keyProvider = keyProvider;
        }

        public IEnumerable<ISummaryNode> Build(Maybe<TableauServerConnection> cubeServer)
        {
            // Match passes a present connection to TableauConnectionSummary; otherwise it returns
            // an array holding the single None category.
            return cubeServer.Match(TableauConnectionSummary,
                () => new[] { ConnectionInfo(TableauServerType.None) });
        }

        private IEnumerable<ISummaryNode> TableauConnectionSummary(TableauServerConnection connection)
        {
            yield return ConnectionInfo(TableauServerType.TableauServer, new PropertyRowNode(TableauSummaryText.Server, new StringNode(connection.Server)),
                                        new PropertyRowNode(TableauSummaryText.Username, new StringNode(connection.Username)),
                                        new PropertyRowNode(ModelServerText.Password_InputCaption, PasswordNode.Create(keyProvider, connection.Password)),
                                        new PropertyRowNode(TableauSummaryText.SiteName, new StringNode((string)connection.SiteName)));
        }

        private static CategoryNode ConnectionInfo(TableauServerType serverType, params PropertyRowNode[] info)
        {
            // The server type row is placed first and the caller's rows are concatenated after it,
            // so passing no rows gives a one-row table.
            return new CategoryNode(Heading,
                new TableNode(new List<ITableRowNode>
                {
                    new PropertyRowNode(ModelServerText.ServerType, new ValueNode(serverType.GetLocalized()))
                }.Concat(info.Cast<ITableRowNode>()).ToArray()));
        }
    }
}
