/*
 * Gives typed access to the financial dimensions UI texts through a ResourceManager that is built
 * on first read and then cached. The single property looks its key up in Culture, or in the
 * current UI culture while Culture is null.
 */
namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// Texts of the financial dimensions screens, read from the embedded FinancialDimensionsUIText resources
    /// (manifest name ObmeDor.FinancialDimensionsUI.FinancialDimensionsUIText.resources).
    /// </summary>
    public class FinancialDimensionsUIText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal FinancialDimensionsUIText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.FinancialDimensionsUI.FinancialDimensionsUIText", typeof(FinancialDimensionsUIText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Null when no resource set holds the key.
        /// </summary>
        public static string UpdatePipelines_Failed_CyclicDependency => ResourceManager.GetString("UpdatePipelines_Failed_CyclicDependency", Culture);
    }
}
