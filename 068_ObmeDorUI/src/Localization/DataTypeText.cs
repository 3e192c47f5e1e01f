namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Captions of the UI data types (<see cref="ObmeDor.UI.Models.Shared.DataType"/>), read by enum member from the
    /// ResourceManager (manifest name ObmeDor.UI.Localization.DataTypeText.resources; none ships, so lookups return null).
    /// </summary>
    public class DataTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DataTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.DataTypeText", typeof(DataTypeText).Assembly);
    }
}
