namespace Pelvazo.DataSource.Api.Common.Dto
{
    /// <summary>
    /// A company of the source system: Value identifies it, Caption is its display name.
    /// </summary>
    public class Company
    {
        public string Caption { get; set; }

        public string Value { get; set; }
    }
}
