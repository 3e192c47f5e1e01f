namespace Pelvazo.AdminTool.Models
{
    /// <summary>
    /// The deployment state of the portal website as the admin tool shows it.
    /// </summary>
    public enum WebsiteState
    {
        NotDeployed,

        Running,

        Stopped
    }
}
