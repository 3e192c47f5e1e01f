/*
 * Orders two Datasource values field by field and returns at the first field that differs: id
 * numerically, then name, then repositoryUrl by ordinal string comparison, then
 * hasIncrementalExtract with false before true. Both methods apply the same order. The second
 * takes an untyped object together with a typed value: it tests the object for null but reads
 * every field from the typed value. A null right-hand side makes the left value sort after it.
 */
using Microsoft.FSharp.Core;

namespace Combinators
{
    internal static class DatasourceComparer
    {
        /// <summary>
        /// The Unit parameter carries no data. Callers should test only the sign of the result,
        /// because the string stages return CompareOrdinal's value unchanged, and that value is not
        /// limited to -1 and 1.
        /// </summary>
        internal static int CompareDatasources(ObmeDor.Tableau.Vizportal.Datasource @this, ObmeDor.Tableau.Vizportal.Datasource obj, Microsoft.FSharp.Core.Unit unitVar)
        {
            if (obj != null)
            {
                int idOrder;
                int v1 = @this.id;
                int v2 = obj.id;
                int v3;
                // The ids are compared first. For example, ids 3 and 7 give -1, and the names are
                // never looked at.
                if (v1 < v2)
                {
                    v3 = -1;
                }
                else
                {
                    v3 = (v1 > v2 ? 1 : 0);
                }
                idOrder = v3;
                if (idOrder < 0)
                    return idOrder;
                if (idOrder > 0)
                    return idOrder;
                // CompareOrdinal compares UTF-16 code units without regard to culture, so "Z"
                // (0x5A) sorts before "a" (0x61).
                v1 = string.CompareOrdinal(@this.name, obj.name);
                if (v1 < 0)
                    return v1;
                if (v1 > 0)
                    return v1;
                v1 = string.CompareOrdinal(@this.repositoryUrl, obj.repositoryUrl);
                if (v1 < 0)
                    return v1;
                if (v1 > 0)
                    return v1;
                bool thisHasIncrementalExtract = @this.hasIncrementalExtract;
                bool otherHasIncrementalExtract = obj.hasIncrementalExtract;
                // The booleans are mapped to 0 and 1, so false sorts before true. When all four
                // fields match, the method returns 0.
                if ((thisHasIncrementalExtract ? 1 : 0) < (otherHasIncrementalExtract ? 1 : 0))
                {
                    return -1;
                }
                return ((thisHasIncrementalExtract ? 1 : 0) > (otherHasIncrementalExtract ? 1 : 0) ? 1 : 0);
            }
            // When obj is null, the result is 1, so any instance sorts after null.
            return 1;
        }

        internal static int CompareDatasourceObjects(ObmeDor.Tableau.Vizportal.Datasource @this, object obj, ObmeDor.Tableau.Vizportal.Datasource objTemp, Microsoft.FSharp.Core.Unit unitVar)
        {
            // The cast throws when obj is non-null but not a Datasource. After this test, all
            // fields are read from objTemp, so the result reflects objTemp and not obj.
            if ((ObmeDor.Tableau.Vizportal.Datasource)obj != null)
            {
                int idOrder;
                int v1 = @this.id;
                int v2 = objTemp.id;
                int v3;
                if (v1 < v2)
                {
                    v3 = -1;
                }
                else
                {
                    v3 = (v1 > v2 ? 1 : 0);
                }
                idOrder = v3;
                if (idOrder < 0)
                    return idOrder;
                if (idOrder > 0)
                    return idOrder;
                v1 = string.CompareOrdinal(@this.name, objTemp.name);
                if (v1 < 0)
                    return v1;
                if (v1 > 0)
                    return v1;
                v1 = string.CompareOrdinal(@this.repositoryUrl, objTemp.repositoryUrl);
                if (v1 < 0)
                    return v1;
                if (v1 > 0)
                    return v1;
                bool thisHasIncrementalExtract = @this.hasIncrementalExtract;
                bool otherHasIncrementalExtract = objTemp.hasIncrementalExtract;
                if ((thisHasIncrementalExtract ? 1 : 0) < (otherHasIncrementalExtract ? 1 : 0))
                {
                    return -1;
                }
                return ((thisHasIncrementalExtract ? 1 : 0) > (otherHasIncrementalExtract ? 1 : 0) ? 1 : 0);
            }
            return 1;
        }
    }
}
