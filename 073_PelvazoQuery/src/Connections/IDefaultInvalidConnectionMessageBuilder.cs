namespace Pelvazo.Query.Connections
{
    /// <summary>
    /// The builder used for connection types that have no builder of their own (028's
    /// AutofacInvalidConnectionMessageBuilderFactory falls back to it).
    /// </summary>
    public interface IDefaultInvalidConnectionMessageBuilder : IInvalidConnectionMessageBuilder
    {
    }
}
