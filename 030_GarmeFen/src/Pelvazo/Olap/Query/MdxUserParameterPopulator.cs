/*
 * Rejects MDX that still contains any of three retired user tokens (SID, user name, email) by
 * throwing DeprecatedMdxTokenException. Text without them comes back unchanged, so no token is
 * ever replaced.
 */
namespace Pelvazo.Olap.Query
{
    using System.Text.RegularExpressions;
    using GarmeFen.Resources.Query;
    using Pelvazo.Query;
    using Pelvazo.Query.QueryParts;

    public class MdxUserParameterPopulator
    {
        /// <summary>
        /// The token is escaped so it matches as literal text, anywhere in the expression and in
        /// any letter case.
        /// </summary>
        private static readonly Regex SidRegex = new Regex(Regex.Escape(TemplateTokens.CurrentSid), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        private static readonly Regex UserNameRegex = new Regex(Regex.Escape(TemplateTokens.CurrentUserName), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        private static readonly Regex EmailRegex = new Regex(Regex.Escape(TemplateTokens.CurrentEmail), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        public string Populate(string expression)
        {
            // The checks run in this order, so an expression that holds several retired tokens
            // reports only the first one found.
            if (SidRegex.IsMatch(expression))
            {
                throw new DeprecatedMdxTokenException("Found deprecated MDX token $CurrentSid", GarmeFen.Resources.Query.QueryText.Error_CurrentSidTokenDeprecated);
            }

            if (UserNameRegex.IsMatch(expression))
            {
                throw new DeprecatedMdxTokenException("Found deprecated MDX token $CurrentUserName", GarmeFen.Resources.Query.QueryText.Error_CurrentUserNameTokenDeprecated);
            }

            if (EmailRegex.IsMatch(expression))
            {
                throw new DeprecatedMdxTokenException("Found deprecated MDX token $CurrentEmail", GarmeFen.Resources.Query.QueryText.Error_CurrentEmailTokenDeprecated);
            }

            return expression;
        }
    }
}
