using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts.TemplateInstances;
using Pelvazo.Localization;

namespace Pelvazo.Query.QueryParts
{
    [LocalizableEnum(typeof(TemplateInstanceText))]
    public enum ResourceTemplateFieldUserInputControlType
    {
        SpinEdit,
        Slider,
        TextBox
    }
}
