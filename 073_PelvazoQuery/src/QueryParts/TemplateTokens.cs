/*
 * Collects the dollar-prefixed placeholder strings of expression templates as static readonly
 * fields, so code refers to one shared definition of each token. Because they are readonly fields
 * rather than constants, callers read the values at run time instead of compiling copies into
 * their own assemblies.
 */
namespace Pelvazo.Query.QueryParts
{
    public static class TemplateTokens
    {
        /// <summary>
        /// Several tokens begin with the full text of another: $OppositeAxis starts
        /// $OppositeAxisFinal and $OppositeAxis.CurrentTuple, and $CurrentPeriod starts
        /// $CurrentPeriodWithDynamicLevel. Plain text replacement must therefore handle the longer
        /// token first.
        /// </summary>
        public static readonly string OppositeAxis = "$OppositeAxis";
        public static readonly string OppositeAxisPreAxisFilters = "$OppositeAxisPreAxisFilters";
        public static readonly string OppositeAxisPostOrder = "$OppositeAxisPostOrder";
        public static readonly string OppositeAxisFinal = "$OppositeAxisFinal";
        public static readonly string OppositeAxisCurrentTuple = "$OppositeAxis.CurrentTuple";
        public static readonly string OppositeAxisDefaultHierarchy = "$OppositeAxis.DefaultHierarchy";
        public static readonly string FilterCurrentTuple = "$Filter.CurrentTuple";
        public static readonly string Materialize = "$Materialize";
        public static readonly string Hierarchy = "$Hierarchy";
        public static readonly string Drillthrough = "$Drillthrough";
        public static readonly string CurrentMemberTuple = "$CurrentMemberTuple";
        public static readonly string DefaultMemberTuple = "$DefaultMemberTuple";
        public static readonly string DefaultMemberNonMeasuresTuple = "$DefaultMemberNonMeasuresTuple";
        public static readonly string CurrentMembers = "$CurrentMembers";
        public static readonly string Today = "$Today";
        public static readonly string DateDimensionKeyFormat = "$DateDimensionKeyFormat";
        public static readonly string CurrentPeriodWithDynamicLevel = "$CurrentPeriodWithDynamicLevel";
        public static readonly string CurrentPeriod = "$CurrentPeriod";
        public static readonly string IsMemberOf = "$IsMemberOf";
        public static readonly string CurrentUserName = "$CurrentUserName";
        public static readonly string CurrentSid = "$CurrentSid";
        public static readonly string CurrentEmail = "$CurrentEmail";
    }
}
