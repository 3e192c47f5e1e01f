using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    /// <summary>
    /// What a modal popup is shown with: its title (and title image); subclasses add what their
    /// popup's Prepare reads.
    /// </summary>
    [Serializable]
    public class ModalPopupDisplayArgs
    {
        public string Title { get; set; }

        public ContentPath TitleImagePath { get; set; }
    }
}
