namespace GalveDor.Core.Licensing.New
{
    /// <summary>
    /// Identifies the publisher that owns the licensed content.
    /// </summary>
    public class PublisherInfo
    {
        /// <summary>
        /// The publisher’s organization account on the Pelvazo site.
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// The publisher’s display name on the Pelvazo site.
        /// </summary>
        public string DisplayName { get; set; }
    }
}
