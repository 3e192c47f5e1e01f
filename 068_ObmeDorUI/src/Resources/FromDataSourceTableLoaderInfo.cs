/*
 * Adds a main table and a choice of tables from additional data sources. Table ids are stored as
 * encoded strings for XML serialization, and the [XmlIgnore] properties parse them on every read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources;

public class FromDataSourceTableLoaderInfo : FromDataSourceLoaderInfo
{
    public string EncodedTableId { get; set; }
    public bool IncludeTablesFromAdditionalDataSources { get; set; }
    public string[]? EncodedAdditionalSourceTablesExplicitTableSelection { get; set; }
    public bool AdditionalSourceTablesAllOtherTablesSelected { get; set; }

    [XmlIgnore]
    public VirtualTableId TableId => EncodedTableId.Safe(VirtualTableId.Parse);

    [XmlIgnore]
    public IEnumerable<VirtualTableId> AdditionalSourceTablesExplicitTableSelection => (EncodedAdditionalSourceTablesExplicitTableSelection ?? Enumerable.Empty<string>()).Select(VirtualTableId.Parse);
}
