/*
 * Serves localized message strings for updater and preview errors from one embedded resource set,
 * one static property per resource name. Each property is looked up afresh on every read, using
 * Culture.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    /// <summary>
    /// Messages of the expression/SQL updaters and the preview error provider (text class; reads the ResourceManager names ObmeDor.Core.DomainModel.Pipelines.Updaters.UpdaterExceptionText, shipped as UpdaterExceptionText.resx).
    /// </summary>
    public class UpdaterExceptionText
    {
        /// <summary>
        /// Created on the first read of ResourceManager and cached for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal UpdaterExceptionText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.Core.DomainModel.Pipelines.Updaters.UpdaterExceptionText", typeof(UpdaterExceptionText).Assembly);

        /// <summary>
        /// Null by default, which makes GetString use the current UI culture. Because it is static,
        /// setting it changes the language of every property below for all callers.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// GetString returns null when no resource of this name is found.
        /// </summary>
        public static string ApplyExpression_InvalidExpression => ResourceManager.GetString("ApplyExpression_InvalidExpression", Culture);
        public static string ApplyExpression_ValidationException => ResourceManager.GetString("ApplyExpression_ValidationException", Culture);
        public static string ApplySqlStepExpression_SqlException => ResourceManager.GetString("ApplySqlStepExpression_SqlException", Culture);
        public static string DataSourcePreviewException => ResourceManager.GetString("DataSourcePreviewException", Culture);
        public static string PreviewException => ResourceManager.GetString("PreviewException", Culture);
        public static string WarehousePreviewException => ResourceManager.GetString("WarehousePreviewException", Culture);
        public static string WarehousePreviewException_Bootstrap => ResourceManager.GetString("WarehousePreviewException_Bootstrap", Culture);
        public static string WarehousePreviewException_Loader => ResourceManager.GetString("WarehousePreviewException_Loader", Culture);
        public static string WarehousePreviewException_Script => ResourceManager.GetString("WarehousePreviewException_Script", Culture);
        public static string WarehousePreviewException_Step => ResourceManager.GetString("WarehousePreviewException_Step", Culture);
    }
}
