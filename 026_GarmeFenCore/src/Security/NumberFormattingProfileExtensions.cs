namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Which number-formatting controls the ribbon offers: section-based (custom format string)
    /// formatting and the red-negatives toggle. Each follows its feature switch; the profile holds no
    /// option of its own for them (unlike IsUsingNewUI's opt-out).
    /// </summary>
    public static class NumberFormattingProfileExtensions
    {
        public static bool IsUsingSectionsForNumberFormatting(this IProfileOptions profileOptions)
            => CoreSwitch.SectionsForNumberFormatting.Enabled;

        public static bool IsUsingRedNegativeNumberFormatting(this IProfileOptions profileOptions)
            => CoreSwitch.RedNegativeNumberFormatting.Enabled;
    }
}
