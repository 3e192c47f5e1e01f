using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts.TemplateInstances;
using Pelvazo.Query.QueryParts.TemplateInstances.SystemTemplates;
using Pelvazo.Query.QueryParts.TemplateInstances.UserTemplates;
using Pelvazo.Query.Serialization;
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
