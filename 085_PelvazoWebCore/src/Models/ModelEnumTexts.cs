// The display texts of the model enums (LocalizableEnum), read from their .resx files beside this one.
using System.Globalization;
using System.Resources;

namespace Pelvazo.Web.Core.Models
{
    /// <summary>
    /// Text class for the ConnectAsAccount enum, read from the
    /// "Pelvazo.Web.Core.Models.ConnectAsAccountText" resources in this assembly.
    /// </summary>
    public class ConnectAsAccountText
    {
        /// <summary>
        /// Empty until the first read of ResourceManager, which creates and stores it.
        /// </summary>
        private static ResourceManager resourceMan;

        internal ConnectAsAccountText() { }

        /// <summary>
        /// The first read builds the manager and stores it; later reads return the stored one.
        /// </summary>
        public static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager("Pelvazo.Web.Core.Models.ConnectAsAccountText", typeof(ConnectAsAccountText).Assembly);

        /// <summary>
        /// When null, ResourceManager uses the current UI culture of the thread.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// GetString returns null when the key is missing in every culture the manager can find.
        /// </summary>
        public static string AppPoolServiceAccount => ResourceManager.GetString("AppPoolServiceAccount", Culture);
        public static string AlternateAccount => ResourceManager.GetString("AlternateAccount", Culture);
        public static string SqlUser => ResourceManager.GetString("SqlUser", Culture);
        public static string AzureUserPassword => ResourceManager.GetString("AzureUserPassword", Culture);
        public static string AzureUserInteractive => ResourceManager.GetString("AzureUserInteractive", Culture);
    }

    /// <summary>
    /// Text class for the CubeServerType enum; it uses the same lazy manager and Culture lookup as
    /// ConnectAsAccountText.
    /// </summary>
    public class CubeServerTypeText
    {
        private static ResourceManager resourceMan;

        internal CubeServerTypeText() { }

        public static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager("Pelvazo.Web.Core.Models.CubeServerTypeText", typeof(CubeServerTypeText).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string None => ResourceManager.GetString("None", Culture);
        public static string AnalysisServices => ResourceManager.GetString("AnalysisServices", Culture);
        public static string ProvisionedAnalysisServices => ResourceManager.GetString("ProvisionedAnalysisServices", Culture);
        public static string AzureAnalysisServices => ResourceManager.GetString("AzureAnalysisServices", Culture);
    }

    /// <summary>
    /// Text class for the WarehouseServerType enum, built the same way, with one text property for
    /// each key in its resource file.
    /// </summary>
    public class WarehouseServerTypeText
    {
        private static ResourceManager resourceMan;

        internal WarehouseServerTypeText() { }

        public static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager("Pelvazo.Web.Core.Models.WarehouseServerTypeText", typeof(WarehouseServerTypeText).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string MsSql => ResourceManager.GetString("MsSql", Culture);
        public static string ByoAzureSql => ResourceManager.GetString("ByoAzureSql", Culture);
        public static string ProvisionedAzureSql => ResourceManager.GetString("ProvisionedAzureSql", Culture);
        public static string ProvisionedMsSql => ResourceManager.GetString("ProvisionedMsSql", Culture);
    }

    /// <summary>
    /// Texts for the reasons an on-demand refresh is skipped; each property reads the key of the
    /// same name.
    /// </summary>
    public class SkipOnDemandRefreshViewModelReasonText
    {
        private static ResourceManager resourceMan;

        internal SkipOnDemandRefreshViewModelReasonText() { }

        public static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager("Pelvazo.Web.Core.Models.SkipOnDemandRefreshViewModelReasonText", typeof(SkipOnDemandRefreshViewModelReasonText).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string DateTimePipeline => ResourceManager.GetString("DateTimePipeline", Culture);
        public static string DisabledDataSource => ResourceManager.GetString("DisabledDataSource", Culture);
    }

    /// <summary>
    /// Texts for the reasons an on-demand refresh is unsupported; each property name is also its
    /// resource key, so renaming one property means renaming its key in the resx too.
    /// </summary>
    public class UnsupportedOnDemandRefreshViewModelReasonText
    {
        private static ResourceManager resourceMan;

        internal UnsupportedOnDemandRefreshViewModelReasonText() { }

        public static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager("Pelvazo.Web.Core.Models.UnsupportedOnDemandRefreshViewModelReasonText", typeof(UnsupportedOnDemandRefreshViewModelReasonText).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string NonIncrementalSourceLoad => ResourceManager.GetString("NonIncrementalSourceLoad", Culture);
        public static string DataEntryMissingKey => ResourceManager.GetString("DataEntryMissingKey", Culture);
        public static string NonIncrementalWarehouseLoad => ResourceManager.GetString("NonIncrementalWarehouseLoad", Culture);
        public static string NonAddOnlyQuickIncrementalType => ResourceManager.GetString("NonAddOnlyQuickIncrementalType", Culture);
        public static string WarehouseQueryPipeline => ResourceManager.GetString("WarehouseQueryPipeline", Culture);
        public static string ContainsSqlStep => ResourceManager.GetString("ContainsSqlStep", Culture);
        public static string ContainsAggregateStep => ResourceManager.GetString("ContainsAggregateStep", Culture);
        public static string CalculationExpensiveExpression => ResourceManager.GetString("CalculationExpensiveExpression", Culture);
        public static string UnsupportedModel => ResourceManager.GetString("UnsupportedModel", Culture);
    }

}
