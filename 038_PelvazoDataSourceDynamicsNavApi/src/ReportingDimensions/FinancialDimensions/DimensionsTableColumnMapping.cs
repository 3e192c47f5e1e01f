/*
 * Describes how columns of NAV v6 dimension tables line up with columns of the entry tables they
 * annotate, and fixes that list as static data. Each mapping pairs a dimension table and column
 * with an optional entry table and entry column, plus Optional and Ignore flags.
 * SharedNav6Dimensions holds the list, derives the distinct dimension table names from it on first
 * use, and keeps a fixed set of excluded entry table names.
 */
using System.Linq;

namespace Pelvazo.DataSource.DynamicsNav.Api.ReportingDimensions.FinancialDimensions
{
    public class DimensionsTableColumnMapping
    {
        /// <summary>
        /// Three string arguments bind here, so ("Default Dimension", "No.", "Code") maps dimension
        /// column No. to entry column Code and leaves the entry table null.
        /// </summary>
        public DimensionsTableColumnMapping(string dimensionTable, string dimensionColumn, string entryColumn = null, bool optional = false, bool ignore = false)
            : this(dimensionTable, dimensionColumn, null, entryColumn, optional, ignore) { }

        /// <summary>
        /// A fourth string argument, even a literal null, can only bind here because the other
        /// overload's fourth parameter is a bool; null names go to the typed-string constructors as
        /// they are.
        /// </summary>
        public DimensionsTableColumnMapping(string dimensionTable, string dimensionColumn, string entryTable, string entryColumn, bool optional = false, bool ignore = false)
        {
            DimensionTable = new DomainTableName(dimensionTable);
            DimensionColumn = new DomainFieldName(dimensionColumn);
            EntryTable = new DomainTableName(entryTable);
            EntryColumn = new DomainFieldName(entryColumn);
            // Ignore implies Optional: ignore true with optional false still gives Optional true,
            // as in the Prod. Order Line entry with Line No. below.
            Optional = optional || ignore;
            Ignore = ignore;
        }

        public DomainTableName DimensionTable { get; }
        public DomainFieldName DimensionColumn { get; }
        public DomainTableName EntryTable { get; }
        public DomainFieldName EntryColumn { get; }
        public bool Optional { get; }
        /// <summary>
        /// Ignore = needed for tables where two different columns in
        /// the dimensions table match a column entry table
        /// 
        /// The Production Document Dimension table contains
        /// two different columns (Line No., Document Line No.)
        /// that match the 'Prod. Order Line' table.  However,
        /// 'Prod. Order Line' only has one field that comprises its primary key.
        /// 
        /// We must ignore 'Production Document Dimension.Line No.'
        /// and retain only the 'Production Document Dimension.Document Line No.' => 'Prod. Order Line.Line No.'
        /// mapping.
        /// </summary>
        public bool Ignore { get; }
    }

    public static class SharedNav6Dimensions
    {
        /// <summary>
        /// Each dimension table appears once per mapped column. Production Document Dimension maps
        /// Document No., Line No. and Document Line No. twice each, once with no entry table and
        /// once naming Production Order or Prod. Order Line.
        /// </summary>
        public static readonly System.Collections.Generic.IEnumerable<DimensionsTableColumnMapping> DimensionsTableColumnMappings = new System.Collections.Generic.List<DimensionsTableColumnMapping>()
        {
            new DimensionsTableColumnMapping("Default Dimension", "No.", "Code"),
            new DimensionsTableColumnMapping("Document Dimension", "Document No.", "No."),
            new DimensionsTableColumnMapping("Document Dimension", "Document Type", optional: true),
            new DimensionsTableColumnMapping("Document Dimension", "Line No.", optional: true),
            new DimensionsTableColumnMapping("Journal Line Dimension", "Journal Batch Name", "Standard Journal Code"),
            new DimensionsTableColumnMapping("Journal Line Dimension", "Journal Line No.", "Line No.", optional: true),
            new DimensionsTableColumnMapping("Journal Line Dimension", "Allocation Line No.", optional: true),
            new DimensionsTableColumnMapping("Ledger Entry Dimension", "Entry No.", "No."),
            new DimensionsTableColumnMapping("Posted Document Dimension", "Document No.", "No."),
            new DimensionsTableColumnMapping("Posted Document Dimension", "Line No.", optional: true),
            new DimensionsTableColumnMapping("Production Document Dimension", "Document No.", "Prod. Order No."),
            new DimensionsTableColumnMapping("Production Document Dimension", "Document Status", "Status"),
            new DimensionsTableColumnMapping("Production Document Dimension", "Line No.", optional: true),
            new DimensionsTableColumnMapping("Production Document Dimension", "Document Line No.", "Prod. Order Line No.", optional: true),
            new DimensionsTableColumnMapping("Production Document Dimension", "Document No.", "Production Order", "No."),
            new DimensionsTableColumnMapping("Production Document Dimension", "Line No.", "Prod. Order Line", null, ignore: true),
            new DimensionsTableColumnMapping("Production Document Dimension", "Document Line No.", "Prod. Order Line", "Line No."),
            new DimensionsTableColumnMapping("Service Contract Dimension", "No.", "Contract No."),
            new DimensionsTableColumnMapping("Service Contract Dimension", "Type", "Contract Type"),
            new DimensionsTableColumnMapping("Service Contract Dimension", "Line No.", optional: true)
        };

        /// <summary>
        /// Stays null until DimensionTables is first read, then holds the materialised list for
        /// reuse.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<DomainTableName> _dimensionTables;
        /// <summary>
        /// Wraps each mapping's dimension table in a fresh DomainTableName, drops repeats by that
        /// type's equality, and calls ToList so later reads do not rerun the query.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<DomainTableName> DimensionTables => _dimensionTables
            ?? (_dimensionTables = DimensionsTableColumnMappings.Select(m => new DomainTableName((string)m.DimensionTable)).Distinct().ToList());

        /// <summary>
        /// Built once as a HashSet holding Acc. Schedule Line and Acc. Schedule Name, and exposed
        /// only as IEnumerable.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<DomainTableName> ExcludedEntryTables { get; } =
            new System.Collections.Generic.HashSet<DomainTableName>
            {
                new DomainTableName("Acc. Schedule Line"),
                new DomainTableName("Acc. Schedule Name")
            };
    }
}
