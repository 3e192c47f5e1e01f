/*
 * Builds change-detection summaries for a data-entry loader from a row count plus a hash of its
 * cells. Each row is folded into one int from its cells in order. The row ints are sorted, turned
 * into bytes and passed to SHA512Hash, so reordering rows leaves the hash unchanged but reordering
 * cells in a row changes it. Strings use a local hash instead of string.GetHashCode, which can
 * differ between processes on modern .NET.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.SummaryModel;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    [SingleInstance]
    public class FromDataEntryLoaderSettingSummaryProvider
    {
        private const int SeedHash = 182519;
        private const int EmptyCellHash = 293263;

        /// <summary>
        /// With the DoNotFullLoadOnDataEntryChange switch on, the summary carries no data, so
        /// edited rows don't alter it. Otherwise it carries rows plus one (3 rows give 4, none give
        /// 1) and the hash.
        /// </summary>
        public ILoaderSettingSummary SummarizeSettings(IFromDataEntryLoader loader) =>
            ModellerCoreSwitch.DoNotFullLoadOnDataEntryChange.Enabled
                ? new FromDataEntryLoaderDataAgnosticSettingSummary()
                : new FromDataEntryLoaderSettingSummary(loader.Data.Length + 1, HashData(loader));

        /// <summary>
        /// Always includes count and hash, whatever the switch says.
        /// </summary>
        public IStagingTableMaterializationSettingSummary SummarizeSettingsAndData(IFromDataEntryLoader loader) =>
            new FromDataEntryLoaderMaterializationSettingSummary(loader.Data.Length + 1, HashData(loader));

        private static string HashData(IFromDataEntryLoader loader) =>
            loader.Data
                .Select(row => HashRow(row))
                .OrderBy(rowHash => rowHash)
                .SelectMany(BitConverter.GetBytes)
                .ToArray()
                .SHA512Hash();

        /// <summary>
        /// Folds left to right from SeedHash: cells hashing to h1, h2 give
        /// CombineHash(CombineHash(SeedHash, h1), h2), and an empty row gives SeedHash.
        /// </summary>
        private static int HashRow(DataEntryCell[] row) =>
            row.Select(GetCellHashCode)
                .Aggregate(SeedHash, CombineHash);

        private static int GetCellHashCode(DataEntryCell value) =>
            value.Match(
                stringCell => StableStringHash(stringCell.Value),
                dateCell => dateCell.Date.GetHashCode(),
                integerCell => integerCell.Value.GetHashCode(),
                numericCell => numericCell.Value.GetHashCode(),
                booleanCell => booleanCell.Value.GetHashCode(),
                incompatibleCell => StableStringHash(incompatibleCell.Value.ToString()),
                emptyCell => EmptyCellHash);

        /// <summary>
        /// Multiply-then-add depends on argument order, which keeps the position of each cell
        /// significant.
        /// </summary>
        private static int CombineHash(int a, int b) => unchecked(a * -1521134295 + b);

        /// <summary>
        /// XORs each UTF-16 char into the hash then multiplies, wrapping on overflow; an empty
        /// string returns the starting value.
        /// </summary>
        private static int StableStringHash(string s)
        {
            unchecked
            {
                var hash = (int)2166136261;
                foreach (var c in s)
                    hash = (hash ^ c) * 16777619;
                return hash;
            }
        }
    }
}
