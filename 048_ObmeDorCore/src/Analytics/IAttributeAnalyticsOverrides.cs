/*
 * Declares the analytics overrides for one attribute, matched by its column name: reporting and
 * display type, naming and key columns, captions and ordering.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics
{

    

    public interface IAttributeAnalyticsOverrides
    {

        string ColumnName { get; }
        ReportingType ReportingType { get; }
        AttributeDisplayType AttributeDisplayType { get; }
        bool Enabled { get; }
        string NameColumn { get; }
        IList<string> AdditionalKeyColumns { get; }
        /// <summary>
        /// Caption column names are keyed by an integer.
        /// </summary>
        IDictionary<int, string> CaptionColumns { get; }
        OrderBy OrderBy { get; }
        /// <summary>
        /// This is the only settable member.
        /// </summary>
        ILocalColumnReference OrderByAttribute { get; set; }
    }
}
