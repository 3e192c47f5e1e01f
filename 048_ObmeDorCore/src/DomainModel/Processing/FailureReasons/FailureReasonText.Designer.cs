namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    /// <summary>
    /// Message templates of the modeller's task failure reasons (text class; reads the ResourceManager
    /// names ObmeDor.Core.DomainModel.Processing.FailureReasons.FailureReasonText).
    /// </summary>
    public class FailureReasonText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal FailureReasonText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Processing.FailureReasons.FailureReasonText", typeof(FailureReasonText).Assembly);

        public static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        public static string ClrAssemblyDeploy_Message => ResourceManager.GetString("ClrAssemblyDeploy_Message", resourceCulture);

        public static string ClrAssemblyLoadPermission_Message => ResourceManager.GetString("ClrAssemblyLoadPermission_Message", resourceCulture);

        public static string DataValidation_Message => ResourceManager.GetString("DataValidation_Message", resourceCulture);

        public static string DuplicateSourceKeys_DoesNotHaveDuplicateValue_Message => ResourceManager.GetString("DuplicateSourceKeys_DoesNotHaveDuplicateValue_Message", resourceCulture);

        public static string DuplicateSourceKeys_HasDuplicateValue_Message => ResourceManager.GetString("DuplicateSourceKeys_HasDuplicateValue_Message", resourceCulture);

        public static string NullValueInNonNullColumn_Message => ResourceManager.GetString("NullValueInNonNullColumn_Message", resourceCulture);

        public static string WarehouseDataInsertNull_Message => ResourceManager.GetString("WarehouseDataInsertNull_Message", resourceCulture);
    }
}
