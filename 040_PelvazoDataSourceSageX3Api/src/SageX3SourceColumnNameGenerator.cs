/*
 * Converts between a domain column name plus a dimension number and a database column name, by
 * joining on an underscore or splitting at the last underscore.
 */
using System;
using Pelvazo.Text;

namespace Pelvazo.DataSource.SageX3.Api
{
    public class SageX3SourceColumnNameGenerator
        : ISageX3SourceColumnNameGenerator
    {
        private const string DimensionNumberDelimiter = "_";

        /// <summary>
        /// Appends an underscore and the number as rendered by ToPlainString. The default of 0
        /// still adds a suffix.
        /// </summary>
        public DatabaseColumnName GetSourceColumnName(DomainColumnName domainColumnName, uint dimensionNumber = 0)
        {
            return new DatabaseColumnName((string)domainColumnName + DimensionNumberDelimiter + dimensionNumber.ToPlainString());
        }

        /// <summary>
        /// Example: in CCE_2 the last underscore is at index 3, which is neither 0 nor the final
        /// position, so "2" is parsed as 2. The inputs _2, CCE_, CCE and CCE_x each give null.
        /// </summary>
        public int? GetDimensionNumber(DatabaseColumnName databaseColumnName)
        {
            int dimensionSplitIndex = databaseColumnName.Value.LastIndexOf(DimensionNumberDelimiter, StringComparison.OrdinalIgnoreCase);
            if(dimensionSplitIndex < 1  || dimensionSplitIndex == databaseColumnName.Value.Length - 1)
            {
                return null;
            }

            return int.TryParse(databaseColumnName.Value[(dimensionSplitIndex + 1)..], out int dimension) 
                ? dimension 
                : null;
        }

        /// <summary>
        /// Splitting at the last underscore lets names containing underscores round-trip, so
        /// MY_COL_1 gives MY_COL. The suffix itself is not checked to be numeric.
        /// </summary>
        public DomainColumnName GetDomainColumnName(DatabaseColumnName databaseColumnName)
        {
            int dimensionSplitIndex =
                databaseColumnName.Value.LastIndexOf(DimensionNumberDelimiter, StringComparison.OrdinalIgnoreCase);
            return dimensionSplitIndex >= 1 && dimensionSplitIndex != databaseColumnName.Value.Length - 1
                ? new DomainColumnName(databaseColumnName.Value[..dimensionSplitIndex]) 
                : null;
        }
    }
}
