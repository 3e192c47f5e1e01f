/*
 * Decides which slicer types a dimensionality may use and which one to pick. SliceGroupTypes is
 * treated as a flags set. DropDown is always allowed. CheckBox and CheckBoxDropDownTree are added
 * only when there are no calculated members and no measures, and DateRange and TimeContext are
 * added on top of those for a time hierarchy. ChooseType keeps the previous type if it is still
 * allowed; otherwise it prefers DropDown for time hierarchies, then CheckBoxDropDownTree, then
 * DropDown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Slicers
{
    public static class SliceGroupTypeChooser
    {
        public static SliceGroupTypes ChooseType(ICubeDefinition cubeDef, Dimensionality dimensionality, IEnumerable<PelvazoTuple> slices, SliceGroupTypes previousSliceGroupType)
        {
            // Scans every member of every slice; a single calculated member limits the choice to
            // DropDown.
            var hasCalculatedMembers = AnyCalculatedMembers(slices);
            return ChooseType(cubeDef, dimensionality, hasCalculatedMembers, previousSliceGroupType);
        }

        public static SliceGroupTypes ChooseType(ICubeDefinition cubeDef, Dimensionality dimensionality, bool hasCalculatedMembers, SliceGroupTypes previousSliceGroupType = SliceGroupTypes.None)
        {
            var availableTypes = AvailableSliceGroupTypes(cubeDef, dimensionality, hasCalculatedMembers);
            // The None check must come first, because HasFlag(None) is always true. For example, a
            // previous CheckBox with calculated members present is no longer allowed, so the
            // choice falls through to DropDown.
            if (previousSliceGroupType != SliceGroupTypes.None && availableTypes.HasFlag(previousSliceGroupType)) return previousSliceGroupType;

            if (dimensionality.IsTimeHierarchy(cubeDef))
            {
                return SliceGroupTypes.DropDown;
            }

            // For a non-time dimensionality with no calculated members or measures, and no
            // previous type, this branch yields CheckBoxDropDownTree.
            if (availableTypes.HasFlag(SliceGroupTypes.CheckBoxDropDownTree))
            {
                return SliceGroupTypes.CheckBoxDropDownTree;
            }

            return SliceGroupTypes.DropDown;
        }

        public static SliceGroupTypes AvailableSliceGroupTypes([NotNull] Slicer slicer, [NotNull] ICubeDefinition cubeDef, [NotNull] Dimensionality dimensionality, [NotNull] IEnumerable<ISet> sourceSets)
        {
            if (slicer == null) throw new ArgumentNullException("slicer");
            if (cubeDef == null) throw new ArgumentNullException("cubeDef");
            if (dimensionality == null) throw new ArgumentNullException("dimensionality");
            if (sourceSets == null) throw new ArgumentNullException("sourceSets");

            var sliceGroup = slicer.SliceGroups.GetSliceGroup(cubeDef, dimensionality);
            if (sliceGroup == null) throw new ArgumentException("Could not find a slice group for the provided cube definition and dimensionality");

            // Besides calculated members among the available slices, a formula source set also
            // counts as calculated and so restricts the types.
            var hasCalculatedMembers = AnyCalculatedMembers(sliceGroup.AvailableSlices) || sourceSets.Any(IsFormula);

            // A group whose own type is None gets no types at all, not even DropDown.
            if (sliceGroup.SliceGroupType != SliceGroupTypes.None)
                return AvailableSliceGroupTypes(cubeDef, dimensionality, hasCalculatedMembers);
            
            return SliceGroupTypes.None;
        }

        /// <summary>
        /// Same lookup as AvailableSliceGroupTypes, but without its null-argument checks, and it
        /// returns the allowed types as a sequence instead of flags.
        /// </summary>
        public static IEnumerable<SliceGroupTypes> AvailableSliceGroupTypesEnumerable([NotNull] Slicer slicer, [NotNull] ICubeDefinition cubeDef, [NotNull] Dimensionality dimensionality, [NotNull] IEnumerable<ISet> sourceSets)
        {
            var sliceGroup = slicer.SliceGroups.GetSliceGroup(cubeDef, dimensionality);
            if (sliceGroup == null) throw new ArgumentException("Could not find a slice group for the provided cube definition and dimensionality");

            var hasCalculatedMembers = AnyCalculatedMembers(sliceGroup.AvailableSlices) || sourceSets.Any(IsFormula);
            if (sliceGroup.SliceGroupType != SliceGroupTypes.None)
                return GetAvailableSliceGroupTypes(cubeDef, dimensionality, hasCalculatedMembers);

            return SliceGroupTypes.None.ToEnumerable();
        }

        private static IEnumerable<SliceGroupTypes> GetAvailableSliceGroupTypes(ICubeDefinition cubeDef, Dimensionality dimensionality, bool hasCalculatedMembers)
        {
            // Uses the same conditions as the flags version, yielding in this order: CheckBox,
            // CheckBoxDropDownTree, then DateRange and TimeContext, with DropDown last.
            if (!hasCalculatedMembers && !dimensionality.ContainsMeasures)
            {
                yield return SliceGroupTypes.CheckBox;
                yield return SliceGroupTypes.CheckBoxDropDownTree;

                if (dimensionality.IsTimeHierarchy(cubeDef))
                {
                    yield return SliceGroupTypes.DateRange;
                    yield return SliceGroupTypes.TimeContext;
                }
            }
            yield return SliceGroupTypes.DropDown;
        }
        
        private static SliceGroupTypes AvailableSliceGroupTypes(ICubeDefinition cubeDef, Dimensionality dimensionality, bool hasCalculatedMembers)
        {
            SliceGroupTypes availableSliceGroupTypes = SliceGroupTypes.DropDown;

            if (!hasCalculatedMembers && !dimensionality.ContainsMeasures)
            {
                availableSliceGroupTypes |= SliceGroupTypes.CheckBox;
                availableSliceGroupTypes |= SliceGroupTypes.CheckBoxDropDownTree;

                if (dimensionality.IsTimeHierarchy(cubeDef))
                {
                    availableSliceGroupTypes |= SliceGroupTypes.DateRange;
                    availableSliceGroupTypes |= SliceGroupTypes.TimeContext;
                }
            }
           
            return availableSliceGroupTypes;
        }

        private static bool AnyCalculatedMembers(IEnumerable<PelvazoTuple> slices)
        {
            return slices.SelectMany(s => s.Members).Any(m => m.IsCalculated);
        }

        private static bool IsFormula(ISet sourceSet)
        {
            var csSet = sourceSet as SetComponentContainerSet;
            // True only for a container set whose member is present and is a FormulaMember; any
            // other set type gives false.
            return csSet != null && csSet.Member.HasValue && csSet.Member.Value is FormulaMember;
        }
    }
}
