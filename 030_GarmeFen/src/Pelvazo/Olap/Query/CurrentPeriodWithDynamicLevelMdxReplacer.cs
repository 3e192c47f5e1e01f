/*
 * Replaces each occurrence of the dynamic-level current-period token, written as the token
 * followed by a parenthesised @-prefixed field key, with the unique name of the cube member for
 * today's date. ReplaceCurrentPeriodToken finds the matches. It computes the date once and hands
 * each match to CurrentDateMember. CurrentDateMember reads the level from the template instance,
 * resolves it through the cube definition and returns the member's unique name.
 */
using System;
using System.Text.RegularExpressions;
using NodaTime;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using GarmeFen.Resources.Query;
using QueryText = GarmeFen.Resources.Query.QueryText;

namespace Pelvazo.Olap.Query
{
    public class CurrentPeriodWithDynamicLevelMdxReplacer
    {
        private static readonly Regex CurrentDateRegex = new Regex(Regex.Escape(TemplateTokens.CurrentPeriodWithDynamicLevel) + "\\((@\\w*)\\)", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
        private ICubeDefinition _CubeDef;

        public CurrentPeriodWithDynamicLevelMdxReplacer(ICubeDefinition cubeDefinition)
        {
            _CubeDef = cubeDefinition;
        }

        public string ReplaceCurrentPeriodToken(string expression, TypedTemplateInstance typedTemplateInstance)
        {
            if (CurrentDateRegex.IsMatch(expression))
            {
                // The date is taken once before replacing, so every match in one expression gets
                // the same date, computed in the machine's default time zone.
                var timeZone = DateTimeZoneProviders.Bcl.GetSystemDefault();
                var currentDate = new CurrentQueryDateProvider().CurrentDate(timeZone);

                expression = CurrentDateRegex.Replace(expression, match => CurrentDateMember(typedTemplateInstance, match.Groups[1].Value, currentDate));
            }
            return expression;
        }

        private string CurrentDateMember(TypedTemplateInstance typedTemplateInstance, string levelFieldKey, DateTime currentDate)
        {
            // The cast gives null both when the field is absent and when its value is not a Level,
            // and either case raises the diagnosis exception below.
            Level level = typedTemplateInstance.GetInstanceValue(levelFieldKey) as Level;

            if (level == null)
            {
                throw new QueryPartDiagnosisException(typedTemplateInstance.Guid, "No level specified for " + TemplateTokens.CurrentPeriodWithDynamicLevel + " token.");
            }

            // The level is looked up again in the cube by unique name rather than used directly; a
            // null member passes through the cast and is reported below.
            IUniqueNameCubeObject memberForDate = (IUniqueNameCubeObject)_CubeDef.GetMemberForDate(_CubeDef.GetLevel(level.UniqueName), currentDate);

            if(memberForDate == null)
            {
                throw new QueryPartDiagnosisException(typedTemplateInstance.Guid,
                     "Couldn't find current date member for " + level.UniqueName + " level", QueryText.Error_ContextDateNotInCube);
            }

            return memberForDate.UniqueName;
        }
    }
}
