/*
 * View-model tree for a disabled-on condition: an abstract base whose Type names the node kind,
 * and one subclass per kind, each returning a fixed Type value. Composite nodes hold children
 * typed as the base, so trees nest to any depth, and a reader can choose the subclass by Type
 * alone. Properties are plain settable ones with no defaults, so any left unset stay null.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource;

[UsedInTypeScript]
public abstract class DisabledOnExpressionViewModel
{
    /// <summary>
    /// Computed per subclass and never stored, so it cannot disagree with the runtime class.
    /// </summary>
    public abstract DisabledOnConditionType Type { get; }
}

[UsedInTypeScript]
public class EqualConditionViewModel : DisabledOnExpressionViewModel
{
    public DisabledOnExpressionViewModel LeftValue { get; set; }
    public DisabledOnExpressionViewModel RightValue { get; set; }

    public override DisabledOnConditionType Type => DisabledOnConditionType.Equal;
}

[UsedInTypeScript]
public class InConditionViewModel : DisabledOnExpressionViewModel
{
    public DisabledOnExpressionViewModel LeftValue { get; set; }

    /// <summary>
    /// Kept in the order the converter received the source values.
    /// </summary>
    public DisabledOnExpressionViewModel[] Values { get; set; }

    public override DisabledOnConditionType Type => DisabledOnConditionType.In;
}

[UsedInTypeScript]
public class AndConditionViewModel : DisabledOnExpressionViewModel
{
    public DisabledOnExpressionViewModel LeftExpression { get; set; }
    public DisabledOnExpressionViewModel RightExpression { get; set; }

    public override DisabledOnConditionType Type => DisabledOnConditionType.And;
}

[UsedInTypeScript]
public class NotConditionViewModel : DisabledOnExpressionViewModel
{
    public DisabledOnExpressionViewModel Expression { get; set; }

    public override DisabledOnConditionType Type => DisabledOnConditionType.Not;
}

[UsedInTypeScript]
public class OrConditionViewModel : DisabledOnExpressionViewModel
{
    public DisabledOnExpressionViewModel LeftExpression { get; set; }
    public DisabledOnExpressionViewModel RightExpression { get; set; }

    public override DisabledOnConditionType Type => DisabledOnConditionType.Or;
}

[UsedInTypeScript]
public class LiteralExpressionViewModel : DisabledOnExpressionViewModel
{
    /// <summary>
    /// Holds a long, string or bool. With the OneOf converter registered, it serializes as the bare
    /// inner value, for example 5 rather than a wrapping object.
    /// </summary>
    public OneOf.OneOf<long, string, bool> Value { get; set; }

    public override DisabledOnConditionType Type => DisabledOnConditionType.Literal;
}

[UsedInTypeScript]
public class SettingReferenceExpressionViewModel : DisabledOnExpressionViewModel
{
    public string SettingKey { get; set; }

    public override DisabledOnConditionType Type => DisabledOnConditionType.Setting;
}

[UsedInTypeScript]
public class HasFileConditionViewModel : DisabledOnExpressionViewModel
{
    /// <summary>
    /// Carries no data; its whole meaning is in Type.
    /// </summary>
    public override DisabledOnConditionType Type => DisabledOnConditionType.HasFile;
}

[UsedInTypeScript]
public class HasGatewayConditionViewModel : DisabledOnExpressionViewModel
{
    public override DisabledOnConditionType Type => DisabledOnConditionType.HasGateway;
}
