/*
 * A drop-down client parameter: it turns the field's items into client-side option items and sends
 * back the chosen value as a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;
using Pelvazo.UI.OptionItems;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.QueryParameters.SimpleParameters
{
    public class DropDownClientParameter : ClientParameter
    {
        public List<PelvazoOptionItem> Items { get; set; }

        public string SelectedValue { get; set; }

        public DropDownClientParameter()
        {
        }

        public DropDownClientParameter(Guid templateInstanceId, string fieldKey, string caption, string description, IEnumerable<Item> items, string defaultValue) : base(templateInstanceId, fieldKey, caption, description)
        {
            // Each option's IdSuffix is its position in the list as plain text, so the third item
            // gets "2". A missing item name or description gives null text or tooltip.
            Items = items.Select((item, i) => new PelvazoOptionItem(EventHandlerLocation.Client)
            {
                Name = typeof(PelvazoOptionItem),
                IdSuffix = i.ToPlainString(),
                Text = item.Name?.Value,
                ToolTip = item.Description?.Value,
                Value = item.Value,
                Enabled = true,
                Size = OptionItemSize.VerySmall
            }).ToList();
            SelectedValue = defaultValue;
        }

        public override string ClientType { get { return "DropDownParameter"; } }

        public override void SetValue(TypedTemplateInstance templateInstance)
        {
            // The selected value is written back as a string, or null, with no conversion to the
            // field's type.
            templateInstance.SetInstanceValue(FieldKey, SelectedValue);
        }
    }
}
