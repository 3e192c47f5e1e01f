using Pelvazo.DataSource.Api.Common.Schema;

namespace Pelvazo.DataSource.DynamicsBCCloud.Api
{
    /// <summary>
    /// Names of the Business Central tables and columns the connector reads. Table names use
    /// underscores for spaces ("Dimension_Set_Entry"), as the cube model compares them.
    /// </summary>
    public static class DynamicsBcCloudSchema
    {
        public const string Schema = "";

        public static class DimensionSetEntry
        {
            public const string TableName = "Dimension_Set_Entry";

            public static readonly SourceTableId TableId = new SourceTableId(Schema, TableName);

            public static class Columns
            {
                public const string DimensionSetId = "Dimension_Set_ID";
                public const string DimensionCode = "Dimension_Code";
                public const string DimensionValueCode = "Dimension_Value_Code";
                public const string DimensionValueName = "Dimension_Value_Name";
            }
        }
    }
}
