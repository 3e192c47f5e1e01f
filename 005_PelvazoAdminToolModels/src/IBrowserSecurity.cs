namespace Pelvazo.AdminTool.Models
{
    /// <summary>
    /// Lets the local browsers open the deployed portal without security prompts; the admin tool
    /// program hands it in.
    /// </summary>
    public interface IBrowserSecurity
    {
        void AddInternetExplorerAndEdgeSecurityExemptions();
    }
}
