/*
 * Holds table and column names under AxSchema, with no Ax version in the class name. SchemaName is
 * public so other code can build ids in the same schema. DataArea.Id is the id the company column
 * providers turn into a virtual id to test for the DATAAREA table.
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace Pelvazo.DataSource.DynamicsAx.Api.Schema
{
    public static class AxSchema
    {
        public const string SchemaName = "dbo";

        public static class VirtualDataAreaList
        {
            public const string Name = "VIRTUALDATAAREALIST";
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, Name);

            public static class Columns
            {
                public const string CompanyId = "ID";
                /// <summary>
                /// The same text as TableCollectionList.Columns.VirtualCompanyId; the constant's
                /// name says company while the column's name says data area.
                /// </summary>
                public const string VirtualCompanyId = "VIRTUALDATAAREA";
            }
        }

        public static class TableCollectionList
        {
            private const string Name = "TABLECOLLECTIONLIST";
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, Name);

            public static class Columns
            {
                public const string TableCollection = "TABLECOLLECTION";
                public const string VirtualCompanyId = "VIRTUALDATAAREA";
            }
        }

        public static class DataArea
        {
            /// <summary>
            /// Private, so only Id is visible; the company column providers pass Id.ToVirtual() to
            /// their judge.
            /// </summary>
            private const string Name = "DATAAREA";
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, Name);

            public static class Columns
            {
                /// <summary>
                /// ID is also the literal the company column providers return for the DATAAREA
                /// case. Inside Columns this constant hides the outer Id field.
                /// </summary>
                public const string Id = "ID";
                public const string Name = "NAME";
                public const string Partition = "PARTITION";
            }
        }

        public static class User
        {
            private const string Name = "USERINFO";
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, Name);

            public static class Columns
            {
                public const string Id = "ID";
                public const string Name = "NAME";
                /// <summary>
                /// The constant is called Enabled, but the column is ENABLE.
                /// </summary>
                public const string Enabled = "ENABLE";
                public const string Company = "COMPANY";
                public const string Domain = "NETWORKDOMAIN";
                public const string UserName = "NETWORKALIAS";
                public const string Sid = "SID";
                public const string Partition = "PARTITION";
            }
        }

        public static class CompanyInfo
        {
            public const string Name = "COMPANYINFO";
            public static readonly SourceTableId Id = new SourceTableId(SchemaName, Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                public const string DataArea = "DATAAREA";
            }
        }

        public static class CommonColumns
        {
            /// <summary>
            /// DataAreaId and DataArea are the two exact names CompanyColumnProvider accepts
            /// outside the DATAAREA case.
            /// </summary>
            public const string RecId = "RECID";
            public const string DataAreaId = "DATAAREAID";
            public const string DataArea = "DATAAREA";
        }
    }
}
