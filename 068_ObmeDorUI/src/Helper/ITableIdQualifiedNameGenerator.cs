/*
 * Declares producing a qualified name string from a virtual table id.
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.UI.Helper;

public interface ITableIdQualifiedNameGenerator{
    string Generate(VirtualTableId tableId);
}
