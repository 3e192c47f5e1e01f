/*
 * Exposes a calculation's parts by reading instance values under field names that the template
 * resource declares in CalculationFields. Each accessor first looks up its field name and returns
 * null when the template declares none. For lazily creates and stores an empty SetList, so later
 * reads return that same list. The other accessors only read. As and Condition return the Formula
 * of a FormulaMember value, while AsExpression and ConditionExpression return the same field when
 * it holds a plain string.
 */
namespace Pelvazo.Query.QueryParts.TemplateInstances;

[Serializable]
[DebuggerDisplay("CalculationTemplateInstance: {Name.Value}")]
[PreviousTypeName("Pelvazo.Olap.Query.CalculationTemplateInstance, GarmeFen.Resources")]
public class CalculationTemplateInstance : TypedTemplateInstance, ICalculation
{
    [XmlIgnore]
    public SetList For
    {
        get
        {
            var field = TemplateInstance.TemplateResource.ResourceForWrite.CalculationFields.ForField;
            if (field.IsNullOrEmpty())
            {
                return null;
            }
            var value = GetInstanceValue(field) as SetList;
            // A missing value, or a value of another type, is replaced by a new SetList stored
            // back into the instance.
            if (value == null)
            {
                value = new SetList();
                SetInstanceValue(field, value);
            }
            return value;
        }
    }

    [XmlIgnore]
    public Formula As
    {
        get
        {
            var field = TemplateInstance.TemplateResource.ResourceForWrite.CalculationFields.AsField;
            if (field.IsNullOrEmpty())
            {
                return null;
            }
            // Example: if the As field holds a string, this returns null and AsExpression returns
            // the string; if it holds a FormulaMember, the reverse.
            return (GetInstanceValue(field) as FormulaMember)?.Formula;
        }
    }

    [XmlIgnore]
    public string AsExpression
    {
        get
        {
            var field = TemplateInstance.TemplateResource.ResourceForWrite.CalculationFields.AsField;
            if (field.IsNullOrEmpty())
            {
                return null;
            }
            return GetInstanceValue(field) as string;
        }
    }

    [XmlIgnore]
    public Formula Condition
    {
        get
        {
            var field = TemplateInstance.TemplateResource.ResourceForWrite.CalculationFields.ConditionField;
            if (field.IsNullOrEmpty())
            {
                return null;
            }
            return (GetInstanceValue(field) as FormulaMember)?.Formula;
        }
    }

    [XmlIgnore]
    public string ConditionExpression
    {
        get
        {
            var field = TemplateInstance.TemplateResource.ResourceForWrite.CalculationFields.ConditionField;
            if (field.IsNullOrEmpty())
            {
                return null;
            }
            return GetInstanceValue(field) as string;
        }
    }

    [XmlIgnore]
    public Dictionary<string, object> Properties
        => Fields.Where(kv => kv.Value.CalculationProperty).ToDictionary(kv => kv.Value.PropertyName, kv => GetInstanceValue(kv.Key));

    public override bool IsExecutable => false;

    [ForXmlSerializationOnly]
    protected CalculationTemplateInstance() { }

    public CalculationTemplateInstance(ExpressionTemplateInstance templateInstance) : base(templateInstance) { }
}
