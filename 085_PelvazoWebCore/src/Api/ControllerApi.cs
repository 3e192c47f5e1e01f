namespace Pelvazo.Web.Core.Api
{
    /// <summary>
    /// One controller's entry in the <see cref="ApiModel"/>. No file held it and no caller reads a member of it
    /// (ApiModel only lists them), so it has none yet.
    /// </summary>
    public class ControllerApi
    {
    }
}
