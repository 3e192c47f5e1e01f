/*
 * Builds a VirtualTableId from a table name, always passing an empty string as the first argument.
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace Pelvazo.DataSource.SageX3.Api
{
    public static class SageX3VirtualTableIdCreator
    {
        public static VirtualTableId Create(string tableName)
        {
            return new VirtualTableId(string.Empty, tableName);
        }
    }
}
