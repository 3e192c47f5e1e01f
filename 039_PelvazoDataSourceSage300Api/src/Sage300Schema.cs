using System.Globalization;

using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.Text;

namespace Pelvazo.DataSource.Sage300.Api
{
    /// <summary>
    ///     Holds the table and column names of Sage 300's database.
    /// </summary>
    public static class Sage300Schema
    {
        /// <summary>
        ///     Name of Sage 300's database schema
        /// </summary>
        public const string SchemaName = "dbo";

        /// <summary>
        ///     Name of column added to data lake tables with the company database
        /// </summary>
        public const string CompanyColumnName = "Pelvazo_Company";

        /// <summary>
        ///     Contains the table and column names of Sage 300's company profile table
        /// </summary>
        public static class CompanyProfile
        {
            /// <summary>
            ///     Table name of the company profile table
            /// </summary>
            public const string TableName = "CSCOM";

            /// <summary>
            ///     Fully qualified name of the company profile table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, "CSCOM");

            /// <summary>
            ///     Contains the names of the company profile table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     Name of the database identifier column
                /// </summary>
                public const string DatabaseId = "ORGID";

                /// <summary>
                ///     Name of the company name column
                /// </summary>
                public const string Name = "CONAME";
            }
        }

        /// <summary>
        ///     Holds the table name suffix to retrieve a module's optional field definition.
        /// </summary>
        public static class OptionalFieldDefinition
        {
            /// <summary>
            ///     Module's optional field definitions table name suffix
            /// </summary>
            public const string TableNameSuffix = "OFD";

            /// <summary>
            ///     Get the module's optional field definition table id from the module's main table
            /// </summary>
            /// <param name="tableId">The table id of the module's main table</param>
            /// <returns>The table id of the module's optional field definition table</returns>
            public static SourceTableId GetModuleOptionalFieldDefinitionTableId(SourceTableId tableId)
            {
                // Only the first two characters of the main table name are kept as the module
                // prefix, then the suffix is appended, so a main table such as GLPOST maps to
                // GLOFD in the same schema. The schema is passed through unchanged. The result
                // depends on Truncate returning at most two characters. A name shorter than two
                // characters yields a prefix of whatever characters it has, so the derived name
                // would not match a module's definition table.
                return new SourceTableId(tableId.Schema, tableId.Table.Truncate(2) + TableNameSuffix);
            }

            /// <summary>
            ///     Optional field table columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     Optional field name column
                /// </summary>
                public const string OptionalField = "OPTFIELD";

                /// <summary>
                ///     Optional field type column
                /// </summary>
                public const string Type = "TYPE";
            }
        }

        /// <summary>
        /// Contains the table and column names of Sage 300's account fiscal sets table
        /// </summary>
        public static class AccountFiscalSets
        {
            /// <summary>
            ///     Fully qualified name of the account fiscal sets table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, "GLAFS");

            /// <summary>
            ///     Contains the names of the account fiscal sets table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     Name of the account id column
                /// </summary>
                public const string AccountId = "ACCTID";
            }
        }

        /// <summary>
        /// Contains the table and column names of Sage 300's posted transactions table
        /// </summary>
        public static class PostedTransactions
        {
            /// <summary>
            ///     Fully qualified name of the posted transactions table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, "GLPOST");

            /// <summary>
            ///     Contains the names of the posted transactions table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     Name of the account id column
                /// </summary>
                public const string AccountId = "ACCTID";
            }
        }

        /// <summary>
        ///     Contains the table and column names of Sage 300's AP invoice lines table
        /// </summary>
        public static class InvoiceLines
        {
            /// <summary>
            ///     Fully qualified name of the AP invoice lines table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, "POINVL");

            /// <summary>
            ///     Contains the names of the AP invoice lines table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     The name of the item number column
                /// </summary>
                public const string ItemNumber = "ITEMNO";
            }
        }

        /// <summary>
        ///     Contains the table and column names of Sage 300's PO invoice detail table
        /// </summary>
        public static class PurchaseInvoiceLines
        {
            /// <summary>
            ///     Fully qualified name of the PO invoice detail table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, "POPORL");

            /// <summary>
            ///     Contains the names of the PO invoice detail table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     The name of the item number column
                /// </summary>
                public const string ItemNumber = "ITEMNO";
            }
        }

        /// <summary>
        ///     Contains the table and column names of Sage 300's AR invoice lines table
        /// </summary>
        public static class SalesInvoiceLines
        {
            /// <summary>
            ///     Fully qualified name of the AR invoice lines table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, "OEINVD");

            /// <summary>
            ///     Contains the names of the AR invoice lines table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     The name of the item number column
                /// </summary>
                public const string ItemNumber = "ITEM";
            }
        }

        /// <summary>
        ///     Contains the table and column names of Sage 300's order detail table
        /// </summary>
        public static class SalesOrderLines
        {
            /// <summary>
            ///     Fully qualified name of the order detail table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, "OEORDD");

            /// <summary>
            ///     Contains the names of the order detail table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     The name of the item number column
                /// </summary>
                public const string ItemNumber = "ITEM";
            }
        }

        /// <summary>
        ///     Contains the table and column names of Sage 300's transaction history table
        /// </summary>
        public static class TransactionHistory
        {
            /// <summary>
            ///     Fully qualified name of the transaction history table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, "ICHIST");

            /// <summary>
            ///     Contains the names of the transaction history table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     The name of the item number column
                /// </summary>
                public const string ItemNumber = "ITEMNO";
            }
        }

        /// <summary>
        ///     Holds the table and column names of Sage 300's common optional fields table
        /// </summary>
        public static class CommonOptionalFields
        {
            /// <summary>
            ///     Table name of the common optional fields table
            /// </summary>
            public const string TableName = "CSOPTFH";

            /// <summary>
            ///     Fully qualified name of the common optional fields table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, "CSOPTFH");

            /// <summary>
            ///     Contains the names of the common optional fields table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     Name of the optional field name column
                /// </summary>
                public const string OptionalField = "OPTFIELD";

                /// <summary>
                ///     Name of the optional field description column
                /// </summary>
                public const string Description = "FDESC";

                /// <summary>
                ///     Name of the optional field type column
                /// </summary>
                public const string Type = "TYPE";
            }
        }

        /// <summary>
        ///     Contains the table and column names of Pelvazo's ledger dimensions table
        /// </summary>
        public static class LedgerDimensions
        {
            /// <summary>
            ///     Fully qualified name of the ledger dimensions table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId("Pelvazo", "LedgerDimensions");

            /// <summary>
            ///     Contains the names of the ledger dimensions table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     Name of the segment number column
                /// </summary>
                public const string SegmentNumber = "Segment number";

                /// <summary>
                /// Name of the segment code column
                /// </summary>
                public const string SegmentCode = "Segment code";

                /// <summary>
                /// Name of the segment description column
                /// </summary>
                public const string SegmentDescription = "Segment description";

                /// <summary>
                /// Name of the segment code description column
                /// </summary>
                public const string SegmentCodeDescription = "Segment code description";
            }
        }

        /// <summary>
        ///     Contains the table and column names of Pelvazo's ledger dimensions bridge table
        /// </summary>
        public static class LedgerDimensionBridge
        {
            /// <summary>
            ///     Fully qualified name of the ledger dimensions bridge table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId("Pelvazo", "LedgerDimensionBridge");

            /// <summary>
            ///     Contains the names of the ledger dimensions bridge table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                /// Name of the account id column
                /// </summary>
                public const string AccountId = "ACCTID";

                /// <summary>
                /// Name of the account segment id column
                /// </summary>
                public static string AccountSegment(Sage300FinancialDimension dimension) => "ACSEGVAL" + dimension.SegmentNumber.Substring(dimension.SegmentNumber.Length - 2);
            }
        }

        /// <summary>
        ///     Contains the table and column names of Pelvazo's inventory dimensions table
        /// </summary>
        public static class InventoryDimensions
        {
            /// <summary>
            ///     Fully qualified name of the inventory dimensions table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId("Pelvazo", "InventoryDimensions");

            /// <summary>
            ///     Contains the names of the inventory dimensions table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     Name of the segment number column
                /// </summary>
                public const string SegmentNumber = "Segment number";

                /// <summary>
                /// Name of the segment code column
                /// </summary>
                public const string SegmentCode = "Segment code";

                /// <summary>
                /// Name of the segment description column
                /// </summary>
                public const string SegmentDescription = "Segment description";

                /// <summary>
                /// Name of the segment code description column
                /// </summary>
                public const string SegmentCodeDescription = "Segment code description";
            }
        }

        /// <summary>
        ///     Contains the table and column names of Pelvazo's inventory dimensions bridge table
        /// </summary>
        public static class InventoryDimensionBridge
        {
            /// <summary>
            ///     Fully qualified name of the inventory dimensions bridge table
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId("Pelvazo", "InventoryDimensionBridge");

            /// <summary>
            ///     Contains the names of the inventory dimensions bridge table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                /// Name of the item number column
                /// </summary>
                public const string ItemNumber = "ITEMNO";

                /// <summary>
                /// Name of the item segment id column
                /// </summary>
                public static string ItemSegment(Sage300InventoryDimension dimension) => "SEGMENT" + dimension.SegmentNumber.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        ///     Contains the table and column names of Sage 300's enabled applications table
        /// </summary>
        public static class ApplicationModules
        {
            /// <summary>
            ///     Table name of the enabled applications table
            /// </summary>
            public const string TableName = "CSAPP";

            /// <summary>
            ///     Contains the names of the enabled applications table's columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     Name of the module id column
                /// </summary>
                public const string ModuleId = "SELECTOR";
            }
        }

        /// <summary>
        ///     Holds the names of columns common to the transaction tables containing optional fields data
        /// </summary>
        public static class OptionalFields
        {
            /// <summary>
            ///     Optional field table columns
            /// </summary>
            public static class Columns
            {
                /// <summary>
                ///     Optional field column
                /// </summary>
                public const string OptionalField = "OPTFIELD";

                /// <summary>
                ///     Optional field value column
                /// </summary>
                public const string Value = "VALUE";

                /// <summary>
                ///     Optional field type column
                /// </summary>
                public const string Type = "TYPE";
            }
        }
    }
}
