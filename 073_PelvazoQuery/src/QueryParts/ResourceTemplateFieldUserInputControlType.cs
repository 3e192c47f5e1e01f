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
        TextBox,
        // Read by 028's Web Forms template instance editor; appended.
        None,
        SingleLineTextBox,
        MultiLineTextBox
    }
}
