/*
 * Holds dbo table and column names grouped under Ax6 rather than the shared Ax6And7 set, each
 * table with a SourceTableId built from the literal "dbo".
 */
using Pelvazo.DataSource.Api.Common.Schema;

namespace Pelvazo.DataSource.DynamicsAx.Api.Schema
{
    public static class Ax6Schema
    {
        public static class DimensionAttributeValueSetItem
        {
            public const string Name = "DIMENSIONATTRIBUTEVALUESETITEM";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                /// <summary>
                /// These columns equal the Name text of
                /// Ax6And7CommonSchema.DimensionAttributeValueSet and DimensionAttributeValue; the
                /// constants are copies, not references.
                /// </summary>
                public const string DimensionAttributeValueSet = "DIMENSIONATTRIBUTEVALUESET";
                public const string DimensionAttributeValue = "DIMENSIONATTRIBUTEVALUE";
            }
        }

        public static class DimensionAttributeValueGroupCombination
        {
            public const string Name = "DIMENSIONATTRIBUTEVALUEGROUPCOMBINATION";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                /// <summary>
                /// DIMENSIONATTRIBUTEVALUEGROUP also appears in
                /// Ax6And7CommonSchema.DimensionAttributeLevelValue, and
                /// DIMENSIONATTRIBUTEVALUECOMBINATION equals that class's
                /// DimensionAttributeValueCombination.Name.
                /// </summary>
                public const string DimensionAttributeValueGroup = "DIMENSIONATTRIBUTEVALUEGROUP";
                public const string DimensionAttributeValueCombination = "DIMENSIONATTRIBUTEVALUECOMBINATION";
            }
        }


        public static class RetailChannelTable
        {
            public const string Name = "RETAILCHANNELTABLE";
            public static readonly SourceTableId Id = new SourceTableId("dbo", Name);

            public static class Columns
            {
                public const string RecId = "RECID";
                /// <summary>
                /// This column is OMOPERATINGUNITID, not the OMOPERATINGUNITNUMBER column that
                /// OmOperatingUnit lists.
                /// </summary>
                public const string OperatingUnitId = "OMOPERATINGUNITID";
            }
        }

    }
}
