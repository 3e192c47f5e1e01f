/*
 * Exception raised for a missing source table, with the table's EncodedId appended to its message.
 */
using System;
using Pelvazo.DataSource.Api.Common.Schema;
namespace ObmeDor.Core
{
    public class SourceTableNotFoundException : Exception
    {
        public SourceTableNotFoundException(VirtualTableId virtualTableId) : base("Source table not found: " + virtualTableId.EncodedId)
        {
        }
    }
}
