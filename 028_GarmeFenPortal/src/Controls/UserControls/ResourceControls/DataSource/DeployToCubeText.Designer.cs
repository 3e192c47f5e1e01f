namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource
{
    /// <summary>
    /// Texts of deploying calculations to the cube, read from the embedded DeployToCubeText resources (manifest name
    /// GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource.DeployToCubeText.resources).
    /// </summary>
    public class DeployToCubeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DeployToCubeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource.DeployToCubeText", typeof(DeployToCubeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_DefaultDeployAction => ResourceManager.GetString("Label_DefaultDeployAction", Culture);
        public static string Label_DeploySuccessful => ResourceManager.GetString("Label_DeploySuccessful", Culture);
        public static string Label_DeployVisible => ResourceManager.GetString("Label_DeployVisible", Culture);
        public static string Label_DoNotDeploy => ResourceManager.GetString("Label_DoNotDeploy", Culture);
        public static string Label_InError => ResourceManager.GetString("Label_InError", Culture);
        public static string Message_ScriptGenerationError => ResourceManager.GetString("Message_ScriptGenerationError", Culture);
        public static string Message_WriteScriptError => ResourceManager.GetString("Message_WriteScriptError", Culture);
    }
}
