/*
 * A setting reference that also counts as a condition; the setting name is passed through to
 * SettingReference.
 */
using Pelvazo.Primitives;

namespace Pelvazo.DataSource.Api.Metadata.DisabledOn;

public class BooleanSettingReference : SettingReference, IDisabledOnCondition, IDisabledOnExpression
{
    public BooleanSettingReference(string value) : base(value)
    {
    }
}
