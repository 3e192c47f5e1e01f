/*
 * Builds typed template instances for system-defined query templates. Each factory picks a
 * SystemResources id and packs its arguments into a Fields map under "@"-prefixed keys. It also
 * chooses a dimensionality, usually the first set argument's, and calls TemplateInstance, which
 * creates the instance, stores the fields, initialises the dimensionality and assigns the name.
 * The returned TypedTemplateInstance is then cast to the subtype the caller expects; an explicit
 * cast like this throws InvalidCastException if the resource yields a different type. Some
 * factories guard arguments with ArgumentNullException, others read them directly, and several
 * expression-bodied properties build parameterless instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Utilities;

namespace Pelvazo.Query.QueryParts
{
    public static class SystemTemplate
    {
        public static NumericTemplateInstance Count([NotNull] SetList set)
        {
            if (set is null)
            {
                throw new ArgumentNullException(nameof(set));
            }

            return (NumericTemplateInstance)TemplateInstance(SystemResources.Count, set.Dimensionality, new Fields { { "@Set", set } });
        }

        public static SetTemplateInstance EmptyFilter([NotNull] IReadOnlyList<string> dimensionality)
        {
            if (dimensionality is null)
            {
                throw new ArgumentNullException(nameof(dimensionality));
            }
            
            if (dimensionality.None())
            {
                throw new ArgumentException("EmptyFilter must have dimensionality", nameof(dimensionality));
            }

            return (SetTemplateInstance)TemplateInstance(SystemResources.EmptyFilter, dimensionality, new Fields
            {
                {"@Hierarchy", new Hierarchy(dimensionality.First())}
            });
        }

        /// <summary>
        /// Evaluated on every read, so each access calls CreateTemplateInstance again; no fields,
        /// dimensionality or name are set on it.
        /// </summary>
        public static MemberTemplateInstance NullMember => (MemberTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.NullMember);

        public static MemberTemplateInstance LastOrNull([NotNull] SetList set)
        {
            if (set is null)
            {
                throw new ArgumentNullException(nameof(set));
            }

            return (MemberTemplateInstance)TemplateInstance(SystemResources.LastOrNull, set.Dimensionality, new Fields { { "@Set", set } });
        }

        public static SetTemplateInstance NonEmpty([NotNull] SetList set1, [NotNull] SetList set2)
        {
            if (set1 is null)
            {
                throw new ArgumentNullException(nameof(set1));
            }

            if (set2 is null)
            {
                throw new ArgumentNullException(nameof(set2));
            }

            return (SetTemplateInstance)TemplateInstance(SystemResources.NonEmpty, set1.Dimensionality, new Fields
            {
                {"@Set1", set1},
                {"@Set2", set2}
            });
        }

        public static SetTemplateInstance Head([NotNull] SetList set, [NotNull] FormulaMember count)
        {
            if (set is null)
            {
                throw new ArgumentNullException(nameof(set));
            }

            if (count is null)
            {
                throw new ArgumentNullException(nameof(count));
            }

            return (SetTemplateInstance)TemplateInstance(SystemResources.Head, set.Dimensionality, new Fields { { "@Set", set }, { "@Count", count } });
        }

        /// <summary>
        /// When name is omitted, the helper still assigns it, leaving Name null on the result.
        /// </summary>
        public static SetTemplateInstance Slicer([NotNull] SetList set, LocalizableString name = null)
        {
            if (set is null)
            {
                throw new ArgumentNullException(nameof(set));
            }

            return (SetTemplateInstance)TemplateInstance(SystemResources.Slicer, set.Dimensionality, new Fields { { "@Set", set } }, name);
        }

        public static SetTemplateInstance CustomSet([NotNull] SetList set, LocalizableString name = null)
        {
            if (set is null)
            {
                throw new ArgumentNullException(nameof(set));
            }

            return (SetTemplateInstance)TemplateInstance(SystemResources.CustomSet, set.Dimensionality, new Fields { { "@Set", set } }, name);
        }

        /// <summary>
        /// Wraps the single set in a one-element SetList and defers to the overload below.
        /// </summary>
        public static SetTemplateInstance FormulaConversion([NotNull] ISet set, string name = null) => FormulaConversion(new SetList(new[] { set }), name);

        /// <summary>
        /// Here the name is a plain string, not a LocalizableString: it is not passed to the helper
        /// and, when non-null, is written into Name.Value after the instance is built.
        /// </summary>
        public static SetTemplateInstance FormulaConversion([NotNull] SetList set, string name = null)
        {
            if (set is null)
            {
                throw new ArgumentNullException(nameof(set));
            }

            var setTemplateInstance = (SetTemplateInstance)TemplateInstance(SystemResources.FormulaConversion, set.Dimensionality, new Fields { { "@Set", set } });

            if (name != null)
            {
                setTemplateInstance.Name.Value = name;
            }

            return setTemplateInstance;
        }

        public static SetTemplateInstance Hierarchize([NotNull] SetList sets, LocalizableString name = null)
        {
            if (sets is null)
            {
                throw new ArgumentNullException(nameof(sets));
            }

            return (SetTemplateInstance)TemplateInstance(SystemResources.Hierarchize, sets.Dimensionality, new Fields { { "@Set", sets } }, name);
        }

        /// <summary>
        /// Dimensionality comes from hierarchy.UniqueName alone rather than from the set, so the
        /// result is tied to the hierarchy being extracted.
        /// </summary>
        public static SetTemplateInstance ExtractHierarchy([NotNull] SetList set, [NotNull] Hierarchy hierarchy, LocalizableString name = null)
        {
            if (set is null)
            {
                throw new ArgumentNullException(nameof(set));
            }

            if (hierarchy is null)
            {
                throw new ArgumentNullException(nameof(hierarchy));
            }

            return (SetTemplateInstance)TemplateInstance(SystemResources.Extract, hierarchy.UniqueName.ToEnumerable(), new Fields { { "@Set", set }, { "@Hierarchy", hierarchy } }, name);
        }

        public static SetTemplateInstance DrillDownMember([NotNull] SetList set, [NotNull] SetList membersToExpand)
        {
            if (set is null)
            {
                throw new ArgumentNullException(nameof(set));
            }

            if (membersToExpand is null)
            {
                throw new ArgumentNullException(nameof(membersToExpand));
            }

            return (SetTemplateInstance)TemplateInstance(
                SystemResources.DrillDownMember,
                set.Dimensionality,
                new Fields { { "@Set1", set }, { "@Set2", membersToExpand } });
        }

        public static SetTemplateInstance DrillDownLevel([NotNull] SetList set, [NotNull] Level level)
        {
            if (set is null)
            {
                throw new ArgumentNullException(nameof(set));
            }

            if (level is null)
            {
                throw new ArgumentNullException(nameof(level));
            }

            return (SetTemplateInstance)TemplateInstance(
                SystemResources.DrillDownLevel,
                set.Dimensionality,
                new Fields { { "@Set", set }, { "@Level", level } });
        }

        public static SetTemplateInstance ExceptUnknown([NotNull] SetList set)
        {
            if (set is null)
            {
                throw new ArgumentNullException(nameof(set));
            }

            return (SetTemplateInstance)TemplateInstance(SystemResources.ExceptUnknown, set.Dimensionality, new Fields { { "@Set", set } });
        }

        public static NumericTemplateInstance CustomFormula([NotNull] FormulaMember formula, Hierarchy parentHierarchy = null)
        {
            if (formula is null)
            {
                throw new ArgumentNullException(nameof(formula));
            }

            var fields = new Fields { { "@Formula", formula } };
            // The Fields map gets no @ParentHierarchy entry when no parent is given, unlike
            // ContextPeriod, which stores a null value.
            if (parentHierarchy is not null)
            {
                fields.Add("@ParentHierarchy", parentHierarchy);
            }

            // A parent hierarchy's dimensionality takes precedence; without one, the formula's own
            // dimensionality is used.
            var dimensionality = parentHierarchy == null ? formula.Dimensionality : parentHierarchy.Dimensionality;
            return (NumericTemplateInstance)TemplateInstance(
                SystemResources.CustomFormula,
                dimensionality,
                fields);
        }

        public static SetTemplateInstance SubCubeFilter([NotNull] SetList set, LocalizableString name = null)
        {
            if (set is null)
            {
                throw new ArgumentNullException(nameof(set));
            }

            return (SetTemplateInstance)TemplateInstance(SystemResources.SubCubeFilter, set.Dimensionality, new Fields { { "@Set", set } }, name);
        }

        /// <summary>
        /// No null check here or in most factories below; the argument whose Dimensionality is read
        /// must be non-null.
        /// </summary>
        public static SetTemplateInstance TimeContextSet(SetList timeContext) =>
            (SetTemplateInstance)TemplateInstance(SystemResources.TimeContextSetFilter, timeContext.Dimensionality, new Fields { { "@TimeContext", timeContext } });

        public static MemberTemplateInstance ContextPeriod([CanBeNull] Hierarchy hierarchy) =>
            (MemberTemplateInstance)TemplateInstance(SystemResources.ContextPeriod, hierarchy?.Dimensionality ?? new List<string>(), new Fields { { "@Hierarchy", hierarchy } });

        public static MemberTemplateInstance CurrentMonth(Hierarchy hierarchy) => 
            (MemberTemplateInstance)TemplateInstance(SystemResources.CurrentMonth, hierarchy?.Dimensionality ?? new List<string>(), new Fields { { "@TimeHierarchy", hierarchy } });

        public static NumericTemplateInstance Sum(SetList set, FormulaMember formulaMember = null) =>
            (NumericTemplateInstance)TemplateInstance(
                SystemResources.Sum,
                set.Dimensionality.Take(1),
                new Fields { { "@Set", set }, { "@Formula", formulaMember ?? new FormulaMember(FormulaType.Numeric) } });

        /// <summary>
        /// Dimensionality is supplied by the caller instead of being read from the set.
        /// </summary>
        public static NumericTemplateInstance SummaryTotal(SetList set, IEnumerable<string> dimensionality) => (NumericTemplateInstance)TemplateInstance(
            SystemResources.SummaryTotal,
            dimensionality,
            new Fields { { "@Set", set } });

        public static MemberTemplateInstance First(SetList set) => (MemberTemplateInstance)TemplateInstance(
            SystemResources.First,
            set.Dimensionality,
            new Fields { { "@Set", set } });

        /// <summary>
        /// Returned uncast and with no fields, dimensionality or name.
        /// </summary>
        public static TypedTemplateInstance Previous() => TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Previous);

        public static MemberTemplateInstance Next(Member member) => (MemberTemplateInstance)TemplateInstance(
            SystemResources.Next,
            member.Dimensionality,
            new Fields { { "@Member", member } });

        public static SetTemplateInstance DrillDownOnMembers(SetList set1, SetList set2) => (SetTemplateInstance)TemplateInstance(
            SystemResources.DrillDownOnMembers,
            set1.Dimensionality,
            new Fields { { "@Set1", set1 }, { "@Set2", set2 } });

        public static SetTemplateInstance Intersect(SetList set1, SetList set2) => (SetTemplateInstance)TemplateInstance(
            SystemResources.Intersect,
            set1.Dimensionality,
            new Fields { { "@Set1", set1 }, { "@Set2", set2 } });

        public static SetTemplateInstance Except(SetList set1, SetList set2) => (SetTemplateInstance)TemplateInstance(
            SystemResources.Except,
            set1.Dimensionality,
            new Fields { { "@Set1", set1 }, { "@Set2", set2 } });

        public static SetTemplateInstance DrillDown(SetList set) => (SetTemplateInstance)TemplateInstance(
            SystemResources.DrillDown,
            set.Dimensionality,
            new Fields { { "@Set", set } });

        public static SetTemplateInstance DrillDownRestriction(SetList set1, SetList set2) => (SetTemplateInstance)TemplateInstance(
            SystemResources.DrillDownRestriction,
            set1.Dimensionality,
            new Fields { { "@Set1", set1 }, { "@Set2", set2 } });

        public static SetTemplateInstance DrillUpFromLevel(SetList set, Level level) => (SetTemplateInstance)TemplateInstance(
            SystemResources.DrillUp,
            set.Dimensionality,
            new Fields { { "@Set", set }, { "@Level", level } });

        public static SetTemplateInstance Descendants(SetList set, DescendantsFlag flag) => (SetTemplateInstance)TemplateInstance(
            SystemResources.Descendants,
            set.Dimensionality,
            new Fields { { "@Set", set }, { "@FunctionFlag", flag.ToMdx() } });

        public static SetTemplateInstance Descendants(SetList set, Level targetLevel, DescendantsFlag flag) => (SetTemplateInstance)TemplateInstance(
            SystemResources.Descendants,
            set.Dimensionality,
            new Fields { { "@Set", set }, { "@TargetLevel", targetLevel }, { "@FunctionFlag", flag.ToMdx() } });

        /// <summary>
        /// The distance is stored as a uint, so it cannot be negative.
        /// </summary>
        public static SetTemplateInstance DescendantsToDistance(SetList set, uint distance, DescendantsFlag flag) => (SetTemplateInstance)TemplateInstance(
            SystemResources.DescendantsToDistance,
            set.Dimensionality,
            new Fields { { "@Set", set }, { "@Distance", distance }, { "@FunctionFlag", flag.ToMdx() } });

        /// <summary>
        /// Union merges both dimensionalities without duplicates, first sequence first: ["[Date]"]
        /// and ["[Date]", "[Fiscal]"] give ["[Date]", "[Fiscal]"].
        /// </summary>
        public static SetTemplateInstance PeriodsBetween(ISetComponent fromMember, ISetComponent toMember) => (SetTemplateInstance)TemplateInstance(
            SystemResources.PeriodsBetween,
            fromMember.Dimensionality.Union(toMember.Dimensionality), 
            new Fields { { "@FromMember", fromMember }, { "@ToMember", toMember } });

        /// <summary>
        /// Dimensionality follows timeMember and is empty when it is null; count does not
        /// contribute to it.
        /// </summary>
        public static SetTemplateInstance PeriodsTo(FormulaMember count, IMember timeMember = null) => (SetTemplateInstance)TemplateInstance(
            SystemResources.PeriodsTo, 
            timeMember?.Dimensionality ?? Enumerable.Empty<string>(), 
            new Fields { { "@TimeMember", timeMember }, { "@Count", count } });

        /// <summary>
        /// Dimensionality is taken from the member, not from the set.
        /// </summary>
        public static BooleanTemplateInstance ContainsMember(SetList set, Member member) => (BooleanTemplateInstance)TemplateInstance(
            SystemResources.ContainsMember, member.Dimensionality, new Fields { { "@Set", set }, { "@Member", member } });

        public static SetTemplateInstance Contains(SetList set, string value) => (SetTemplateInstance)TemplateInstance(
            SystemResources.Contains, 
            set.Dimensionality, 
            new Fields { { "@Set", set }, { "@Value", value } });

        /// <summary>
        /// Every argument is optional: a null formula gives empty dimensionality, and null time
        /// member or caption values are stored as null.
        /// </summary>
        public static NumericTemplateInstance YearToDate(FormulaMember formula = null, IMember timeMember = null, IMember caption = null) => (NumericTemplateInstance)TemplateInstance(
            SystemResources.YearToDateTotal,
            formula?.Dimensionality ?? Enumerable.Empty<string>(),
            new Fields { { "@Formula", formula }, { "@TimeMember", timeMember }, { "@Caption", caption } });

        /// <summary>
        /// The source passes through ExceptAscendants and is rewrapped in a one-element SetList,
        /// while dimensionality is still read from the unwrapped source; V2 differs only in its
        /// resource id.
        /// </summary>
        public static SetTemplateInstance SlicerSelectionV1(SetList sourceSetsWithExpansions, SetList selectionSets) => (SetTemplateInstance)TemplateInstance(
            SystemResources.SlicerSelectionV1,
            sourceSetsWithExpansions.Dimensionality,
            new Fields { { "@Source", new SetList(ExceptAscendants(sourceSetsWithExpansions)) }, { "@Selections", selectionSets } });

        public static SetTemplateInstance SlicerSelectionV2(SetList sourceSets, SetList selectionSets) => (SetTemplateInstance)TemplateInstance(
            SystemResources.SlicerSelectionV2,
            sourceSets.Dimensionality,
            new Fields { { "@Source", new SetList(ExceptAscendants(sourceSets)) }, { "@Selections", selectionSets } });

        public static ISet ExceptAscendants(SetList setList)
        {
            // Note that we expect a single set here
            var setBeingTested = QueryPart.FlattenSingularCustomSets(setList.Sets, true).SingleOrDefaultIfMore();

            // If we're slicing by a single level, then use that level without modification.  Otherwise, it's too hard to figure out
            // what level we actually "landed" on, because the source could have been a tuple consisting of members from two different
            // levels or of a measure group, measure and/or calculated member.
            if (setBeingTested.IfIs<Level>(l => l.TemplateInstances.None()))
            {
                // Only a level carrying no template instances is returned as is; a level that
                // already has templates, or any other part, falls through to the wrapping below.
                return setBeingTested;
            }
            // The whole original setList, not the flattened set, is stored under @Set.
            return (SetTemplateInstance)TemplateInstance(SystemResources.ExceptAscendants, setList.Dimensionality, new Fields { { "@Set", setList } });
        }

        /// <summary>
        /// Mutates the set in place by appending a StaticSet instance, then returns the same set
        /// for chaining; applying it twice appends two instances.
        /// </summary>
        public static TSet StaticSet<TSet>(this TSet set) where TSet : ISet
        {
            set.TemplateInstances.Add(TemplateInstanceCreation.CreateTemplateInstance(SystemResources.StaticSet));
            return set;
        }

        /// <summary>
        /// Like Sum, keeps only the first dimensionality entry.
        /// </summary>
        public static MemberTemplateInstance FirstUnconditional(this SetList set) => (MemberTemplateInstance)TemplateInstance(
            SystemResources.FirstUnconditional,
            set.Dimensionality.Take(1),
            new Fields { { "@Set", set } });

        public static MemberTemplateInstance LastCompletePeriod(SetList set, SetList nonEmptyOnSet) => (MemberTemplateInstance)TemplateInstance(
            SystemResources.LastCompletePeriod, 
            set.Dimensionality, 
            new Fields { { "@Set", set }, { "@NonEmptyOnSet", nonEmptyOnSet } });

        /// <summary>
        /// The formula is required here because its Dimensionality is read, unlike YearToDate.
        /// </summary>
        public static NumericTemplateInstance MonthToDateTotal(FormulaMember formula, IMember timeMember = null) => (NumericTemplateInstance)TemplateInstance(
            SystemResources.MonthToDateTotal, 
            formula.Dimensionality, 
            new Fields { { "@Formula", formula }, { "@TimeMember", timeMember } });

        public static NumericTemplateInstance TotalToDate(FormulaMember formula, IMember timeMember = null, LocalizableString name = null) => (NumericTemplateInstance)TemplateInstance(
            SystemResources.TotalToDateTotal,
            formula.Dimensionality,
            new Fields { { "@Formula", formula }, { "@TimeMember", timeMember } },
            name);

        /// <summary>
        /// Same fields and dimensionality as TotalToDate; only the resource id differs.
        /// </summary>
        public static NumericTemplateInstance TotalToDateNoAggregationOptimization(FormulaMember formula, IMember timeMember = null, LocalizableString name = null) => (NumericTemplateInstance)TemplateInstance(
            SystemResources.TotalToDateTotalNoAggregationOptimization,
            formula.Dimensionality,
            new Fields { { "@Formula", formula }, { "@TimeMember", timeMember } },
            name);

        /// <summary>
        /// Dimensionality is fixed to "[Measures]" regardless of the text. Html below does the same
        /// with its own resource.
        /// </summary>
        public static NumericTemplateInstance Text(string text) => (NumericTemplateInstance)TemplateInstance(
            SystemResources.Text,
            new[] { "[Measures]" },
            new Fields { { "@Value", text } });

        public static NumericTemplateInstance Html(string html) => (NumericTemplateInstance)TemplateInstance(
            SystemResources.Html,
            new[] { "[Measures]" },
            new Fields { { "@Value", html } });

        public static MemberTemplateInstance ReferenceMember(ReferenceMember referenceMember) => (MemberTemplateInstance)TemplateInstance(
            SystemResources.ReferenceMember,
            referenceMember.Dimensionality,
            new Fields { { "@ReferenceMember", referenceMember } });

        public static SetTemplateInstance ReferenceSet(ReferenceSet referenceSet) => (SetTemplateInstance)TemplateInstance(
            SystemResources.ReferenceSet,
            referenceSet.Dimensionality,
            new Fields { { "@ReferenceSet", referenceSet } });

        public static SetTemplateInstance Distinct(SetList set) => (SetTemplateInstance)TemplateInstance(
            SystemResources.Distinct,
            set.Dimensionality,
            new Fields { { "@Set", set } });

        public static SetTemplateInstance PeriodToDateMembers(Level level, ISetComponent timeMember = null) => (SetTemplateInstance)TemplateInstance(
            SystemResources.PeriodToDateMembers, 
            level.Dimensionality, 
            new Fields { { "@Level", level }, { "@TimeMember", timeMember } });

        public static SetTemplateInstance StartsWith(SetList set, string value) => (SetTemplateInstance)TemplateInstance(
            SystemResources.StartsWith,
            set.Dimensionality,
            new Fields { { "@Set", set }, { "@Value", value } });

        public static SetTemplateInstance Ascendants(SetList set) => (SetTemplateInstance)TemplateInstance(
            SystemResources.Ascendants, 
            set.Dimensionality, 
            new Fields { { "@Set", set } });

        public static CalculationTemplateInstance FlipSign(IMember forMember) => (CalculationTemplateInstance)TemplateInstance(
            SystemResources.FlipSign,
            new[] { "[Measures]" },
            new Fields { { "@For", new SetList(new[] { QueryPart.ToSet(forMember) }) } });

        /// <summary>
        /// This and the properties below rebuild an instance on every read. Only EqualTo and
        /// CurrentMember are cast to a subtype.
        /// </summary>
        public static OperatorTemplateInstance EqualTo => (OperatorTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Equal);

        public static TypedTemplateInstance OpenParen => TemplateInstanceCreation.CreateTemplateInstance(SystemResources.OpenBracket);

        public static TypedTemplateInstance CloseParen => TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CloseBracket);

        public static TypedTemplateInstance Plus => TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Add);

        public static TypedTemplateInstance Multiply => TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Multiply);

        public static TypedTemplateInstance Divide => TemplateInstanceCreation.CreateTemplateInstance(SystemResources.Divide);

        public static MemberTemplateInstance CurrentMember => (MemberTemplateInstance)TemplateInstanceCreation.CreateTemplateInstance(SystemResources.CurrentMember);

        /// <summary>
        /// Creates the instance from id, stores every field under its key, initialises
        /// dimensionality, then assigns the name. The name is always assigned, so a null name
        /// replaces any name the created instance had.
        /// </summary>
        public static TypedTemplateInstance TemplateInstance(
            Guid id,
            IEnumerable<string> dimensionality,
            Fields fields,
            LocalizableString name = null)
        {
            var templateInstance = TemplateInstanceCreation.CreateTemplateInstance(id);

            fields.ForEach(f => templateInstance.SetInstanceValue(f.Key, f.Value));

            templateInstance.Dimensionality.Init(dimensionality);

            templateInstance.Name = name;

            return templateInstance;
        }
    }
}
