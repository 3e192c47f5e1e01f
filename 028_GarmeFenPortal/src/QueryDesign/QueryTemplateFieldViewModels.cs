/*
 * Declares plain data classes that describe query template fields and query parameters, each
 * marked with UsedInTypeScript. Each field view model passes a template instance id and a keyed
 * ExpressionTemplateField to the QueryTemplateFieldViewModel base constructor and adds only
 * settable properties, so callers fill them in after construction. The three reference field kinds
 * share one abstract base and add nothing to it.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Exceptions;
using Pelvazo.Web.Core;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.QueryDesign
{
    [UsedInTypeScript]
    public class RadioButtonViewModel : QueryTemplateFieldViewModel
    {
        public RadioButtonViewModel(Guid templateInstanceId, KeyValuePair<string, ExpressionTemplateField> field) : base(templateInstanceId, field)
        {
        }

        /// <summary>
        /// Nothing here checks that Value matches the Value of any entry in Items.
        /// </summary>
        public string Value { get; set; }

        public IReadOnlyCollection<FieldItemViewModel> Items { get; set; }
    }

    [UsedInTypeScript]
    public class FieldItemViewModel
    {
        public string Caption { get; set; }
        public string Tooltip { get; set; }
        public string Value { get; set; }
    }

    [UsedInTypeScript]
    public abstract class ReferenceQueryPartFieldViewModel : QueryTemplateFieldViewModel
    {
        /// <summary>
        /// Protected on an abstract class, so only derived classes call it.
        /// </summary>
        protected ReferenceQueryPartFieldViewModel(Guid templateInstanceId, KeyValuePair<string, ExpressionTemplateField> field) : base(templateInstanceId, field)
        {
        }

        /// <summary>
        /// All three are nullable, so they can stay unset when no query part is referenced.
        /// </summary>
        public Guid? FieldQueryPartId { get; set; }
        public Guid? ReferencedQueryPartId { get; set; }
        public string ReferencedQueryPartCaption { get; set; }
    }

    [UsedInTypeScript]
    public class ReferenceMemberFieldViewModel : ReferenceQueryPartFieldViewModel
    {
        public ReferenceMemberFieldViewModel(Guid templateInstanceId, KeyValuePair<string, ExpressionTemplateField> field) : base(templateInstanceId, field)
        {
        }
    }

    [UsedInTypeScript]
    public class ReferenceSetFieldViewModel : ReferenceQueryPartFieldViewModel
    {
        public ReferenceSetFieldViewModel(Guid templateInstanceId, KeyValuePair<string, ExpressionTemplateField> field) : base(templateInstanceId, field)
        {
        }
    }

    [UsedInTypeScript]
    public class ReferencePinFieldViewModel : ReferenceQueryPartFieldViewModel
    {
        public ReferencePinFieldViewModel(Guid templateInstanceId, KeyValuePair<string, ExpressionTemplateField> field) : base(templateInstanceId, field)
        {
        }
    }

    [UsedInTypeScript]
    public class ColorFieldViewModel : QueryTemplateFieldViewModel
    {
        public ColorFieldViewModel(Guid templateInstanceId, KeyValuePair<string, ExpressionTemplateField> field) : base(templateInstanceId, field)
        {
        }

        /// <summary>
        /// Both colors are marked as possibly null, so readers must handle an unset default or an
        /// unset selection.
        /// </summary>
        [CanBeNull]
        public string DefaultColor { get; set; }

        [CanBeNull]
        public string SelectedColor { get; set; }

        public IconName IconName { get; set; }

        public IReadOnlyCollection<GarmeFen.Resources.Themes.ComponentValueInfo> Swatches { get; set; }
    }

    [UsedInTypeScript]
    public class QueryParameterViewModel
    {
        /// <summary>
        /// The flags start false and the strings start null, so a new instance is not allowed and
        /// not enabled until a caller sets them. Minimum and Maximum default to 0, and nothing here
        /// checks that Minimum is not above Maximum.
        /// </summary>
        public bool IsAllowed { get; set; } = false;
        public bool IsEnabled { get; set; } = false;
        public bool IsNumeric { get; set; } = false;
        public string Name { get; set; } = null;
        public string Description { get; set; } = null;
        public QueryParameterControlType ControlType { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }
    }
}
