using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    /// <summary>
    /// A data source setting's value as the client is shown it (primitive, captioned or a captioned list).
    /// </summary>
    [UsedInTypeScript]
    public interface IDataSourceSettingViewModel
    {
    }
}
