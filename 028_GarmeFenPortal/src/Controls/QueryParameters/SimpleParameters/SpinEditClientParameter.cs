/*
 * A numeric client parameter shown as a spin editor. It adds only its client type name, so the
 * range and the value conversion come from NumericClientParameter.
 */
using System;

namespace GarmeFen.Portal.Controls.QueryParameters.SimpleParameters
{
    public class SpinEditClientParameter : NumericClientParameter
    {

        public SpinEditClientParameter()
        {
        }

        public SpinEditClientParameter(Guid templateInstanceId, string fieldKey, string caption, string description, double number, double minimum, double maximum, bool integerOnly) : base(templateInstanceId, fieldKey, caption, description, number, minimum, maximum, integerOnly)
        {
        }

        public override string ClientType { get { return "SpinEditParameter"; } }
    }
}
