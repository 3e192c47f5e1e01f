/*
 * Maps each listed DescendantsFlag value to the MDX keyword text for that flag, using a lookup
 * table built once when the class is first used and read through the ToMdx extension method.
 */
using System.Collections.Generic;

namespace Pelvazo.Query.QueryParts
{
    public static class DescendantsFlagExtensions
    {
        private static readonly Dictionary<DescendantsFlag, string> MdxEquivalents = new Dictionary<DescendantsFlag, string>
            {
                {DescendantsFlag.Self, "SELF"}, 
                {DescendantsFlag.After, "AFTER"},
                {DescendantsFlag.Before, "BEFORE"}, 
                {DescendantsFlag.BeforeAndAfter, "BEFORE_AND_AFTER"}, 
                {DescendantsFlag.SelfAndAfter, "SELF_AND_AFTER"}, 
                {DescendantsFlag.SelfAndBefore, "SELF_AND_BEFORE"}, 
                {DescendantsFlag.SelfBeforeAfter, "SELF_BEFORE_AFTER"}, 
                {DescendantsFlag.Leaves, "LEAVES"}
            };

        public static string ToMdx(this DescendantsFlag flag)
        {
            // A value not listed in the table makes the dictionary indexer throw
            // KeyNotFoundException rather than return a fallback string.
            return MdxEquivalents[flag];
        }
    }
}
