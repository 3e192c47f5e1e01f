namespace ObmeDor.Core.DomainModel
{
    /// <summary>
    /// Default names of the domain objects a new pipeline gets: its initial step (text class; reads the ResourceManager names ObmeDor.Core.DomainModel.DomainObjectNames, shipped as DomainObjectNames.resx).
    /// </summary>
    public class DomainObjectNames
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DomainObjectNames()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.DomainObjectNames", typeof(DomainObjectNames).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string InitialStep_Name => ResourceManager.GetString("InitialStep_Name", Culture);
    }
}
