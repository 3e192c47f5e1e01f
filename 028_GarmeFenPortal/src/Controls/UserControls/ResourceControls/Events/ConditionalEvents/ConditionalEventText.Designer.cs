namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ConditionalEvents
{
    /// <summary>
    /// Texts of the conditional event view, read from the embedded ConditionalEventText resources (manifest name
    /// GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ConditionalEvents.ConditionalEventText.resources).
    /// </summary>
    public class ConditionalEventText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ConditionalEventText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ConditionalEvents.ConditionalEventText", typeof(ConditionalEventText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_InvalidConfig => ResourceManager.GetString("Label_InvalidConfig", Culture);
        public static string Label_InvalidConfigMsg => ResourceManager.GetString("Label_InvalidConfigMsg", Culture);
        public static string Message_InvalidKpi => ResourceManager.GetString("Message_InvalidKpi", Culture);
    }
}
