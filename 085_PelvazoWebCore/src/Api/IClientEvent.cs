namespace Pelvazo.Web.Core.Api
{
    /// <summary>
    /// An event object sent to the browser through <see cref="IClientMessageSender"/> (to a session,
    /// a page, a view state or every client); it is serialized as it stands.
    /// </summary>
    public interface IClientEvent
    {
    }
}
