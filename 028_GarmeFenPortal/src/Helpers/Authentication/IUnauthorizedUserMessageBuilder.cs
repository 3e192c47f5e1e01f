namespace GarmeFen.Portal.Helpers.Authentication
{
    /// <summary>
    /// The message shown to a signed-in user who may not use the portal (UnauthorizedUserMessageBuilder per user;
    /// NullUnauthorizedUserMessageBuilder, null, where there is none); read by TroubleshootViewModelBuilder.
    /// </summary>
    public interface IUnauthorizedUserMessageBuilder
    {
        string Build();
    }
}
