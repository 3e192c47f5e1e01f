/*
 * Builds a temp-table name from a raw table name, a code and a non-empty preview instance id,
 * limited by a maximum length given at construction.
 */
using System;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace ObmeDor.Warehouse
{
    public class PreviewTempTableNameResolver
    {
        private readonly int _maxNameLength;

        public PreviewTempTableNameResolver(int maxNameLength)
        {
            _maxNameLength = maxNameLength;
        }

        public string FormatPreviewTempTableName(string rawTable, string code, Guid previewInstanceId)
        {
            string id = FormatInstanceId(previewInstanceId);
            var raw = $"{rawTable}_{code}_{id}";
            // The name takes the shape raw_hash_id, where raw already ends in the id; the hash is
            // computed from the full raw text before AppendSuffix applies the length limit.
            string hash = raw.MD5HashShort();
            return raw.AppendSuffix($"_{hash}_{id}", _maxNameLength);
        }

        private static string FormatInstanceId(Guid previewInstanceId)
        {
            // An empty Guid is rejected before any name is built.
            if (previewInstanceId == Guid.Empty)
            {
                throw new NonEmptyGuidExpectedException();
            }

            return previewInstanceId.FormatShort();
        }
    }
}
