/*
 * Turns the objects that depend on a data source into display lines for the user.
 * SummarizeDependents joins the line sequences for each kind of dependent in a fixed order, and
 * each helper sorts its own group before it formats it. The sequences are built with LINQ and are
 * lazy, so sorting and formatting happen only when the caller enumerates the result.
 */
namespace ObmeDor.UI.Helper.Dependencies;

using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.UI.Localization;
using Pelvazo.Text;

/// <summary>
///     Provides dependent object summaries for UI display when attempting to delete a data source.
/// </summary>
[InstancePerDependency]
public class DependentsSummaryProvider : IDependentsSummaryProvider
{
    /// <summary>
    /// The output is grouped in this order: data sources, pipelines, the three relationship kinds,
    /// lookups, union steps, then process-script references. Sorting happens within each group,
    /// never across groups, so a single flat list still reads group by group.
    /// </summary>
    public IEnumerable<string> SummarizeDependents(IDependentObjectsForDeletion dependentObjects)
        => DataSources(dependentObjects.DataSources)
            .Concat(Pipelines(dependentObjects.Pipelines))
            .Concat(Relationships(dependentObjects.Relationships, dependentObjects.ManyToManyRelationships, dependentObjects.ReferenceRelationships))
            .Concat(Lookups(dependentObjects.Lookups))
            .Concat(UnionSteps(dependentObjects.UnionSteps))
            .Concat(ProcessScriptPipelines(dependentObjects.ProcessScriptPipelineReferences));

    /// <summary>
    /// Sorting by name ignores case, so "orders" and "Orders" sort next to each other.
    /// </summary>
    private static IEnumerable<string> DataSources(IReadOnlyList<IConfiguredDataSource> dataSources)
        => dataSources.OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase)
            .Select(d => ModelText.DependentObject_DataSource.FormatWith(d.Name));

    /// <summary>
    /// Pipelines are sorted and labelled by the default-culture value of their display name.
    /// </summary>
    private static IEnumerable<string> Pipelines(IEnumerable<IPipeline> pipelines)
        => pipelines.OrderBy(p => p.Name.Display.DefaultCultureValue, StringComparer.OrdinalIgnoreCase)
            .Select(p => ModelText.DependentObject_Pipeline.FormatWith(p.Name.Display.DefaultCultureValue));

    /// <summary>
    /// Joins plain, many-to-many and reference relationships in that order, each sorted separately.
    /// </summary>
    private static IEnumerable<string> Relationships(IReadOnlyList<DependentRelationship> relationships, IReadOnlyList<DependentManyToManyRelationship> manyToManyRelationships, IReadOnlyList<DependentReferenceRelationship> referenceRelationships)
        => Relationships(relationships)
            .Concat(ManyToManyRelationships(manyToManyRelationships))
            .Concat(ReferenceRelationships(referenceRelationships));

    /// <summary>
    /// The first key can be null when there is no primary key reference, and the comparer puts
    /// those items first. The second key uses the default comparer, which is case-sensitive.
    /// </summary>
    private static IEnumerable<string> Relationships(IReadOnlyList<DependentRelationship> relationships)
        => relationships.OrderBy(r => r.Relationship.PrimaryKeyReference?.State.Name, StringComparer.OrdinalIgnoreCase).ThenBy(r => r.Relationship.Name.DefaultCultureValue)
            .Select(r => ModelText.DependentObject_Relationship.FormatWith(r.Relationship.Name.DefaultCultureValue, r.PipelineDependency.Name.Display.DefaultCultureValue));

    /// <summary>
    /// The text is formatted with the relationship name and then the name of the pipeline it
    /// depends on.
    /// </summary>
    private static IEnumerable<string> ManyToManyRelationships(IReadOnlyList<DependentManyToManyRelationship> manyToManyRelationships)
        => manyToManyRelationships.OrderBy(r => r.Relationship.Name.DefaultCultureValue, StringComparer.OrdinalIgnoreCase)
            .Select(r => ModelText.DependentObject_ManyToManyRelationship.FormatWith(r.Relationship.Name.DefaultCultureValue, r.PipelineDependency.Name.Display.DefaultCultureValue));

    /// <summary>
    /// Same as the many-to-many case, but with the reference-relationship template.
    /// </summary>
    private static IEnumerable<string> ReferenceRelationships(IReadOnlyList<DependentReferenceRelationship> referenceRelationships)
        => referenceRelationships.OrderBy(r => r.Relationship.Name.DefaultCultureValue, StringComparer.OrdinalIgnoreCase)
            .Select(r => ModelText.DependentObject_ReferenceRelationship.FormatWith(r.Relationship.Name.DefaultCultureValue, r.PipelineDependency.Name.Display.DefaultCultureValue));

    /// <summary>
    /// Sorted by pipeline name and then column name. GetColumnName runs twice for each lookup, once
    /// for the sort and once for the text.
    /// </summary>
    private static IEnumerable<string> Lookups(IReadOnlyList<DependentLookup> lookups)
        => lookups.OrderBy(l => l.PipelineDependency.Name.Display.DefaultCultureValue, StringComparer.OrdinalIgnoreCase).ThenBy(l => GetColumnName(l).Value, StringComparer.OrdinalIgnoreCase)
            .Select(l => ModelText.DependentObject_Lookup.FormatWith(GetColumnName(l), l.PipelineDependency.Name.Display, l.PipelineDependency[l.StepId].Name));

    /// <summary>
    /// Finds the step by StepId, then the column by ColumnId in that step's lookup settings, and
    /// returns the column's display name.
    /// </summary>
    private static Core.DomainModel.DisplayName GetColumnName(DependentLookup lookup) => lookup.PipelineDependency[lookup.StepId].LookupTransformSettings.GetColumnSettings(lookup.ColumnId).Name.Display;

    /// <summary>
    /// Sorted by pipeline name and then by step name, both ignoring case.
    /// </summary>
    private static IEnumerable<string> UnionSteps(IEnumerable<DependentUnionStep> unionSteps)
        => unionSteps.OrderBy(u => u.PipelineDependency.Name.Display.DefaultCultureValue, StringComparer.OrdinalIgnoreCase).ThenBy(u => u.Step.Name, StringComparer.OrdinalIgnoreCase)
            .Select(u => ModelText.DependentObject_Union.FormatWith(u.Step.Name, u.PipelineDependency.Name.Display));

    /// <summary>
    /// Sorted by pipeline name and then by script name. The text also puts the pipeline name first.
    /// </summary>
    private static IEnumerable<string> ProcessScriptPipelines(IEnumerable<DependentProcessScriptPipelineReference> references)
        => references.OrderBy(s => s.Pipeline.Name.Display.DefaultCultureValue, StringComparer.OrdinalIgnoreCase).ThenBy(u=>u.ProcessScript.Name, StringComparer.OrdinalIgnoreCase)
            .Select(r => ModelText.DependentObject_DataScript.FormatWith(r.Pipeline.Name.Display.DefaultCultureValue, r.ProcessScript.Name));
}
