namespace Pelvazo.DataSource.MYOB.Api
{
    /// <summary>
    /// The MYOB OAuth app handed to the connector's process.
    /// </summary>
    public class MyobApp
    {
        public string Id { get; set; }
        public string Secret { get; set; }
    }
}
