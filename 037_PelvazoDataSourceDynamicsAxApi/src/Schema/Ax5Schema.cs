/*
 * Holds table and column names grouped under Ax5, all in the dbo schema, as compile-time
 * constants. Each table also has a SourceTableId built from the schema and table name. Most tables
 * get a nested class with a Name, an Id and a Columns class, while the Invent classes hold only a
 * Name. Where Name is private, callers can reach that table only through its Id.
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace Pelvazo.DataSource.DynamicsAx.Api.Schema
{
    public static class Ax5Schema
    {
        /// <summary>
        /// Private, so the other schema classes use the literal "dbo" or AxSchema.SchemaName;
        /// changing this value moves every Id in this class.
        /// </summary>
        private const string SchemaName = "dbo";

        public static class Language
        {
            private const string Name = "LANGUAGETABLE";
            /// <summary>
            /// Built during static initialization from the two constants, so it is set before the
            /// field is first read.
            /// </summary>
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, Name);

            public static class Columns
            {
                public const string LanguageId = "LANGUAGEID";
                public const string LabelFile = "LABELFILE";
            }
        }

        public static class LedgerTable
        {
            public const string Name = "LEDGERTABLE";
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                public const string DataAreaId = "DATAAREAID";
                public const string AccountNum = "ACCOUNTNUM";
                public const string AccountName = "ACCOUNTNAME";
            }
        }

        public static class Dimensions
        {
            public const string Name = "DIMENSIONS";
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, Name);

            public static class Columns
            {
                public const string DataAreaId = "DATAAREAID";
                public const string DimensionCode = "DIMENSIONCODE";
                public const string Num = "NUM";
                public const string RecId = "RECID";
            }
        }

        public static class LedgerPeriod
        {
            private const string Name = "LEDGERPERIOD";
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, Name);
            /// <summary>
            /// These are static readonly rather than const, so callers read them at run time
            /// instead of compiling the numbers in. Code that needs a constant expression, such as
            /// a switch case label, cannot use them.
            /// </summary>
            public static readonly int PeriodCodeOpening = 0;
            public static readonly int PeriodCodeNormal = 1;

            public static class Columns
            {
                public const string DataAreaId = "DATAAREAID";
                public const string PeriodStart = "PERIODSTART";
                public const string PeriodEnd = "PERIODEND";
                public const string PeriodCode = "PERIODCODE";
                public const string Commentaries = "COMMENTARIES";
            }
        }

        public static class DomainInfo
        {
            private const string Name = "DOMAININFO";
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, Name);

            public static class Columns
            {
                /// <summary>
                /// Id and Name are mixed case here, unlike the upper-case columns elsewhere, and
                /// ordinal comparisons treat ID and Id as different. Inside Columns these names
                /// hide the outer Id field and Name constant.
                /// </summary>
                public const string Id = "Id";
                public const string Name = "Name";
            }
        }

        public static class UserGroupInfo
        {
            private const string Name = "USERGROUPINFO";
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, Name);

            public static class Columns
            {
                public const string Id = "Id";
                public const string Name = "Name";
            }
        }

        public static class UserGroupList
        {
            private const string Name = "USERGROUPLIST";
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, Name);

            public static class Columns
            {
                public const string UserId = "USERID";
                public const string GroupId = "GROUPID";
            }
        }

        public static class CommonColumns
        {
            /// <summary>
            /// Column names shared by several tables, with the same text as per-table constants
            /// such as LedgerTable.Columns.RecId.
            /// </summary>
            public const string RecId = "RECID";
            public const string DataAreaId = "DATAAREAID";
            public const string AccountNum = "ACCOUNTNUM";
            public const string Id = "Id";
            public const string Name = "Name";
        }

        public static class InventDim
        {
            /// <summary>
            /// This class and the other Invent classes hold only a Name, with no Id or Columns, so
            /// no SourceTableId exists for them here.
            /// </summary>
            public const string Name = "INVENTDIM";
        }

        public static class InventSum
        {
            public const string Name = "INVENTSUM";
        }

        public static class InventSumDelta
        {
            public const string Name = "INVENTSUMDELTA";
        }

        public static class InventTrans
        {
            public const string Name = "INVENTTRANS";
        }
    }
}
