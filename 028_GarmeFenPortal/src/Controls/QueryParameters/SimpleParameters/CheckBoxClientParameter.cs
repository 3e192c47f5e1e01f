/*
 * A boolean client parameter: it carries a checked state to the client and writes that bool back
 * into the template instance under its field key.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryParameters.SimpleParameters
{
    public class CheckBoxClientParameter : ClientParameter
    {
        [ForXmlSerializationOnly]
        public CheckBoxClientParameter()
        {
        }

        public CheckBoxClientParameter(Guid templateInstanceId, string fieldKey, string caption, string description, bool value) : base(templateInstanceId, fieldKey, caption, description)
        {
            Checked = value;
        }

        public bool Checked { get; set; }

        public override string ClientType { get { return "CheckBoxParameter"; } }

        public override void SetValue(TypedTemplateInstance templateInstance)
        {
            // The bool is stored as it is, with no conversion to the field's input type.
            templateInstance.SetInstanceValue(FieldKey, Checked);
        }
    }
}
