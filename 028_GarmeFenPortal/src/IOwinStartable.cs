namespace GarmeFen.Portal
{
    /// <summary>
    /// Started once the OWIN pipeline is configured (OwinStartup runs every registration's Start after
    /// the pipeline is built; one that throws is logged and the rest still start).
    /// </summary>
    public interface IOwinStartable
    {
        void Start();
    }
}
