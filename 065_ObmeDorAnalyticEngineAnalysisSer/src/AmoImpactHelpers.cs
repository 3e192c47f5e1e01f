/*
 * Decides which dimensions and measure groups a new XMLA Alter script affects compared with an
 * existing one. Each public method parses both scripts and takes the Database element from the
 * Alter command. It then walks the new side and looks up each object by ID on the existing side.
 * Both elements of a pair go through the matching canonicalizer before the injected comparer
 * decides whether they differ. A measure group counts as impacted when it changed itself or when
 * it references a dimension that changed or is new. Objects found only in the existing script are
 * never reported.
 */
using Microsoft.AnalysisServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Pelvazo.Collections;
using Pelvazo.Logging;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using static ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions.AnalysisServicesXmlExtensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices;

/// <summary>
/// Names a measure group by ID and name, with the DSV table name always read from the new script's
/// measure group.
/// </summary>
public record MeasureGroupSpecifier(string Id, string Name, string DsvTableName);

public record DimensionSpecifier(string Id, string Name);

/// <summary>
/// Pairs a dimension with whether any attribute's key columns or attribute relationships differ
/// from the existing script.
/// </summary>
public class ChangedDimension
{
    public ChangedDimension(DimensionSpecifier dimensionSpecifier, bool attributeRelationshipsChanged)
    {
        DimensionSpecifier = dimensionSpecifier;
        AttributeRelationshipsChanged = attributeRelationshipsChanged;
    }

    public DimensionSpecifier DimensionSpecifier { get; }
    public bool AttributeRelationshipsChanged { get; }
}

public class AnalysisServicesCubeImpactHelper
{
    private readonly ICubeObjectComparer _cubeObjectComparer;
    private readonly ICubeDimensionCanonicalizer _cubeDimensionCanonicalizer;
    private readonly IDimensionCanonicalizer _dimensionCanonicalizer;
    private readonly IMeasureGroupCanonicalizer _measureGroupCanonicalizer;

    public AnalysisServicesCubeImpactHelper(ICubeObjectComparer cubeObjectComparer,
                                            IMeasureGroupCanonicalizer measureGroupCanonicalizer,
                                            ICubeDimensionCanonicalizer cubeDimensionCanonicalizer,
                                            IDimensionCanonicalizer dimensionCanonicalizer)
    {
        _cubeObjectComparer = cubeObjectComparer;
        _measureGroupCanonicalizer = measureGroupCanonicalizer;
        _cubeDimensionCanonicalizer = cubeDimensionCanonicalizer;
        _dimensionCanonicalizer = dimensionCanonicalizer;
    }

    /// <summary>
    /// Returns dimensions from the new script that are absent from the existing one or differ from
    /// it. DistinctBy keeps the first entry for each ID, so an ID repeated in the new script gives
    /// one result.
    /// </summary>
    public IReadOnlyList<ChangedDimension> ImpactedDimensions(string newXmla, string existingXmla)
    {
        var newDocument = XDocument.Parse(newXmla, LoadOptions.PreserveWhitespace);
        var existingDocument = XDocument.Parse(existingXmla, LoadOptions.PreserveWhitespace);
        var newDatabase = newDocument.GetDatabaseFromAlter();
        var existingDatabase = existingDocument.GetDatabaseFromAlter();

        return ChangedDimensions(newDatabase, existingDatabase)
            .DistinctBy(d => d.DimensionSpecifier.Id)
            .ToList();
    }

    private IEnumerable<ChangedDimension> ChangedDimensions(XElement newDatabase,
                                                            XElement existingDatabase)
    {
        var newDimensions = newDatabase.GetDimensions().ToList();

        foreach (var newDimension in newDimensions)
        {
            var id = newDimension.GetId().Value;
            var name = newDimension.GetName().Value;
            var existingDimension = existingDatabase.GetDimension(id);
            // A dimension present on both sides is reported only when the canonicalized comparison
            // finds a change, and only then are its attributes inspected. The short-circuit keeps
            // the canonicalizer and comparer away from unmatched dimensions.
            if (existingDimension != null && DimensionChanged(newDimension, existingDimension))
            {
                yield return new ChangedDimension(new DimensionSpecifier(id, name),
                                                  DimensionAttributeRelationshipsChanged(newDimension, existingDimension));
            }
            else if (existingDimension == null)
            {
                yield return new ChangedDimension(new DimensionSpecifier(id, name),
                                                  false);
            }
        }
    }

    public IReadOnlyList<MeasureGroupSpecifier> ImpactedMeasureGroups(string newXmla, string existingXmla)
    {
        var newDocument = XDocument.Parse(newXmla, LoadOptions.PreserveWhitespace);
        var existingDocument = XDocument.Parse(existingXmla, LoadOptions.PreserveWhitespace);
        var newDatabase = newDocument.GetDatabaseFromAlter();
        var existingDatabase = existingDocument.GetDatabaseFromAlter();
        // Only the IDs of changed or new dimensions matter here, kept in a set for the membership
        // test below.
        var impactedDimensions = ChangedDimensions(newDatabase, existingDatabase)
            .Select(d => d.DimensionSpecifier.Id)
            .ToHashSet();

        var newCube = newDatabase.GetCube();
        var existingCube = existingDatabase.GetCube();
        // Example: if dimension D1 changed and measure group M refers to a cube dimension whose
        // DimensionID is D1, then M is selected even though M itself may be unchanged.
        var impactedMeasureGroups = (from mg in newCube.GetMeasureGroups()
                                     let referencedDimensions =
                                         MeasureGroupReferencedDimensions(newCube, mg)
                                     where referencedDimensions.Any(d => impactedDimensions.Contains(d))
                                     select new MeasureGroupSpecifier(mg.GetId().Value,
                                                                      mg.GetName().Value,
                                                                      mg.GetMeasureGroupDsvTableName()))
            .ToList();

        // Dimension-driven entries come first, so when a measure group is both dimension-driven
        // and itself changed, DistinctBy keeps the dimension-driven entry.
        return impactedMeasureGroups
            .Concat(ChangedMeasureGroups(newCube, existingCube))
            .DistinctBy(mg => mg.Id).ToList();
    }

    private IEnumerable<MeasureGroupSpecifier> ChangedMeasureGroups(XElement newCube,
                                                                    XElement existingCube)
    {
        var newMeasureGroups = newCube.GetMeasureGroups().ToList();

        foreach (var newMeasureGroup in newMeasureGroups)
        {
            var id = newMeasureGroup.GetId().Value;
            var name = newMeasureGroup.GetName().Value;
            var existingMeasureGroup = existingCube.GetMeasureGroup(id);
            // A measure group missing from the existing cube counts as changed, and the comparison
            // runs only when both sides exist.
            if (existingMeasureGroup == null || MeasureGroupChanged(newMeasureGroup, existingMeasureGroup))
            {
                yield return new MeasureGroupSpecifier(id, name,
                                                       newMeasureGroup.GetMeasureGroupDsvTableName());
            }
        }
    }

    /// <summary>
    /// Resolves a measure group's dimension references to database dimension IDs. Each measure
    /// group dimension names a cube dimension ID, which is matched against the cube's dimensions
    /// and mapped to that cube dimension's DimensionID. A reference that matches no cube dimension
    /// yields nothing.
    /// </summary>
    private static IEnumerable<string> MeasureGroupReferencedDimensions(XElement cube, XElement measureGroup)
    {
        return measureGroup.GetDimensions()
                           .SelectMany(mgd => cube.GetDimensions()
                                                  .Where(cd => cd.GetId().Value == mgd.GetCubeDimensionId()))
                           .Select(cd => cd.GetDimensionId());
    }


    /// <summary>
    /// True when the cubes' dimension lists differ in count, in IDs or in canonicalized content.
    /// </summary>
    public bool CubeDimensionsChanged(string newXmla, string existingXmla)
    {
        var newDocument = XDocument.Parse(newXmla, LoadOptions.PreserveWhitespace);
        var existingDocument = XDocument.Parse(existingXmla, LoadOptions.PreserveWhitespace);
        var newDatabase = newDocument.GetDatabaseFromAlter();
        var existingDatabase = existingDocument.GetDatabaseFromAlter();
        var newCube = newDatabase.GetCube();
        var existingCube = existingDatabase.GetCube();

        return CubeDimensionsChanged(newCube, existingCube);
    }

    /// <summary>
    /// Both elements go through the same canonicalizer first, so the comparer sees both sides in
    /// the same comparison form.
    /// </summary>
    private bool DimensionChanged(XElement newDimension, XElement existingDimension)
    {
        _dimensionCanonicalizer.PutInComparisonForm(newDimension);
        _dimensionCanonicalizer.PutInComparisonForm(existingDimension);

        return _cubeObjectComparer.HasChanges(newDimension, existingDimension);
    }

    /// <summary>
    /// Returns true as soon as any attribute of the new dimension is missing from the existing one
    /// by ID, or differs in key columns or attribute relationships. Attributes found only on the
    /// existing side are not examined.
    /// </summary>
    private bool DimensionAttributeRelationshipsChanged(XElement newDimension, XElement existingDimension)
    {
        var newAttributes = newDimension.GetAttributes().ToList();
        foreach (var newAttribute in newAttributes)
        {
            var existingAttribute =
                existingDimension.GetDimensionAttribute(newAttribute.GetId().Value);
            if (existingAttribute == null || KeyColumnsChanged(newAttribute, existingAttribute) ||
                AttributeRelationshipsChanged(newAttribute, existingAttribute))
            {
                return true;
            }
        }

        return false;
    }

    private bool KeyColumnsChanged(XElement newAttribute, XElement existingAttribute)
    {
        var newKeyColumns = newAttribute.GetKeyColumns().ToList();
        // A differing count settles the answer before any per-column lookup.
        if (newKeyColumns.Count != existingAttribute.GetKeyColumns().Count())
        {
            return true;
        }

        // Each new key column is matched by its key column ID; when that ID is absent, null is
        // passed to the lookup.
        var keyColumns = newKeyColumns.Select(newKeyColumn => (newKeyColumn,
                                                  existingAttribute.GetKeyColumn(newKeyColumn.GetKeyColumnId()?.Value)));
        return keyColumns.Any(keyColumn => keyColumn.Item2 == null || _cubeObjectComparer.HasChanges(keyColumn.Item1, keyColumn.Item2));
    }

    private bool AttributeRelationshipsChanged(XElement newAttribute, XElement existingAttribute)
    {
        var newAttributeRelationships = newAttribute.GetAttributeRelationships().ToList();
        var existingAttributeRelationships = existingAttribute.GetAttributeRelationships().ToList();
        // Relationships are paired by position through Zip, so the nth new one is compared with
        // the nth existing one and their order affects the result. A count mismatch counts as a
        // change outright.
        if (newAttributeRelationships.Count == existingAttributeRelationships.Count)
        {
            return newAttributeRelationships.Zip(existingAttributeRelationships, _cubeObjectComparer.HasChanges).Any(x => x);
        }

        return true;
    }

    private bool MeasureGroupChanged(XElement newMeasureGroup, XElement existingMeasureGroup)
    {
        _measureGroupCanonicalizer.PutInComparisonForm(newMeasureGroup);
        _measureGroupCanonicalizer.PutInComparisonForm(existingMeasureGroup);

        return _cubeObjectComparer.HasChanges(newMeasureGroup, existingMeasureGroup);
    }

    /// <summary>
    /// Returns false only when both cubes have equal dimension counts and every new cube dimension
    /// has an existing match by ID that the comparer finds unchanged after canonicalizing. Two
    /// cubes with no dimensions therefore compare as unchanged.
    /// </summary>
    private bool CubeDimensionsChanged(XElement newCube, XElement existingCube)
    {
        var newCubeDimensions = newCube.GetDimensions().ToList();
        if (newCubeDimensions.Count != existingCube.GetDimensions().Count())
        {
            return true;
        }

        foreach (var newCubeDimension in newCubeDimensions)
        {
            var id = newCubeDimension.GetId().Value;
            var existingCubeDimension = existingCube.GetDimension(id);
            if (existingCubeDimension == null)
            {
                return true;
            }

            _cubeDimensionCanonicalizer.PutInComparisonForm(newCubeDimension);
            _cubeDimensionCanonicalizer.PutInComparisonForm(existingCubeDimension);

            if (_cubeObjectComparer.HasChanges(newCubeDimension, existingCubeDimension))
            {
                return true;
            }
        }

        return false;
    }
}
