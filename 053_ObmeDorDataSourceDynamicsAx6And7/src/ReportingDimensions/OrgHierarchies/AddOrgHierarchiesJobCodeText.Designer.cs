namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    /// <summary>
    /// Display texts of <see cref="AddOrgHierarchiesJobCode"/>, one per member (text class; reads the ResourceManager names ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies.AddOrgHierarchiesJobCodeText).
    /// </summary>
    public class AddOrgHierarchiesJobCodeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal AddOrgHierarchiesJobCodeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies.AddOrgHierarchiesJobCodeText", typeof(AddOrgHierarchiesJobCodeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string CreateOrgHierarchiesPipelines => ResourceManager.GetString("CreateOrgHierarchiesPipelines", resourceCulture);
    }
}
