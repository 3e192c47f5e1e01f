/*
 * Central catalogue of names for the NAV database: the dbo schema, table names with their
 * identifiers, and column names grouped per table in nested static classes, so callers write e.g.
 * DynamicsNavSchema.Object.Columns.VersionList. Tables read directly get SourceTableId values,
 * while Dimension, Dimension Value and Dimension Set Entry get VirtualTableId values on the same
 * schema. Dimension Value and Dimension Set Entry take their shared column names from
 * DimensionColumns, so one edit there changes both.
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace Pelvazo.DataSource.DynamicsNav.Api
{
    public static class DynamicsNavSchema
    {
        /// <summary>
        /// Every table id in this class is built with this schema, so changing it moves all of them
        /// at once.
        /// </summary>
        public const string Schema = "dbo";

        public const string CompanyColumnName = "Pelvazo_Company";

        public static class DatabaseProperties
        {
            public const string TableName = "$ndo$dbproperty";

            public static readonly SourceTableId TableId = new SourceTableId(Schema, TableName);

            /// <summary>
            /// These names are lower case, unlike the mixed-case names of the other tables, so any
            /// case-sensitive comparison must use them exactly as written.
            /// </summary>
            public static class Columns
            {
                public static readonly string InvalidIndentifierChars = "invalididentifierchars";
                public static readonly string ConvertIdentifiers = "convertidentifiers";
                public static readonly string DatabaseVersionNo = "databaseversionno";
            }
        }

        public static class Object
        {
            public const string TableName = "Object";

            public static readonly SourceTableId TableId = new SourceTableId(Schema, TableName);

            /// <summary>
            /// Column names here and below are static readonly fields rather than const, so they
            /// cannot be used as attribute arguments or switch case labels.
            /// </summary>
            public static class Columns
            {
                public static readonly string Id = "ID";
                public static readonly string Type = "Type";
                public static readonly string Name = "Name";
                public static readonly string VersionList = "Version List";
            }
        }

        public static class ObjectMetadata
        {
            public const string ObjectMetadataTableName = "Object Metadata";
            public const string NavAppObjectMetadataTableName = "NAV App Object Metadata";
            public const string ApplicationObjectMetadataTableName = "Application Object Metadata";

            /// <summary>
            /// Holds three ids in the order Object Metadata, Application Object Metadata, NAV App
            /// Object Metadata, which is not the order the names are declared above; code walking
            /// the list sees this order.
            /// </summary>
            public static readonly System.Collections.Generic.IEnumerable<SourceTableId> TableIds = new[] { new SourceTableId(Schema, ObjectMetadataTableName), new SourceTableId(Schema, ApplicationObjectMetadataTableName), new SourceTableId(Schema, NavAppObjectMetadataTableName) };

            public static class Columns
            {
                public static readonly string ObjectId = "Object ID";
                public static readonly string ObjectType = "Object Type";
                public static readonly string Metadata = "Metadata";
                public static readonly string ObjectSubtype = "Object Subtype";
                public static readonly string ObjectName = "Object Name";
            }
        }

        public static class Companies
        {
            public const string TableName = "Company";

            public static readonly SourceTableId TableId = new SourceTableId(Schema, TableName);

            public static class Columns
            {
                public static readonly string CompanyName = "Name";
            }
        }

        public static class Dimensions
        {
            /// <summary>
            /// Unlike the other table names this is a DomainTableName, not a string const, so it
            /// can be passed to IDynamicsNavDatabaseNameGenerator; the id below casts it back to
            /// string.
            /// </summary>
            public static readonly DomainTableName TableName = new DomainTableName("Dimension");

            public static readonly VirtualTableId TableId = new VirtualTableId(Schema, (string)TableName);

            public static class Columns
            {
                public static readonly string Code = "Code";
                public static readonly string Name = "Name";
            }
        }

        public static class DimensionValues
        {
            public const string TableName = "Dimension Value";

            /// <summary>
            /// Virtual like Dimension and Dimension Set Entry, whereas the company, object and
            /// property tables use SourceTableId.
            /// </summary>
            public static readonly VirtualTableId TableId = new VirtualTableId(Schema, TableName);

            public static class Columns
            {
                public static readonly string Code = "Code";
                public static readonly string Name = "Name";
                /// <summary>
                /// These two point at DimensionColumns, so Dimension Value and Dimension Set Entry
                /// always share the same text for these columns.
                /// </summary>
                public static readonly string DimensionCode = DimensionColumns.DimensionCode;
                public static readonly string DimensionValueType = DimensionColumns.DimensionValueType;
            }
        }

        public static class DimensionSetEntry
        {
            public const string TableName = "Dimension Set Entry";

            public static readonly VirtualTableId TableId = new VirtualTableId(Schema, TableName);

            public static class Columns
            {
                public static readonly string DimensionSetId = DimensionColumns.DimensionSetId;
                public static readonly string DimensionCode = DimensionColumns.DimensionCode;
                public static readonly string DimensionValueCode = DimensionColumns.DimensionValueCode;
            }
        }

        /// <summary>
        /// Columns shared across dimension tables; within this file TableId is the only one no
        /// per-table class refers to.
        /// </summary>
        public static class DimensionColumns
        {
            public static readonly string TableId = "Table ID";
            public static readonly string DimensionSetId = "Dimension Set ID";

            public static readonly string DimensionCode = "Dimension Code";
            public static readonly string DimensionValueCode = "Dimension Value Code";
            public static readonly string DimensionValueType = "Dimension Value Type";
        }

        public static class BaseTableColumns
        {
            public static readonly string SystemId = "$systemId";
            public static readonly string SystemCreatedAt = "$systemCreatedAt";
            public static readonly string SystemCreatedBy = "$systemCreatedBy";
            public static readonly string SystemModifiedAt = "$systemModifiedAt";
            public static readonly string SystemModifiedBy = "$systemModifiedBy";
        }

        /// <summary>
        /// Gathers all five BaseTableColumns names in declaration order so code can check or skip
        /// them together; a column added to BaseTableColumns also needs an entry here.
        /// </summary>
        public static readonly System.Collections.Generic.IEnumerable<string> BaseTableColumnNames = new System.Collections.Generic.List<string>()
            {
                BaseTableColumns.SystemId,
                BaseTableColumns.SystemCreatedAt,
                BaseTableColumns.SystemCreatedBy,
                BaseTableColumns.SystemModifiedAt,
                BaseTableColumns.SystemModifiedBy
            };
    }
}
