/*
 * Rewrites the current-period token in a template MDX expression as MDX that names the current
 * time member of a hierarchy taken from the template instance. ReplaceInExpression calls
 * CurrentPeriodMdx for each token match. CurrentPeriodMdx builds a member at the hierarchy's
 * deepest level from today's date, in the model's time zone, and wraps it in an ancestor step when
 * the token asks for a coarser level. Resource switches and the storage engine decide the form of
 * that member: a plain unique name, a cross join or Exists lookup, or a candidate set that yields
 * a member only when exactly one matches. Failures raise CurrentPeriodException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources;
using GarmeFen.Resources.Query;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Time.Formatting;
using Member = Pelvazo.Mdx.MdxClass.Member;
using QueryText = GarmeFen.Resources.Query.QueryText;

namespace Pelvazo.Olap.Query
{

    public class CurrentPeriodMdxReplacer
    {
        ICubeDefinition cubeDef;
        private ICurrentQueryDateProvider currentQueryDateProvider;
        private Amo.IAmoDataManager amoDataManager;
        protected readonly IDateDimensionKeyFormatProvider DateDimensionKeyFormatProvider;

        public CurrentPeriodMdxReplacer(ICubeDefinition cubeDef, ICurrentQueryDateProvider currentQueryDateProvider, Amo.IAmoDataManager amoDataManager, IDateDimensionKeyFormatProvider dateDimensionKeyFormatProvider)
        {
            this.cubeDef = cubeDef;
            this.currentQueryDateProvider = currentQueryDateProvider;
            this.amoDataManager = amoDataManager;
            DateDimensionKeyFormatProvider = dateDimensionKeyFormatProvider;
        }

        /// <summary>
        /// Matches an optional '[', the token, then '(' followed by an '@' field name, a comma and
        /// a level word, then ')' and an optional ']'; the named groups feed CurrentPeriodMdx.
        /// </summary>
        static readonly Regex CurrentPeriodRegex = new($"\\[?{Regex.Escape(TemplateTokens.CurrentPeriod)}\\((?<field>@\\w+),\\s*(?<level>\\w+)\\)\\]?", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Wraps each whole match, including any brackets it already captured, in one more pair of
        /// square brackets; it does not resolve anything.
        /// </summary>
        public static string Parameterize(string expression)
        {
            return CurrentPeriodRegex.Replace(expression, match =>
            {
                return $"[{match.Value}]";
            });
        }

        public string ReplaceInExpression(DomGenerator domGenerator, string expression, TypedTemplateInstance typedTemplateInstance)
        {
            return CurrentPeriodRegex.Replace(expression, match =>
            {
                return CurrentPeriodMdx(domGenerator, typedTemplateInstance, match.Groups["field"].Value, match.Groups["level"].Value);
            });
        }

        /// <summary>
        /// The level word must parse as a TimeAttributeType name. When the deepest level already
        /// has that type, the member is returned as built; otherwise it is lifted with Ancestor,
        /// e.g. a Date-level member for a Months token.
        /// </summary>
        private string CurrentPeriodMdx(DomGenerator domGenerator, TypedTemplateInstance typedTemplateInstance, string hierarchyField, string timeAttributeTypeName)
        {
            var hierarchy = GetHierarchy(typedTemplateInstance, hierarchyField);
            // Takes the last level that GetLevels returns as the deepest one, so the current
            // period is always built at the finest grain first.
            var deepestLevel = cubeDef.GetLevels(hierarchy).Last();
            var currentPeriod = CurrentPeriodAtLowestLevelMdx(domGenerator, deepestLevel, hierarchy);
            var attributeType = ParseTimeAttributeType(timeAttributeTypeName);
            return (deepestLevel.TimeAttributeType != attributeType) ? Ancestor(currentPeriod, hierarchy, attributeType) : currentPeriod;
        }

        /// <summary>
        /// The field must hold a Hierarchy object; any other value, including null, throws. Only
        /// its unique name is used afterwards.
        /// </summary>
        static string GetHierarchy(TypedTemplateInstance typedTemplateInstance, string hierarchyField)
        {
            if (typedTemplateInstance.GetInstanceValue(hierarchyField) is not Hierarchy hierarchy)
            {
                throw new CurrentPeriodException("Specified field doesn't contain a hierarchy");
            }
            return hierarchy.UniqueName;
        }

        /// <summary>
        /// Only a plain unique name (IsUniqueName true) is refined by key-attribute count. No key
        /// attributes probes the name through StrToMember; one key attribute resolves the member
        /// directly; several non-null keys need a composite match; a null key attribute throws.
        /// </summary>
        internal string CurrentPeriodAtLowestLevelMdx(DomGenerator domGenerator, IPelvazoLevel lowestLevelInHierarchy, string hierarchy)
        {
            // The switch chooses the engine-agnostic translation (three fallbacks) or the older
            // path that branches on Tabular versus other engines.
            var cp = (ResourceSwitch.AgnosticMultidimensionalCurrentPeriod.Enabled ?
                TranslateTimeHierarchy(domGenerator, lowestLevelInHierarchy, hierarchy) : TranslateTimeHierarchyByStorageEngine(lowestLevelInHierarchy, hierarchy));
            // Cross join and Exists expressions are already complete MDX, so they skip the
            // key-attribute handling below.
            if (!cp.IsUniqueName)
            {
                return cp.Mdx;
            }
            var keyAttributes = cubeDef.GetKeyAttributesForLevel(lowestLevelInHierarchy);
            return keyAttributes switch
            {
                [] => OneOfAllPossiblePeriodMembers(domGenerator, cp.Mdx, Array.Empty<string>()),
                [_] => SpecificPeriodMember(cp.Mdx),
                _ when keyAttributes.None(static a => a is null) => CanResolveMultiCalendarCurrentPeriodFromCubeModel
                    ? OneOfCandidateMembers(domGenerator, CurrentPeriodCandidateSet(lowestLevelInHierarchy.UniqueName, hierarchy, CurrentPeriodKey(lowestLevelInHierarchy.UniqueName, lowestLevelInHierarchy.TimeAttributeType, hierarchy)), static c => c)
                    : OneOfAllPossiblePeriodMembers(domGenerator, cp.Mdx, keyAttributes),
                _ => throw new CurrentPeriodException($"{lowestLevelInHierarchy} level has unresolvable key attributes")
            };
        }

        /// <summary>
        /// Filtering candidates by KEY0 is used only when the switch is on, unique names may be
        /// inlined, and the engine is not Tabular.
        /// </summary>
        bool CanResolveMultiCalendarCurrentPeriodFromCubeModel
            => ResourceSwitch.ResolveMultiCalendarCurrentPeriodFromCubeModel.Enabled
            && CanInlineCurrentPeriodUniqueName
            && cubeDef.StorageEngine != StorageEngine.Tabular;

        /// <summary>
        /// For Tabular, the flag stays true unless the level's source attribute is ordered by
        /// Caption, because in that case the result is a cross-join expression rather than a unique
        /// name.
        /// </summary>
        private CurrentPeriodExpression TranslateTimeHierarchyByStorageEngine(IPelvazoLevel lowestLevelInHierarchy, string hierarchy)
            => cubeDef.StorageEngine == StorageEngine.Tabular
                ? new CurrentPeriodExpression(TranslateTimeHierarchyForTabular(lowestLevelInHierarchy, hierarchy),
                    IsUniqueName: amoDataManager.GetAttribute(amoDataManager.GetSourceAttributeForLevel(lowestLevelInHierarchy)).OrderByProperty != "Caption")
                : new CurrentPeriodExpression(GetCurrentPeriodAtLowestLevelUniqueName(lowestLevelInHierarchy.TimeAttributeType, lowestLevelInHierarchy.UniqueName, hierarchy), IsUniqueName: true);

        /// <summary>
        /// When the attribute is ordered by Caption, the key is built on its order-by attribute and
        /// the level member is then reached through a cross join. Otherwise the key is built on the
        /// level itself.
        /// </summary>
        private string TranslateTimeHierarchyForTabular(IPelvazoLevel lowestLevelInHierarchy, string hierarchy)
        {
            var attribute = amoDataManager.GetAttribute(amoDataManager.GetSourceAttributeForLevel(lowestLevelInHierarchy))
                ?? throw new CurrentPeriodException($"Could not find attribute {lowestLevelInHierarchy.UniqueName} from hierarchy {hierarchy}");
            var orderByingAttribute = attribute.OrderByProperty == "Caption";
            var attributeToRetrieve = orderByingAttribute ? attribute.OrderByAttribute : lowestLevelInHierarchy.UniqueName;

            // A Date level whose chosen attribute has a date-typed key uses the date-typed key
            // format; every other case goes through CurrentPeriodKeyByType.
            var currentPeriodAtLowestLevelUniqueName = lowestLevelInHierarchy.TimeAttributeType == TimeAttributeType.Date && amoDataManager.IsAttributeKeyDateTyped(attributeToRetrieve)
                ? attributeToRetrieve + ".&[" + CurrentDate().FormatWithSafeInvariant(DateDimensionKeyFormatProvider.DateTypedKeyFormat) + "]"
                : GetCurrentPeriodAtLowestLevelUniqueName(lowestLevelInHierarchy.TimeAttributeType, attributeToRetrieve, hierarchy);

            return orderByingAttribute
                ? LevelMemberByCrossJoin(lowestLevelInHierarchy.UniqueName, currentPeriodAtLowestLevelUniqueName)
                : currentPeriodAtLowestLevelUniqueName;
        }

        private string GetCurrentPeriodAtLowestLevelUniqueName(TimeAttributeType? period, string attribute, string hierarchy)
        {
            return $"{attribute}.&[{CurrentPeriodKeyByType(period, hierarchy)}]";
        }

        /// <summary>
        /// Only Date, Months and Years are supported; any other value, including null, throws. A
        /// Date level on Tabular uses the Tabular date format, while other engines use the
        /// overridable legacy date key.
        /// </summary>
        private string CurrentPeriodKeyByType(TimeAttributeType? period, string hierarchy)
        {
            return period switch
            {
                TimeAttributeType.Date => cubeDef.StorageEngine == StorageEngine.Tabular
                    ? CurrentDate().FormatWithSafeInvariant(DateDimensionKeyFormatProvider.TabularDateFormat)
                    : CurrentDateKey(),
                TimeAttributeType.Months => CurrentMonthKey(),
                TimeAttributeType.Years => CurrentYearKey(),
                _ => throw new CurrentPeriodException($"No known date format for lowest level of {hierarchy} hierarchy, whose lowest level is {period} type")
            };
        }

        /// <summary>
        /// Tries three strategies in order and keeps the first non-null result: go through an
        /// ordering attribute, go through a date-typed dimension key, or format the key directly on
        /// the level. A missing source attribute throws before any of them runs.
        /// </summary>
        internal CurrentPeriodExpression TranslateTimeHierarchy(DomGenerator domGenerator, IPelvazoLevel lowestLevelInHierarchy, string hierarchy)
        {
            var sourceAttributeUniqueName = amoDataManager.GetSourceAttributeForLevel(lowestLevelInHierarchy);
            var attribute = amoDataManager.GetAttribute(sourceAttributeUniqueName)
                ?? throw new CurrentPeriodException($"Could not find attribute {lowestLevelInHierarchy.UniqueName} from hierarchy {hierarchy}");

            return IdentifyByOrderingAttribute(domGenerator, lowestLevelInHierarchy, attribute, hierarchy)
                ?? IdentifyDimensionDateTypedKey(lowestLevelInHierarchy, sourceAttributeUniqueName)
                ?? FormatCurrentPeriodOnThisLevel(lowestLevelInHierarchy, hierarchy);
        }

        /// <summary>
        /// Returns null when there is no order-by attribute or when it is the level itself, which
        /// lets TranslateTimeHierarchy fall through to the next strategy. Both results it can
        /// return are expressions, not unique names.
        /// </summary>
        private CurrentPeriodExpression? IdentifyByOrderingAttribute(DomGenerator domGenerator, IPelvazoLevel level, IPelvazoHierarchy attribute, string hierarchy)
        {
            var orderByAttribute = attribute.OrderByAttribute;
            if (string.IsNullOrEmpty(orderByAttribute) || orderByAttribute == level.UniqueName)
            {
                return null;
            }
            var fallbackMdx = FormatCurrentPeriodMember(orderByAttribute, level.TimeAttributeType, hierarchy);
            if (CanResolveMultiCalendarCurrentPeriodFromCubeModel)
            {
                var keyAttributes = cubeDef.GetKeyAttributesForAttribute(orderByAttribute);
                // A composite key (more than one key attribute) means a key-only member reference
                // could be ambiguous, so the members are filtered by KEY0 and the level member is
                // found with Exists.
                if (keyAttributes is not null && keyAttributes.Count > 1)
                {
                    var candidateSet = CurrentPeriodCandidateSet($"{orderByAttribute}.Members", orderByAttribute, CurrentPeriodKey(orderByAttribute, level.TimeAttributeType, hierarchy));
                    return new(OneOfCandidateMembers(domGenerator, candidateSet, c => LevelMemberByExists(level.UniqueName, c)), IsUniqueName: false);
                }
            }
            return new(LevelMemberByCrossJoin(level.UniqueName, fallbackMdx), IsUniqueName: false);
        }

        /// <summary>
        /// Applies only to Date levels, and only when the dimension key is distinct from both the
        /// source attribute and the level and its key is date-typed.
        /// </summary>
        private CurrentPeriodExpression? IdentifyDimensionDateTypedKey(IPelvazoLevel level, string sourceAttributeUniqueName)
        {
            if (level.TimeAttributeType != TimeAttributeType.Date)
            {
                return null;
            }

            var dimensionKeyUniqueName = GetDimensionKeyFromLevel(level);
            if (string.IsNullOrEmpty(dimensionKeyUniqueName)
                || dimensionKeyUniqueName == sourceAttributeUniqueName
                || dimensionKeyUniqueName == level.UniqueName
                || !amoDataManager.IsAttributeKeyDateTyped(dimensionKeyUniqueName))
            {
                return null;
            }
            var currentPeriodAtLowestLevelUniqueName = CurrentDate().FormatWithSafeInvariant(DateDimensionKeyFormatProvider.DateTypedKeyFormat);

            var key = dimensionKeyUniqueName + ".&[" + currentPeriodAtLowestLevelUniqueName + "]";
            // Tabular reaches the level member through a cross join; other engines use Exists over
            // the level's members.
            var mdx = cubeDef.StorageEngine == StorageEngine.Tabular
                ? LevelMemberByCrossJoin(level.UniqueName, key)
                : LevelMemberByExists(level.UniqueName, key);
            return new(mdx, IsUniqueName: false);
        }

        /// <summary>
        /// For example, level [D].[Day] and key [D].[Key].&amp;[x] give "( [D].[Day] * {
        /// [D].[Key].&amp;[x] }).Item(0).Item(0)": the first member of the first tuple of the cross
        /// join.
        /// </summary>
        private static string LevelMemberByCrossJoin(string levelUniqueName, string keyMember)
            => $"( {levelUniqueName} * {{ {keyMember} }}).Item(0).Item(0)";

        private static string LevelMemberByExists(string levelUniqueName, string keyMember)
            => $"Exists({levelUniqueName}.Members, {{ {keyMember} }}).Item(0).Item(0)";

        /// <summary>
        /// Goes from the level to its hierarchy and then to that hierarchy's dimension key
        /// attribute. It returns null when the level, the hierarchy or the dimension name is
        /// missing.
        /// </summary>
        private string GetDimensionKeyFromLevel(IPelvazoLevel pelvazoLevel)
        {
            if (pelvazoLevel == null)
            {
                return null;
            }

            var attribute = cubeDef.GetHierarchy(pelvazoLevel.HierarchyUniqueName);
            if (!string.IsNullOrEmpty(attribute?.DimensionUniqueName))
            {
                return cubeDef.GetDimensionKeyAttribute(attribute.DimensionUniqueName);
            }

            return null;
        }

        private CurrentPeriodExpression FormatCurrentPeriodOnThisLevel(IPelvazoLevel level, string hierarchy)
            => new(FormatCurrentPeriodMember(level.UniqueName, level.TimeAttributeType, hierarchy), IsUniqueName: true);

        private string FormatCurrentPeriodMember(string attributeUniqueName, TimeAttributeType? timeAttributeType, string hierarchy)
        {
            var currentPeriodAtLowestLevelUniqueName = CurrentPeriodKey(attributeUniqueName, timeAttributeType, hierarchy);
            return $"{attributeUniqueName}.&[{currentPeriodAtLowestLevelUniqueName}]";
        }

        /// <summary>
        /// Same key choice as the Tabular path: a date-typed key on a Date level gets the
        /// date-typed format, and every other case is decided by time attribute type.
        /// </summary>
        private string CurrentPeriodKey(string attributeUniqueName, TimeAttributeType? timeAttributeType, string hierarchy)
        {
            return timeAttributeType == TimeAttributeType.Date && amoDataManager.IsAttributeKeyDateTyped(attributeUniqueName)
                ? CurrentDate().FormatWithSafeInvariant(DateDimensionKeyFormatProvider.DateTypedKeyFormat)
                : CurrentPeriodKeyByType(timeAttributeType, hierarchy);
        }

        /// <summary>
        /// When inlining is allowed, the unique name is checked against the cube model and the
        /// model's own unique name is returned; a missing member throws. Otherwise the name is
        /// quoted and resolved when the query runs.
        /// </summary>
        private string SpecificPeriodMember(string currentPeriodAtLowestLevelUniqueName)
        {
            if (CanInlineCurrentPeriodUniqueName)
            {
                var member = cubeDef.GetMember(currentPeriodAtLowestLevelUniqueName);
                return member?.UniqueName
                    ?? throw new CurrentPeriodException("Current period member " + currentPeriodAtLowestLevelUniqueName + " doesn't exist");
            }
            return StrToMember($"\"{currentPeriodAtLowestLevelUniqueName}\"");
        }

        protected virtual bool CanInlineCurrentPeriodUniqueName => ResourceSwitch.InlineCurrentPeriodUniqueName.Enabled;

        /// <summary>
        /// Builds a Filter that keeps members whose KEY0 property, read through the given
        /// hierarchy's CurrentMember, equals the period key as a string.
        /// </summary>
        static string CurrentPeriodCandidateSet(string memberSet, string hierarchyUniqueName, string periodKey)
        {
            return $"Filter({memberSet}, {hierarchyUniqueName}.CurrentMember.Properties(\"KEY0\") = \"{periodKey}\")";
        }

        /// <summary>
        /// The candidate set is aliased inline as CurrentPeriodCompositeCandidates; the expression
        /// gives a member only when exactly one candidate remains and null otherwise. With a
        /// generator that does not inline sets, the set is first moved into a declared named set.
        /// </summary>
        static string OneOfCandidateMembers(DomGenerator domGenerator, string candidateSet, Func<string, string> memberExpression)
        {
            var unique = $"Exists({candidateSet})";
            if (domGenerator is not null && !domGenerator.InlineSets)
            {
                unique = DeclareCurrentPeriodCandidatesStatically(domGenerator, unique);
            }
            return $"Iif(Count({unique} as CurrentPeriodCompositeCandidates) = 1, {memberExpression("CurrentPeriodCompositeCandidates.Item(0)")}, null)";
        }

        /// <summary>
        /// Completes a partial unique name with every key component after the first by nesting one
        /// Generate per extra key. With keys [A,B,C] it builds Generate(B.Members as Key1Set,
        /// Generate(C.Members as Key2Set, { ... })) and appends two closing parentheses. The inner
        /// member string adds "&amp;[" + KeyNSet.Current.Properties("KEY0") + "]" once per extra
        /// key.
        /// </summary>
        static string OneOfAllPossiblePeriodMembers(DomGenerator domGenerator, string periodPartialUniqueName, IEnumerable<string> keyAttributes)
        {
            var skipFirstKeyAttribute = keyAttributes.Skip(1).ToList();
            var generateStatement = skipFirstKeyAttribute.Select((a, i) => $"Generate({a}.Members as Key{i + 1}Set, ").Join(string.Empty);
            var otherComponentsExpression = "\"" + periodPartialUniqueName + "\"" + skipFirstKeyAttribute.Select((_, i) => $" + \"&[\" + Key{i + 1}Set.Current.Properties(\"KEY0\") + \"]\"").Join(string.Empty);
            // Each composed name goes through StrToMember with CONSTRAINED, guarded by
            // VBA!IsError, so a key combination that does not exist becomes null instead of
            // failing the query.
            var currentPeriodAtLowestLevelUniqueName = "{ Iif(VBA!IsError(" + StrToMember(otherComponentsExpression) + "), null, " + StrToMember(otherComponentsExpression) + ") }";
            var parensnthasToMatchGenerateHowever = skipFirstKeyAttribute.Select(_ => ")").Join(string.Empty);
            var unique = $"Exists({generateStatement + currentPeriodAtLowestLevelUniqueName + parensnthasToMatchGenerateHowever})";
            if (domGenerator is not null && !domGenerator.InlineSets)
            {
                unique = DeclareCurrentPeriodCandidatesStatically(domGenerator, unique);
            }
            // As with composite candidates, a single surviving member is the answer; zero or
            // several give null.
            return $"Iif(Count({unique} as CurrentPeriodCandidates) = 1, CurrentPeriodCandidates.Item(0), null)";
        }

        /// <summary>
        /// Each call gets a new GUID member name, so separate occurrences in one query never share
        /// a declaration. The MDX text is parsed before it is registered with the generator.
        /// </summary>
        private static string DeclareCurrentPeriodCandidatesStatically(DomGenerator domGenerator, string mdx)
        {
            const string DomName = "CurrentPeriodCandidates";
            var alias = new Member().Dimension(DomName, DomGenerator.ToBracketedString(Guid.NewGuid()));
            domGenerator.AddToDeclarationExpressions(ExpressionType.Set, alias, LoggingMdxParser.Compile(mdx));
            return alias.Print();
        }

        private static string StrToMember(string memberUniqueNameString)
        => $"StrToMember({memberUniqueNameString}, CONSTRAINED)";

        /// <summary>
        /// Enum.TryParse is called here without the ignore-case flag, so the level word must match
        /// the enum name's casing.
        /// </summary>
        private static TimeAttributeType ParseTimeAttributeType(string timeAttributeTypeName)
        {
            if (!Enum.TryParse(timeAttributeTypeName, out TimeAttributeType attributeType))
            {
                throw new CurrentPeriodException(timeAttributeTypeName + " is not a recognized time attribute type");
            }
            return attributeType;
        }

        /// <summary>
        /// When inlining is on and the cube model knows the member, the chain produced by GetParent
        /// is walked to the target level number. It falls back to an MDX Ancestor call when no
        /// member or level is found. This reads the switch directly, not the overridable
        /// CanInlineCurrentPeriodUniqueName.
        /// </summary>
        private string Ancestor(string currentPeriodMdx, string hierarchyUniqueName, TimeAttributeType attributeType)
        {
            var targetLevel = cubeDef.GetLevel(hierarchyUniqueName, attributeType)
                ?? throw new CurrentPeriodException($"No {attributeType} level in hierarchy {hierarchyUniqueName}");

            if (ResourceSwitch.InlineCurrentPeriodUniqueName.Enabled)
            {
                var member = cubeDef.GetMember(currentPeriodMdx);
                if (member is not null)
                {
                    return member.Iterate(m => m.GetParent(cubeDef))
                        .FirstOrDefault(m => m.LNum == targetLevel.LevelNumber)?.UniqueName
                        ?? AncestorMdx(currentPeriodMdx, targetLevel);
                }
            }

            return AncestorMdx(currentPeriodMdx, targetLevel);
        }

        private static string AncestorMdx(string currentPeriodMdx, IPelvazoLevel targetLevel)
            => $"Ancestor({currentPeriodMdx}, {targetLevel.UniqueName})";

        protected virtual string CurrentDateKey() => CurrentDate().FormatWithSafeInvariant(DateDimensionKeyFormatProvider.LegacyDateFormat);

        protected virtual string CurrentMonthKey() => CurrentDate().FormatWithSafeInvariant(DateDimensionKeyFormatProvider.MonthFormat);

        protected virtual string CurrentYearKey() => CurrentDate().FormatWithSafeInvariant(DateDimensionKeyFormatProvider.YearFormat);

        /// <summary>
        /// Every key is derived from this date, taken in the time zone from GetTimeZone.
        /// </summary>
        private DateTime CurrentDate() => currentQueryDateProvider.CurrentDate(GetTimeZone());

        /// <summary>
        /// Uses the time zone from the model annotations, with the system default from NodaTime's
        /// BCL provider as the alternative.
        /// </summary>
        private NodaTime.DateTimeZone GetTimeZone() => amoDataManager.FetchModelAnnotationInfo().TimeZone.Or(NodaTime.DateTimeZoneProviders.Bcl.GetSystemDefault());

        /// <summary>
        /// IsUniqueName is true only when Mdx is a plain member unique name that can be looked up
        /// in the cube model.
        /// </summary>
        internal readonly record struct CurrentPeriodExpression(string Mdx, bool IsUniqueName);
    }

    /// <summary>
    /// Carries the detailed text as the log message and a fixed resource string as the user-facing
    /// error.
    /// </summary>
    public class CurrentPeriodException : OlapException
    {
        public override string HelpLink { get; set; } = "E_NoCurrentPeriodMember";

        public CurrentPeriodException(string logMessage) : base(logMessage, QueryText.Error_NoCurrentPeriodMember)
        { }
    }
}
