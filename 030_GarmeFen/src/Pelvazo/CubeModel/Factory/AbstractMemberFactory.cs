/*
 * Base for factories that build cube members from XML nodes or ADOMD members, and it also turns
 * escaped XML property element names back into bare property names.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.CubeModel.Factory
{
    public abstract class AbstractMemberFactory
    {
        internal abstract IPelvazoMember BuildMember(XmlNode member);

        internal abstract IPelvazoMember BuildMember(Microsoft.AnalysisServices.AdomdClient.Member member);

        private static Regex openBraceEscape = new Regex("_x005B_", RegexOptions.Compiled);
        private static Regex closeBraceEscape = new Regex("_x005D_", RegexOptions.Compiled);
        private static Regex spaceEscape = new Regex("_x0020_", RegexOptions.Compiled);
        private static Regex dollarEscape = new Regex("_x0024_", RegexOptions.Compiled);

        /// <summary>
        /// The four escape sequences are first replaced by their characters, then only the text
        /// after the last '[' is kept and any ']' at its ends is trimmed. For example,
        /// "_x005B_Dim_x005D_._x005B_My_x0020_Prop_x005D_" becomes "[Dim].[My Prop]" and then "My
        /// Prop". If there is no '[' at all, LastIndexOf gives -1, so the whole string is kept.
        /// </summary>
        public static string UnEscapePropertyElementName2005(string escapedName)
        {
            if (escapedName == null) throw new ArgumentNullException(nameof(escapedName));
            string rval = openBraceEscape.Replace(escapedName, "[");
            rval = closeBraceEscape.Replace(rval, "]");
            rval = spaceEscape.Replace(rval, " ");
            rval = dollarEscape.Replace(rval, "$");
            // remove everything in front of and including the last open bracket
            rval = rval.Substring(rval.LastIndexOf('[') + 1).Trim("]".ToCharArray());
            return rval;
        }
    }
}
