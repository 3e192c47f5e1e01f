/*
 * Fixed strings for SQL Server Analysis Services: the measures dimension's unique name, the
 * unknown member name, and several member property names, kept in the exact case given.
 */
namespace Pelvazo.Query
{
    public static class SsasConstants
    {
        /// <summary>
        /// Bracketed as an MDX identifier, the form a unique name takes.
        /// </summary>
        public const string MeasuresUniqueName = "[Measures]";
        public const string UnknownMember = "UNKNOWNMEMBER";
        public const string AssociatedMeasureGroup = "ASSOCIATED_MEASURE_GROUP";
        public const string SolveOrder = "SOLVE_ORDER";
        public const string Hidden = "HIDDEN";
        public const string Dynamic = "DYNAMIC";
        public const string Visible = "VISIBLE";
        public const string DisplayFolder = "DISPLAY_FOLDER";
        public const string CaptionMemberProperty = "Caption";
        public const string UniqueNameMemberProperty = "UName";
        public const string FormatStringProperty = "FormatString";
    }
}
