/*
 * Expression naming a setting, with the name string held by the TypedString base.
 */
using Pelvazo.Primitives;

// ReSharper disable once CheckNamespace
namespace Pelvazo.DataSource.Api.Metadata.DisabledOn;



public class SettingReference : TypedString, IDisabledOnExpression
{
    public SettingReference(string value) : base(value)
    {
    }
}
