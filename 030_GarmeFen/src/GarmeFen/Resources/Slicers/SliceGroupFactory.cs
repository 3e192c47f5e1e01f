/*
 * Builds slice groups for a cube definition by choosing a slice group type and then calling the
 * constructor registered for that type. The two public entry points feed one pipeline.
 * CreateNewSliceGroup lets SliceGroupTypeChooser pick the type from the returned base slices and
 * the old group's type, then carries over the old group's label, description and, when that group
 * had a real type, its Id. CreateEmptySliceGroup picks the type from the source sets and a
 * preferred type, and builds a group with no slices. The static constructor fills the shared
 * type-to-constructor table before any instance can use it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Resources.Query;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Slicers;

public class SliceGroupFactory : ISliceGroupFactory
{
    /// <summary>
    /// Cube definition handed both to the type chooser and to every slice group constructor.
    /// </summary>
    private readonly ICubeDefinition _cubeDef;

    public SliceGroupFactory([NotNull] ICubeDefinition cubeDef)
    {
        _cubeDef = cubeDef ?? throw new ArgumentNullException(nameof(cubeDef));
    }


    /// <param name="dimensionality">Identifies the dimensions included in the Slices.</param>
    public SliceGroup CreateNewSliceGroup(SliceGroup oldSliceGroup, Dimensionality dimensionality,
                                          SliceGroupQueryResult queryResult)
    {
        var sliceGroup = CreateSliceGroup(
            dimensionality,
            queryResult.BaseSlices,
            queryResult.ExtraSlices,
            oldSliceGroup
        );

        // Set after construction because none of the registered constructors takes the limit flag.
        sliceGroup.SliceLimitExceeded = queryResult.BaseSliceLimitExceeded;

        return sliceGroup;
    }


    /// <summary>
    /// Static registry from slice group type to constructor, shared by all factories. The static
    /// constructor registers five types and not None, so a None lookup throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<SliceGroupTypes, SliceGroupFactoryMethod> SlicerTypeMappings = new();


    public SliceGroup CreateEmptySliceGroup(IEnumerable<ISet> sourceSets,
                                            SliceGroupTypes preferredSliceGroupType = SliceGroupTypes.None)
    {
        var set = new SetList(sourceSets);
        // Only whether any top-level explodable formula container exists matters here; that yes/no
        // value is what the type chooser receives.
        var containsFormulas = new TopLevelExplodableFormulaContainerFinder([set])
                               .Visit([set])
                               .OfType<IFormulaContainer>();
        var sliceGroupType = SliceGroupTypeChooser.ChooseType(
            _cubeDef,
            new Dimensionality(set.Dimensionality),
            containsFormulas.Any(),
            preferredSliceGroupType
        );


        // NullSliceGroup.Instance stands in as the old group, so the empty group takes its label
        // and description from it.
        return CreateSliceGroup(
            sliceGroupType,
            new Dimensionality(set.Dimensionality),
            Enumerable.Empty<PelvazoTuple>(),
            Enumerable.Empty<IEnumerable<PelvazoTuple>>(),
            NullSliceGroup.Instance
        );
    }


    private SliceGroup CreateSliceGroup(Dimensionality dimensionality,
                                        IEnumerable<PelvazoTuple> slices,
                                        IEnumerable<IEnumerable<PelvazoTuple>> extraSlices,
                                        [NotNull] SliceGroup oldSliceGroup)
    {
        // This overload of the chooser gets the actual slices and the old group's type as the
        // preference, unlike the empty-group path, which passes the formula flag instead of
        // slices.
        var groupType = SliceGroupTypeChooser.ChooseType(
            _cubeDef,
            dimensionality,
            slices,
            oldSliceGroup.SliceGroupType
        );


        return CreateSliceGroup(
            groupType,
            dimensionality,
            slices,
            extraSlices,
            oldSliceGroup
        );
    }


    private SliceGroup CreateSliceGroup(SliceGroupTypes groupType,
                                        Dimensionality dimensionality,
                                        IEnumerable<PelvazoTuple> slices,
                                        IEnumerable<IEnumerable<PelvazoTuple>> extraSlices,
                                        SliceGroup oldSliceGroup)
    {
        var newGroup = CreateSliceGroup(groupType,
                                        dimensionality,
                                        slices,
                                        extraSlices,
                                        oldSliceGroup.Label,
                                        oldSliceGroup.Description);


        // Keeps the old Id only when the old group had a real type. For a None-typed old group,
        // the new group keeps whatever Id its constructor gave it.
        if( oldSliceGroup.SliceGroupType != SliceGroupTypes.None ) newGroup.Id = oldSliceGroup.Id;


        return newGroup;
    }


    internal SliceGroup CreateSliceGroup(SliceGroupTypes type,
                                         Dimensionality dimensionality,
                                         IEnumerable<PelvazoTuple> slices,
                                         IEnumerable<IEnumerable<PelvazoTuple>> extraSlices,
                                         string label,
                                         string description)
    {
        // Dimensionality is reduced to its hierarchy unique names before dispatch. A type with no
        // registered entry fails here.
        return SlicerTypeMappings[type](_cubeDef, dimensionality.HierarchyUniqueNames, slices, extraSlices, label, description);
    }



    static SliceGroupFactory()
    {
        // The CheckBox and DateRange entries discard extraSlices; only DropDown,
        // CheckBoxDropDownTree and TimeContext pass it on.
        SlicerTypeMappings[SliceGroupTypes.CheckBox] =
            (cubeDef, dimensionality, slices, extraSlices, label, description) => new CheckBoxSliceGroup(cubeDef, dimensionality, slices, label, description);

        SlicerTypeMappings[SliceGroupTypes.DateRange] =
            (cubeDef, dimensionality, slices, extraSlices, label, description) => new DateRangeSliceGroup(cubeDef, dimensionality, slices, label, description);

        SlicerTypeMappings[SliceGroupTypes.DropDown] =
            (cubeDef, dimensionality, slices, extraSlices, label, description) => new DropDownTreeSliceGroup(cubeDef, dimensionality, slices, extraSlices, label, description);

        SlicerTypeMappings[SliceGroupTypes.CheckBoxDropDownTree] =
            (cubeDef, dimensionality, slices, extraSlices, label, description) => new CheckBoxDropDownTreeSliceGroup(cubeDef, dimensionality, slices, extraSlices, label, description);

        SlicerTypeMappings[SliceGroupTypes.TimeContext] =
            (cubeDef, dimensionality, slices, extraSlices, label, description) => new TimeContextSliceGroup(cubeDef, dimensionality, slices, extraSlices, label, description);
    }


    /// <summary>
    /// Common signature for the registry entries, so one lookup call can build any registered slice
    /// group type.
    /// </summary>
    private delegate SliceGroup SliceGroupFactoryMethod(ICubeDefinition cubeDef,
                                                        IEnumerable<string> dimensionality,
                                                        IEnumerable<PelvazoTuple> baseSlices,
                                                        IEnumerable<IEnumerable<PelvazoTuple>> extraSlices,
                                                        string label,
                                                        string description);
}
