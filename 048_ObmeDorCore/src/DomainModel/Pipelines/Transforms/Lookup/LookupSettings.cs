/*
 * Holds a lookup column's settings and adds two derived values. The short constructor wraps the
 * lookup column and display name in their reference and name types, then chains with null and
 * false as its last two arguments.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public partial class LookupSettings : ILookupSettings, ICommonColumnSettings
    {
        public LookupSettings(ColumnId id, IReadOnlyList<ILookupPathPartState> lookupPath, IColumn lookupColumn, DisplayName columnName, DataType sourceDataType) : this(id, lookupPath, new ColumnReferenceState(lookupColumn), new DatabaseObjectName(columnName), sourceDataType, null, false)
        {
        }

        public IReadOnlyList<ILookupPathPartState> LookupPath { get; }
        public IColumnReferenceState LookupColumn { get; set; }
        public DataType SourceDataType { get; set; }
        public DataType DataTypeOverride { get; set; }
        public IDatabaseObjectName Name { get; set; }
        public bool IsAddOnly { get; set; }
        public ColumnId OutputColumnId { get; }
    }
    
    public static class LookupSettingsExtensions
    {
        /// <summary>
        /// The override wins whenever it is set; otherwise the source type is used.
        /// </summary>
        public static DataType FinalDataType(this ILookupSettings state)
        {
            return state.DataTypeOverride ?? state.SourceDataType;
        }

        public static Maybe<TooltipOverride> TooltipOverride(this ILookupSettings settings)
        {
            // Joins the primary key names along the path with " - ", so two parts whose keys are
            // named A and B give "A - B", then applies Truncate(65).
            return new TooltipOverride(settings.LookupPath.Select(p => p.RelationshipReference.LastKnownState.PrimaryKey.Name).Join(" - ").Truncate(65));
        }
    }
}
