namespace ObmeDor.ModelUpdating
{
    /// <summary>
    /// https://docs.microsoft.com/en-us/dotnet/api/system.componentmodel.categoryattribute
    /// </summary>
    /// <param name="Category">
    /// Can be well known categories https://docs.microsoft.com/en-us/dotnet/api/system.componentmodel.categoryattribute#remarks
    /// or a custom category
    /// </param>
    public record SettingCategory(string Category, string Caption = null);
}
