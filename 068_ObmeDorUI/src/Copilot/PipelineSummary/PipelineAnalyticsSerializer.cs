/*
 * Converts a pipeline's analytics settings (measure group, dimension with its hierarchies, and
 * per-column attribute and measure settings) into a detached serialization model, and applies such
 * a model back onto the live pipeline. Both directions follow the same three sections. Reading
 * writes a disabled section as a shared Disabled value. Applying always copies the Enabled flags
 * but writes most other fields only when the incoming model carries them, so a partial model
 * leaves unspecified settings as they are. Hierarchies and column entries are reconciled by id:
 * entries missing from the update are removed, matching ones are edited in place, and hierarchies
 * with unseen ids are added.
 */
using System;
using System.Linq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public static class PipelineAnalyticsSerializer
{
    public static CPipelineAnalytics SerializedPipelineAnalytics(IPipelineState pipeline)
    {
        var analytics = pipeline.Analytics;

        return new CPipelineAnalytics()
        {
            MeasureGroup = SerializedMeasureGroupAnalytics(analytics),
            Dimension = SerializedDimensionAnalytics(analytics),
            ColumnAnalytics = SerializedColumnAnalytics(analytics)
        };
    }

    private static CPipelineMeasureGroupAnalytics SerializedMeasureGroupAnalytics(IPipelineAnalytics analytics)
    {
        // A disabled measure group carries no count-measure settings in the output.
        if (!analytics.MeasureGroupEnabled)
        {
            return CPipelineMeasureGroupAnalytics.Disabled;
        }

        return new CPipelineMeasureGroupAnalytics()
        {
            Enabled = true,
            AddCountMeasure = analytics.CountMeasureEnabled,
            CountMeasureName = analytics.CountMeasureName.DefaultCultureValue,
        };
    }

    private static CPipelineDimensionAnalytics SerializedDimensionAnalytics(IPipelineAnalytics analytics)
    {
        // While dimension analytics are off, no hierarchies are written at all.
        if (!analytics.DimensionAnalytics.Enabled)
        {
            return CPipelineDimensionAnalytics.Disabled;
        }

        return new CPipelineDimensionAnalytics()
        {
            Enabled = true,
            LiteMode = analytics.DimensionAnalytics.LiteMode,
            DimensionType = analytics.DimensionAnalytics.DimensionType.ConvertByName<SAnalyticsDimensionType>(),
            Hierarchies = analytics.DimensionHierarchies
                .Select(SerializedHierarchyAnalytics)
                .ToArray()
        };
    }

    /// <summary>
    /// A disabled hierarchy is written in full too, since applying the model back writes its
    /// name, description and levels.
    /// </summary>
    private static CHierarchyAnalytics SerializedHierarchyAnalytics(IHierarchyAnalytics hierarchy)
    {
        return new CHierarchyAnalytics()
        {
            Id = hierarchy.Id.Value,
            Name = hierarchy.Name.DefaultCultureValue,
            Description = hierarchy.Description.DefaultCultureValue,
            Enabled = hierarchy.Enabled,
            ForceNatural = hierarchy.ForceNatural,
            Levels = hierarchy.Levels.Select(level => new CHierarchyLevel()
            {
                ColumnId = level.AttributeId.Value
            }).ToArray()
        };
    }

    public static void ApplyPipelineAnalytics(IPipelineState pipeline, CPipelineAnalytics update)
    {
        var analytics = pipeline.Analytics;
        // When the incoming measure group is disabled, only the flag changes, and the existing
        // count-measure flag and name stay as they were.
        analytics.MeasureGroupEnabled = update.MeasureGroup.Enabled;
        if (update.MeasureGroup.Enabled)
        {
            if (update.MeasureGroup.AddCountMeasure.HasValue)
            {
                analytics.CountMeasureEnabled = update.MeasureGroup.AddCountMeasure.Value;
            }
            // Comparing against the current default-culture text skips the setter when the name is
            // unchanged.
            if (update.MeasureGroup.CountMeasureName != null && update.MeasureGroup.CountMeasureName != analytics.CountMeasureName.DefaultCultureValue)
            {
                analytics.CountMeasureName.SetDefaultCultureValue(update.MeasureGroup.CountMeasureName);
            }
        }

        analytics.DimensionAnalytics.Enabled = update.Dimension.Enabled;
        if (update.Dimension.Enabled)
        {
            if (update.Dimension.LiteMode.HasValue)
            {
                analytics.DimensionAnalytics.LiteMode = update.Dimension.LiteMode.Value;
            }
            if (update.Dimension.DimensionType.HasValue)
            {
                analytics.DimensionAnalytics.DimensionType = update.Dimension.DimensionType.Value.ConvertByName<AnalyticsDimensionType>();
            }
            // A null list leaves the hierarchies untouched, while an empty array removes every
            // existing one through ApplyHierarchies.
            if (update.Dimension.Hierarchies != null)
            {
                ApplyHierarchies(analytics, update.Dimension.Hierarchies);
            }
        }

        // Column analytics are applied whatever the measure group and dimension flags are.
        ApplyColumnAnalytics(analytics, update.ColumnAnalytics);
    }

    /// <summary>
    /// Reconciles the live hierarchy list with the update by id. For example, with existing ids {A,
    /// B} and an update [B, C], A is removed, B is edited in place and C is added.
    /// </summary>
    private static void ApplyHierarchies(IPipelineAnalytics analytics, CHierarchyAnalytics[] update)
    {
        // The existing ids are captured before any removal, so the loop below can tell hierarchies
        // to edit from hierarchies to add.
        var oldHierarchyIds = analytics.DimensionHierarchies
            .Select(h => h.Id)
            .ToHashSet();

        var newHierarchyIds = update
            .Select(h => new HierarchyId(h.Id))
            .ToHashSet();

        foreach (var removedId in oldHierarchyIds.Except(newHierarchyIds))
        {
            analytics.RemoveHierarchy(removedId);
        }

        foreach (var hierarchy in update)
        {
            if (oldHierarchyIds.Contains(new HierarchyId(hierarchy.Id)))
            {
                var dst = analytics.DimensionHierarchies.First(e => e.Id.Value == hierarchy.Id);
            
                // Enabled is always copied. ForceNatural and Levels are copied only when present,
                // and SetLevels replaces the whole level list rather than merging it.
                dst.Enabled = hierarchy.Enabled;
                if (hierarchy.ForceNatural.HasValue)
                {
                    dst.ForceNatural = hierarchy.ForceNatural.Value;
                }
                if (hierarchy.Levels != null)
                {
                    dst.SetLevels(hierarchy.Levels.Select(static l
                        => new HierarchyLevel(new ColumnId(l.ColumnId))));
                }

                // Name and description are only set when given and different from the current
                // default-culture text.
                if (hierarchy.Name != null && dst.Name.DefaultCultureValue != hierarchy.Name)
                {
                    dst.Name.SetDefaultCultureValue(hierarchy.Name);
                }

                if (hierarchy.Description != null && dst.Description.DefaultCultureValue != hierarchy.Description)
                {
                    dst.Description.SetDefaultCultureValue(hierarchy.Description);
                }
            }
            else
            {
                // A new hierarchy gets defaults for anything the update leaves out: an empty name
                // and description, no levels, and ForceNatural false.
                analytics.AddHierarchy(new HierarchyAnalytics(
                    new HierarchyId(hierarchy.Id),
                    new LocalizableString(hierarchy.Name ?? string.Empty),
                    new LocalizableString(hierarchy.Description ?? string.Empty),
                    hierarchy.Enabled,
                    (hierarchy.Levels ?? Array.Empty<CHierarchyLevel>()).Select(l => new HierarchyLevel(new ColumnId(l.ColumnId))),
                    hierarchy.ForceNatural ?? false
                ));
            }
        }
    }

    private static CColumnAnalytics[] SerializedColumnAnalytics(IPipelineAnalytics analytics)
    {
        // Sorting by id with ordinal comparison gives a fixed output order that does not depend on
        // dictionary enumeration. For example, "B" sorts before "a".
        return analytics.ColumnAnalytics
            .OrderBy(kvp => kvp.Key.Value, StringComparer.Ordinal)
            .Select(kvp => new CColumnAnalytics()
            {
                ColumnId = kvp.Key.Value,
                AttributeConfiguration = SerializedAttributeAnalytics(kvp.Value.AttributeAnalytics),
                MeasureConfiguration = SerializedMeasureAnalytics(kvp.Value.MeasureAnalytics)
            })
            .ToArray();
    }

    private static CColumnAttributeAnalytics SerializedAttributeAnalytics(IAttributeAnalytics attr)
    {
		// Key columns are read before the enabled check, so even a disabled attribute still
		// carries them.
		var additionalKeyColumns = attr.AdditionalKeyColumns.Select(c => c.ColumnId.Value).ToArray();

        if (!attr.Enabled)
        {
            return CColumnAttributeAnalytics.Disabled(additionalKeyColumns);
        }

        return new CColumnAttributeAnalytics()
        {
            Enabled = true,
            AttributeType = attr.ReportingType.ConvertByName<SAttributeType>(),
            AttributeDisplayType = attr.AttributeDisplayType.ConvertByName<SAttributeDisplayType>(),
            NameColumn = attr.NameColumn?.ColumnId?.Value,
            OrderByAttribute = attr.OrderByAttribute?.ColumnId?.Value,
            OrderBy = attr.OrderBy.ConvertByName<SOrderBy>(),
            PropertyOf = attr.PropertyOf?.ColumnId?.Value,
            AdditionalKeyColumns = additionalKeyColumns
        };
    }

    private static CColumnMeasureAnalytics SerializedMeasureAnalytics(IMeasureAnalytics measure)
    {
        if (!measure.Enabled)
        {
            return CColumnMeasureAnalytics.Disabled;
        }

        return new CColumnMeasureAnalytics()
        {
            Enabled = true,
            AggregationType = measure.AggregationType.ConvertByName<SAggregationType>(),
            FormatString = measure.FormatString,
            IsHidden = measure.IsHidden,
            Name = measure.Name
        };
    }

    private static void ApplyColumnAnalytics(IPipelineAnalytics pipelineAnalytics, CColumnAnalytics[] update)
    {
        var pipelineAnalyticsColumnIds = pipelineAnalytics.ColumnAnalytics.Keys.ToHashSet();
        var updatedColumnIds = update.Select(e => new ColumnId(e.ColumnId)).ToHashSet();

        // Columns that have analytics in the pipeline but are absent from the update get their
        // analytics set to null. For example, with existing x and y and an update listing only y,
        // x is cleared.
        var columnsToRemove = pipelineAnalyticsColumnIds.Except(updatedColumnIds);

        foreach (var columnId in columnsToRemove)
        {
            pipelineAnalytics[columnId] = null;
        }

        foreach (var column in update)
        {
            var columnId = new ColumnId(column.ColumnId);
            // Each listed column's analytics are fetched through the indexer by id and then edited
            // in place by the two helpers.
            var analytics = pipelineAnalytics[columnId];
            ApplyAttributeAnalytics(analytics.AttributeAnalytics, column.AttributeConfiguration);
            ApplyMeasureAnalytics(analytics.MeasureAnalytics, column.MeasureConfiguration);
        }
    }

    private static void ApplyAttributeAnalytics(IAttributeAnalytics attr, CColumnAttributeAnalytics update)
    {
        attr.Enabled = update.Enabled;
        // Additional key columns are replaced wholesale. They are cleared and then re-added in
        // update order, so an empty array removes them all.
        attr.ClearAdditionalKeyColumns();
		foreach (var col in update.AdditionalKeyColumns)
		{
			attr.AddAdditionalKeyColumn(new LocalColumnReference(new ColumnId(col), null, null));
        }
        // Type, display type and ordering are kept when the update leaves them null.
        if (update.AttributeType.HasValue)
        {
            attr.ReportingType = update.AttributeType.Value.ConvertByName<ReportingType>();
        }
        if ( update.AttributeDisplayType.HasValue)
        {
            attr.AttributeDisplayType = update.AttributeDisplayType.Value.ConvertByName<AttributeDisplayType>();
        }
        if (update.OrderBy.HasValue)
        {
            attr.OrderBy = update.OrderBy.Value.ConvertByName<OrderBy>();
        }
        // Unlike the optional fields above, these three references are always overwritten, so a
        // null in the update clears an existing reference.
        attr.NameColumn = update.NameColumn != null ? new LocalColumnReference(new ColumnId(update.NameColumn), null, null) : null;
        attr.OrderByAttribute = update.OrderByAttribute != null ? new LocalColumnReference(new ColumnId(update.OrderByAttribute), null, null) : null;
        attr.PropertyOf = update.PropertyOf != null ? new LocalColumnReference(new ColumnId(update.PropertyOf), null, null) : null;
    }

    private static void ApplyMeasureAnalytics(IMeasureAnalytics measure, CColumnMeasureAnalytics update)
    {
        // Enabled is always set, while the other measure fields keep their current values when the
        // update leaves them null.
        measure.Enabled = update.Enabled;
        if (update.AggregationType.HasValue)
        {
            measure.AggregationType = update.AggregationType.Value.ConvertByName<MeasureAggregationType>();
        }
        if (update.FormatString != null)
        {
            measure.FormatString = update.FormatString;
        }
        if (update.IsHidden.HasValue)
        {
            measure.IsHidden = update.IsHidden.Value;
        }
        if (update.Name != null)
        {
            measure.Name = update.Name;
        }
    }
}
