/*
 * Exposes a virtual table id's encoded id, schema and table, reading through on each access.
 */
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public class SourceTableReferenceViewModel(VirtualTableId tableId)
{
    public string Id => tableId.EncodedId;
    public string Schema => tableId.Schema;
    public string Table => tableId.Table;
}
