namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards
{
    /// <summary>
    /// The scorecard's row colour images (the resource names ScorecardViewOptionProvider passes to
    /// the image generator), read by the pivot table's primary and alternating row colour buttons.
    /// </summary>
    public static class Scorecard
    {
        public const string PrimaryRowColorImagePath = "GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards.Images.PrimaryRowColor.xaml";
        public const string AlternatingColorImagePath = "GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards.Images.AlternatingRowColor.xaml";
    }
}
