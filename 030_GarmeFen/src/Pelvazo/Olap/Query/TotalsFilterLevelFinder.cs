/*
 * Works out which levels of one named hierarchy a set of query parts can touch, so that totals can
 * be filtered to those levels. FindLevels runs a visitor over the parts, and each node returns a
 * LevelResult that is either a known list of levels or Unknown. Results of sibling parts are
 * merged by LevelResult.Union, where any Unknown makes the merge Unknown. An Unknown final answer
 * falls back to every level of the hierarchy. Template instances on a node usually make it
 * Unknown, while recognised system templates get their own level rules.
 */
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Logging;
using Pelvazo.Primitives;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;
using Pelvazo.Utilities;
using System.Linq;
using System;
using System.Collections.Generic;
using Tuple = Pelvazo.Query.QueryParts.Tuple;

namespace Pelvazo.Olap.Query
{
    public class TotalsFilterLevelFinder : ITotalsFilterLevelFinder
    {
        public IReadOnlyCollection<IPelvazoLevel> FindLevels(ICubeDefinition cubeDef, string hierarchy, IEnumerable<IQueryPart> queryParts)
        {
            var result = new LevelFinderVisitor(cubeDef, hierarchy).Visit(queryParts);
            // Unknown means any level may be affected, so every level of the hierarchy is returned
            // instead of a narrowed list.
            return result.IsUnknown ? cubeDef.GetLevels(hierarchy).ToList() : result.Levels;
        }

        /// <summary>
        /// Each override maps one kind of query part to the levels it can yield for the hierarchy
        /// given at construction; DefaultReturnValue is Unknown, so a default result never narrows
        /// the levels.
        /// </summary>
        private class LevelFinderVisitor : QueryVisitor<LevelResult>
        {
            private ICubeDefinition cubeDef;
            private string hierarchy;

            public LevelFinderVisitor(ICubeDefinition cubeDef, string hierarchy)
            {
                this.cubeDef = cubeDef;
                this.hierarchy = hierarchy;
            }

            protected override LevelResult DefaultReturnValue => LevelResult.Unknown;

            public override LevelResult Axis(Axis axis)
            {
                return Visit(axis.Sets);
            }

            public override LevelResult SetList(SetList sets)
            {
                return Visit(sets.Sets);
            }

            public override LevelResult SetComponentContainerSet(SetComponentContainerSet setComponentContainerSet)
            {
                // Template instances wrapped around the set could reshape it, so no level can be
                // inferred from the inner member.
                if (setComponentContainerSet.TemplateInstances.Any())
                {
                    return LevelResult.Unknown;
                }
                return Visit(setComponentContainerSet.Member.Value);
            }

            public override LevelResult Level(Level level)
            {
                if (level.TemplateInstances.Any())
                {
                    return LevelResult.Unknown;
                }
                // An untemplated Level yields an empty known result, which leaves sibling results
                // unchanged under Union.
                return new LevelResult();
            }

            public override LevelResult MemberSet(MemberSet memberSet)
            {
                if (memberSet.TemplateInstances.Any())
                {
                    return LevelResult.Unknown;
                }
                return Visit(memberSet.Members);
            }
            public override LevelResult SetTemplate(SetTemplateInstance setTemplateInstance)
            {
                if (setTemplateInstance.TemplateInstances.Any())
                {
                    return LevelResult.Unknown;
                }

                // A time-typed template maps straight to the hierarchy's level for that time
                // attribute, ahead of every system template check.
                if (setTemplateInstance.TemplateResource.TimeAttributeType != TimeAttributeType.Other)
                {
                    return TimeLevel(setTemplateInstance.TemplateResource.TimeAttributeType);
                }
                else if (setTemplateInstance.IsSimpleSetListWrapper() || setTemplateInstance.IsSystemTemplate(SystemResources.SubCubeFilter))
                {
                    // Simple wrappers and subcube filters add no level rule of their own, so their
                    // default field set list is visited in their place.
                    return Visit((SetList)setTemplateInstance.DefaultFieldInstanceValue);
                }
                else if (setTemplateInstance.IsSystemTemplate(SystemResources.SlicerSelectionV1))
                {
                    return SlicerSelectionV1(setTemplateInstance);
                }
                else if (setTemplateInstance.IsSystemTemplate(SystemResources.SlicerSelectionV2))
                {
                    return SlicerSelectionV2(setTemplateInstance);
                }
                else if (setTemplateInstance.IsSystemTemplate(SystemResources.Except))
                {
                    return Except(setTemplateInstance);
                }
                else if (setTemplateInstance.IsSystemTemplate(SystemResources.Intersect))
                {
                    return Intersect(setTemplateInstance);
                }
                else if (setTemplateInstance.IsSystemTemplate(SystemResources.Descendants))
                {
                    return Descendants(setTemplateInstance);
                }
                else if (setTemplateInstance.IsSystemTemplate(SystemResources.DescendantsToDistance))
                {
                    return DescendantsToDistance(setTemplateInstance);
                }
                else if (setTemplateInstance.IsSystemTemplate(SystemResources.LevelByIndex))
                {
                    return LevelByIndex(setTemplateInstance);
                }
                else if (setTemplateInstance.IsSystemTemplate(SystemResources.PeriodsBetween))
                {
                    return PeriodsBetween(setTemplateInstance);
                }
                else if (setTemplateInstance.IsSystemTemplate(SystemResources.TimeContextSetFilter))
                {
                    // TimeContextSetFilter always yields only the level that GetLevel returns for
                    // index 0.
                    return Levels(cubeDef.GetLevel(hierarchy, 0).ToEnumerable());
                }
                
                // Any other template may produce members on any level.
                return LevelResult.Unknown;
            }

            public override LevelResult MemberTemplate(MemberTemplateInstance memberTemplateInstance)
            {

                if (memberTemplateInstance.TemplateInstances.Any())
                {
                    return LevelResult.Unknown;
                }

                if (memberTemplateInstance.TemplateResource.TimeAttributeType != TimeAttributeType.Other)
                {
                    return TimeLevel(memberTemplateInstance.TemplateResource.TimeAttributeType);
                }
                return LevelResult.Unknown;
            }



            private LevelResult TimeLevel(TimeAttributeType knownTimeLevel)
            {
                return Levels(cubeDef.GetLevel(hierarchy, knownTimeLevel).Maybe());
            }

            private LevelResult SlicerSelectionV1(SetTemplateInstance slicerSelection)
            {
                return Visit((SetList)slicerSelection.GetInstanceValue("@Selections"));
            }

            private LevelResult SlicerSelectionV2(SetTemplateInstance slicerSelection)
            {
                // Both the source and the selections are visited, and either being Unknown makes
                // the whole slicer Unknown.
                var source = Visit((SetList)slicerSelection.GetInstanceValue("@Source"));
                var selections = Visit((SetList)slicerSelection.GetInstanceValue("@Selections"));

                if (source.IsUnknown || selections.IsUnknown)
                {
                    return LevelResult.Unknown;
                }

                // This early return also keeps Max below from running on an empty sequence, which
                // would throw.
                if (source.Levels.Count == 0 && selections.Levels.Count == 0)
                {
                    return new LevelResult();
                }

                // Only the single level with the highest LevelNumber is kept; source levels 1 and
                // 2 with a selection on level 3 give just level 3.
                var highestLevel = source.Levels.Concat(selections.Levels).Max(l => l.LevelNumber);
                return Levels(new[] { cubeDef.GetLevel(hierarchy, highestLevel) });
            }

            private LevelResult PeriodsBetween(SetTemplateInstance periodsBetween)
            {
                var fromMember = periodsBetween.GetInstanceValue("@FromMember") as IQueryPart;
                var toMember = periodsBetween.GetInstanceValue("@ToMember") as IQueryPart;
                // When the from member is the null-member template, the range is judged by its to
                // member instead.
                var member = fromMember.IsSystemTemplate(SystemResources.NullMember) ? toMember : fromMember;

                if (member is not null)
                {
                    return Visit(member);
                }

                return LevelResult.Unknown;
            }

            private LevelResult Except(SetTemplateInstance except)
            {
                // Both operands are visited and their levels unioned; only levels matter here, so
                // Except and Intersect give the same result.
                return Visit(new[] { (SetList)except.GetInstanceValue("@Set1"), (SetList)except.GetInstanceValue("@Set2") });
            }

            private LevelResult Intersect(SetTemplateInstance intersect)
            {
                return Visit(new[] { (SetList)intersect.GetInstanceValue("@Set1"), (SetList)intersect.GetInstanceValue("@Set2") });
            }

            private LevelResult Descendants(SetTemplateInstance descendants)
            {
                var recurseSetResult = Visit((SetList)descendants.GetInstanceValue("@Set"));
                // A known input with no levels has no descendants to describe, so it is returned
                // as is.
                if (!recurseSetResult.IsUnknown && recurseSetResult.Levels.None())
                {
                    return recurseSetResult;
                }

                // For an Unknown input this set is empty, because the shared Unknown result has an
                // empty Levels list.
                var setLevels = recurseSetResult.Levels.ToHashSet();
                var targetLevel = cubeDef.GetLevel(((Level)descendants.GetInstanceValue("@TargetLevel")).UniqueName);
                var levels = cubeDef.GetLevels(hierarchy);

                // With hierarchy Year, Quarter, Month, Day, an input set on Quarter, target Day
                // and flag BEFORE: TakeWhile gives Year, Quarter, Month, then SkipWhile drops
                // levels above the first input level, leaving Quarter, Month. Unrecognised flags
                // yield Unknown.
                return (string)descendants.GetInstanceValue("@FunctionFlag") switch
                {
                    "SELF" or "LEAVES" => Levels(new IPelvazoLevel[] { targetLevel }),
                    "AFTER" => Levels(levels.After(targetLevel)),
                    "BEFORE" => recurseSetResult.IsUnknown
                        ? Levels(levels.TakeWhile(l => !l.Equals(targetLevel)))
                        : Levels(levels.TakeWhile(l => !l.Equals(targetLevel)).SkipWhile(l => !setLevels.Contains(l))),
                    "BEFORE_AND_AFTER" => recurseSetResult.IsUnknown
                        ? Levels(levels.Where(l => !l.Equals(targetLevel)))
                        : Levels(levels.Where(l => !l.Equals(targetLevel)).SkipWhile(l => !setLevels.Contains(l))),
                    "SELF_AND_AFTER" => Levels(levels.SkipWhile(l => !l.Equals(targetLevel))),
                    "SELF_AND_BEFORE" => recurseSetResult.IsUnknown
                        ? Levels(levels.SkipAfter(l => l.Equals(targetLevel)))
                        : Levels(levels.SkipAfter(l => l.Equals(targetLevel)).SkipWhile(l => !setLevels.Contains(l))),
                    "SELF_BEFORE_AFTER" => recurseSetResult.IsUnknown
                        ? LevelResult.Unknown
                        : Levels(levels.SkipWhile(l => !setLevels.Contains(l))),
                    _ => LevelResult.Unknown,
                };
            }

            private LevelResult DescendantsToDistance(SetTemplateInstance descendantsToDistance)
            {
                var recurseSetResult = Visit((SetList)descendantsToDistance.GetInstanceValue("@Set"));
                // Unknown and empty inputs pass through unchanged; the index arithmetic below
                // needs at least one known level for Min and Max.
                if (recurseSetResult.IsUnknown || recurseSetResult.Levels.Count == 0)
                {
                    return recurseSetResult;
                }

                var levels = cubeDef.GetLevels(hierarchy).ToList();
                // Each output index is its input level's index plus the distance.
                var distance = (uint)descendantsToDistance.GetInstanceValue("@Distance");

                // With levels Year, Quarter, Month, Day, input Year and Quarter and distance 1:
                // input indices 0 and 1, outputs 1 and 2, so highestInputLevel is 0,
                // lowestOutputLevel 1 and highestOutputLevel 2.
                var setLevelIndices = recurseSetResult.Levels.Select(l => levels.IndexOf(l)).ToList();
                var targetLevelIndices = setLevelIndices.Select(i => i + (int)distance).ToList();

                var highestInputLevel = setLevelIndices.Min();
                var lowestOutputLevel = targetLevelIndices.Min();
                var highestOutputLevel = targetLevelIndices.Max();

                // Continuing that example, SELF gives Quarter, Month; AFTER skips 2 and gives
                // Month, Day; SELF_AND_AFTER gives Quarter, Month, Day; SELF_BEFORE_AFTER gives
                // all four. SELF clamps indices past the end to the last level. Unlike
                // Descendants, an unrecognised flag throws here rather than yielding Unknown.
                return (string)descendantsToDistance.GetInstanceValue("@FunctionFlag") switch
                {
                    "SELF" or "LEAVES" => Levels(targetLevelIndices.Select(i => levels[Math.Min(i, levels.Count - 1)]).Distinct()),
                    "AFTER" => Levels(levels.Skip(lowestOutputLevel + 1)),
                    "BEFORE" => Levels(levels.TakeBetween(highestInputLevel, highestOutputLevel - 1)),
                    "BEFORE_AND_AFTER" => Levels(targetLevelIndices.SelectMany(ol => levels.Skip(highestInputLevel).Except(levels.Skip(ol).Take(1))).Distinct()),
                    "SELF_AND_AFTER" => Levels(levels.Skip(lowestOutputLevel)),
                    "SELF_AND_BEFORE" => Levels(levels.TakeBetween(highestInputLevel, highestOutputLevel)),
                    "SELF_BEFORE_AFTER" => Levels(levels.Skip(highestInputLevel)),
                    _ => throw new InvalidOperationException("Unknown Descendants flag"),
                };
            }

            private static LevelResult Levels(IEnumerable<IPelvazoLevel> levels)
            {
                // The sequence is materialised here, so lazy queries over captured locals run once
                // and the result holds a plain list.
                return new LevelResult { Levels = levels.ToList() };
            }

            private LevelResult LevelByIndex(SetTemplateInstance levelByIndex)
            {
                // The index is read only when it is a formula member whose formula has a single
                // numeric template carrying a double constant; the constant is cast to int before
                // being passed to GetLevel. If the chain ends in null, the result is Unknown.
                return (levelByIndex.GetInstanceValue("@Index") as FormulaMember)
                    .Safe(fm => fm.Formula.Components.SingleOrDefaultIfMore() as NumericTemplateInstance)
                    .Safe(n => n.GetInstanceValue("@Constant") as double?)
                    .SafeStruct(i => cubeDef.GetLevel(hierarchy, (int)i))
                    .Safe(l => new LevelResult { Levels = { l } }) ?? LevelResult.Unknown;
            }

            public override LevelResult PelvazoNamedSet(PelvazoNamedSetInstance pelvazoNamedSetInstance)
            {
                if (pelvazoNamedSetInstance.TemplateInstances.Any())
                {
                    return LevelResult.Unknown;
                }
                // A named set contributes whatever levels its definition's set list yields.
                return Visit(pelvazoNamedSetInstance.NamedSetResource.ResourceForRead.SetList);
            }

            public override LevelResult Member(Member member)
            {
                // Only TimeContextMember templates are allowed on a member; any other template
                // makes its level Unknown.
                if (member.TemplateInstances.Any(MayAffectLevel))
                {
                    return LevelResult.Unknown;
                }
                // The member is looked up by unique name in the cube and its level becomes the
                // single result; a failed lookup gives Unknown.
                return cubeDef.GetMember(member.UniqueName)
                     .Safe(m => cubeDef.GetLevelForMember(m))
                     .Safe(l => new LevelResult { Levels = { l } }) ?? LevelResult.Unknown;
            }

            private static bool MayAffectLevel(TypedTemplateInstance templateInstance)
            {
                // A time context member is treated as keeping the member on its own level.
                return !templateInstance.IsSystemTemplate(SystemResources.TimeContextMember);
            }

            public override LevelResult Tuple(Tuple tuple)
            {
                // A tuple yields the union of the levels of its members.
                return Visit(tuple.Members);
            }

            /// <summary>
            /// Shared entry point for lists of parts; an empty list yields an empty known result.
            /// </summary>
            public LevelResult Visit(IEnumerable<IQueryPart> queryParts)
            {
                return queryParts
                    .Where(s => s.Dimensionality.Contains(hierarchy) || s.Dimensionality.None())
                    .Select(Visit)
                    .SkipAfter(r => r.IsUnknown)
                    .Aggregate(new LevelResult(), LevelResult.Union);
            }
        }

        /// <summary>
        /// Holds either a known list of levels or the Unknown marker; code checks IsUnknown before
        /// relying on Levels.
        /// </summary>
        private class LevelResult
        {
            public bool IsUnknown { get; private set; }

            public static LevelResult Union(LevelResult a, LevelResult b)
            {
                if (!(a.IsUnknown || b.IsUnknown))
                {
                    // LINQ Union drops duplicates and keeps first-seen order, so Year, Month
                    // merged with Month, Day gives Year, Month, Day.
                    return new LevelResult { Levels = a.Levels.Union(b.Levels).ToList() };
                }
                return Unknown;
            }

            public List<IPelvazoLevel> Levels { get; set; } = new List<IPelvazoLevel>();

            /// <summary>
            /// One shared Unknown instance is returned everywhere, so its Levels list stays empty.
            /// </summary>
            public static readonly LevelResult Unknown = new LevelResult { IsUnknown = true, };
        }

    }
}
