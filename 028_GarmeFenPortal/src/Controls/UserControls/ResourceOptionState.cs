using System;

namespace GarmeFen.Portal.Controls.UserControls
{
    /// <summary>
    /// What the shown resource control allows, as InteractiveResourceControlContainer stores it in its state pocket
    /// for the resource ribbon (ResourceOptionProvider) to read (written from those two).
    /// </summary>
    [Serializable]
    public class ResourceOptionState
    {
        public bool CanBeSetAsHomepage { get; set; }
        public bool CanBeSetAsFavorite { get; set; }
        public bool CanViewReportingOptions { get; set; }
        public bool IsCurrentRefreshable { get; set; }
        public bool CanTogglePlaceholders { get; set; }
        public bool CanSetColorPalette { get; set; }
        public bool DesignPlaceholdersVisible { get; set; }
    }
}
