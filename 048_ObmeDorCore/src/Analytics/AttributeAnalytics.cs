/*
 * Holds the analytics settings of one attribute column: its flags, display and reporting types,
 * ordering, naming column, link templates and extra key columns. Extra key columns live in a
 * collection keyed by ColumnId, so a second column with the same id is dropped without error. Link
 * format attributes live in a dictionary keyed by token name, so a later entry for the same token
 * replaces the earlier one. One CopyFrom overload copies every property from another
 * IAttributeAnalytics. The other applies override data by looking up column names in schemas and
 * skips names that match no column.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.Core.Analytics
{
    public class AttributeAnalytics : IAttributeAnalytics
    {
        public AttributeAnalytics()
        {
        }

        /// <summary>
        /// Sets Enabled to true and leaves every other property at its default, so the column
        /// references and link templates stay null.
        /// </summary>
        public AttributeAnalytics(ReportingType reportingType)
        {
            ReportingType = reportingType;
            Enabled = true;
        }

        public AttributeAnalytics(bool enabled,
                                  ILocalColumnReference nameColumn,
                                  AttributeDisplayType attributeDisplayType,
                                  ReportingType reportingType,
                                  OrderBy orderBy,
                                  ILocalColumnReference orderByAttribute,
                                  IEnumerable<ILocalColumnReference> additionalKeyColumns,
                                  ILocalColumnReference propertyOf,
                                  ParameterName linkTemplate,
                                  string customLinkTemplate,
                                  IEnumerable<(string, ILocalColumnReference)> linkFormatAttributes)
        {
            Enabled = enabled;
            NameColumn = nameColumn;
            AttributeDisplayType = attributeDisplayType;
            ReportingType = reportingType;
            OrderBy = orderBy;
            OrderByAttribute = orderByAttribute;
            PropertyOf = propertyOf;
            // Each column goes through AddAdditionalKeyColumn, so a column with a null ColumnId
            // makes the constructor throw ArgumentException, and only the first column of any
            // repeated id is kept.
            additionalKeyColumns.ForEach(AddAdditionalKeyColumn);
            LinkTemplate = linkTemplate;
            CustomLinkTemplate = customLinkTemplate;
            // Goes through SetLinkFormatAttributes, so if a token name repeats, the last column
            // given for it wins.
            SetLinkFormatAttributes(linkFormatAttributes);
        }

        public ReportingType ReportingType { get; set; }

        public AttributeDisplayType AttributeDisplayType { get; set; }

        public bool Enabled { get; set; }

        public ILocalColumnReference? NameColumn { get; set; }

        public OrderBy OrderBy { get; set; }

        public ILocalColumnReference? OrderByAttribute { get; set; }
        public ILocalColumnReference? PropertyOf { get; set; }

        public ParameterName? LinkTemplate { get; set; }

        public string? CustomLinkTemplate { get; set; }

        /// <summary>
        /// Returns a new list on each read, so later adds or removes do not show in a list a caller
        /// already holds.
        /// </summary>
        public IReadOnlyList<ILocalColumnReference> AdditionalKeyColumns => _additionalKeyColumns.ToList();

        public void AddAdditionalKeyColumn(ILocalColumnReference column)
        {
            // The ColumnId is the key in the keyed collection, so a reference without one could
            // not be stored or looked up.
            if (column.ColumnId == null)
            {
                throw new ArgumentException($"Cannot add invalid column reference as additional key column",
                                            nameof(column));
            }
            
            // Contains checks by key, so adding a second column with an id already held is ignored
            // and the first reference stays.
            if (!_additionalKeyColumns.Contains(column.ColumnId))
                _additionalKeyColumns.Add(column);
        }

        public void RemoveAdditionalKeyColumn(ColumnId columnId)
        {
            // Removes by key; an id that is not held leaves the collection unchanged and raises no
            // error.
            _additionalKeyColumns.Remove(columnId);
        }

        public void ClearAdditionalKeyColumns()
        {
            _additionalKeyColumns.Clear();
        }

        /// <summary>
        /// Wraps the live dictionary rather than copying it, so later SetLinkFormat or
        /// SetLinkFormatAttributes calls show through a view a caller already holds.
        /// </summary>
        public IReadOnlyDictionary<string, ILocalColumnReference> LinkFormatAttributes =>
            new ReadOnlyDictionary<string, ILocalColumnReference>(_linkFormatAttributes);

        public void SetLinkFormatAttributes(IEnumerable<(string, ILocalColumnReference)> attributes)
        {
            // The attributes may be read lazily from this dictionary, so they are taken before it is cleared.
            var given = attributes.ToList();
            _linkFormatAttributes.Clear();

            foreach (var (name, column) in given)
                _linkFormatAttributes[name] = column;
        }

        /// <summary>
        /// Adds or replaces one token and leaves all other tokens in place, unlike
        /// SetLinkFormatAttributes, which replaces the whole set.
        /// </summary>
        public void SetLinkFormat(string tokenName, ILocalColumnReference column)
        {
            _linkFormatAttributes[tokenName] = column;
        }

        public void CopyFrom(IAttributeAnalytics other)
        {
            Enabled = other.Enabled;
            ReportingType = other.ReportingType;
            AttributeDisplayType = other.AttributeDisplayType;
            NameColumn = other.NameColumn;
            OrderBy = other.OrderBy;
            OrderByAttribute = other.OrderByAttribute;
            PropertyOf = other.PropertyOf;
            _additionalKeyColumns.Init(other.AdditionalKeyColumns);
            LinkTemplate = other.LinkTemplate;
            CustomLinkTemplate = other.CustomLinkTemplate;
            // When other is this instance, the sequence passed here reads from this object's own
            // dictionary, which SetLinkFormatAttributes copies before clearing.
            SetLinkFormatAttributes(other.LinkFormatAttributes.Select(la => (la.Key, la.Value)));
        }

        /// <summary>
        /// Does not touch LinkTemplate, CustomLinkTemplate or the link format attributes. Extra key
        /// columns are added to those already held, and any id already present is skipped.
        /// </summary>
        public void CopyFrom(AttributeAnalyticsOverrides other, IPipelineTableSchema pipelineSchema, IPipelineTableSchema sourceSchema)
        {
            Enabled = other.Enabled;
            ReportingType = other.ReportingType;
            AttributeDisplayType = other.AttributeDisplayType;
            // Looks the name up in the pipeline schema, and a name that matches no column gives
            // null.
            NameColumn = other.NameColumn.Safe(c => GetColumnReferenceOrNull(c, pipelineSchema));
            // Each name is looked up in the source schema and then mapped into the pipeline schema
            // with Resolve. A name that fails at either step is removed by NotNull and is not
            // added.
            other.AdditionalKeyColumns
                 .Select(additionalKey => GetColumnReferenceOrNull(additionalKey, sourceSchema)?.Resolve(pipelineSchema))
                 .NotNull()
                 .ForEach(r => AddAdditionalKeyColumn(new LocalColumnReference(r)));
            OrderBy = other.OrderBy;
            OrderByAttribute = other.OrderByAttribute;
            PropertyOf = other.PropertyOf;
        }

        /// <summary>
        /// Returns null when the schema has no column of that name instead of throwing, so callers
        /// can drop unmatched names.
        /// </summary>
        private static ILocalColumnReference? GetColumnReferenceOrNull(string columnName,
            IPipelineTableSchema pipelineSchema)
        {
            var column = pipelineSchema.GetColumnByName(new DatabaseName(columnName));
            if (column == null) return null;

            return new LocalColumnReference(column);
        }

        /// <summary>
        /// Keying by ColumnId lets Contains and Remove work by id, while the base Collection keeps
        /// the columns in the order they were added.
        /// </summary>
        private class LocalColumnReferenceCollection : KeyedCollection<ColumnId, ILocalColumnReference>
        {
            protected override ColumnId GetKeyForItem(ILocalColumnReference item)
            {
                // AddAdditionalKeyColumn rejects a null ColumnId before it inserts a column.
                return item.ColumnId!;
            }
        }

        private readonly LocalColumnReferenceCollection _additionalKeyColumns = new ();
        private readonly Dictionary<string, ILocalColumnReference> _linkFormatAttributes = new();
    }
}
