namespace GarmeFen.Core.Resources.DataSources
{
    /// <summary>
    /// Names of the annotations the modeller writes on the cubes it publishes (multidimensional and tabular) and the
    /// portal reads back from them.
    /// </summary>
    public static class AnnotationNames
    {
        public const string PelvazoCreatedByModelAnnotation = "PelvazoCreatedByModel";
        public const string PublishedVersionAnnotationName = "Pelvazo.PublishedVersion";
        public const string LastProcessedAnnotationName = "Pelvazo.LastProcessed";
        public const string LinkAttributeAnnotationName = "Pelvazo.LinkAttributes";
        public const string DatabaseNameAnnotationName = "Pelvazo.DatabaseName";
        public const string WarehouseProcessedWithWarnings = "Pelvazo.WarehouseProcessedWithWarnings";
        public const string RolesAnnotationName = "Pelvazo.Roles";
        public const string ModulesAnnotationName = "Pelvazo.Modules";
        public const string TimeZoneAnnotationName = "Pelvazo.TimeZone";
    }
}
