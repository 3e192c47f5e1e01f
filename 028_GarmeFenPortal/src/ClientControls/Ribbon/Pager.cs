/*
 * Ribbon pager item that holds a grid size and a current page. Update copies these from another
 * pager after the base item state has been copied.
 */
namespace GarmeFen.Portal.ClientControls.Ribbon
{
    using Pelvazo.Attributes;
    using Pelvazo.UI.OptionItems;

    [System.Serializable]
    public class Pager : GarmeFen.Portal.Controls.UserControls.RibbonItem
    {
        [ForXmlSerializationOnly]
        public Pager()
        {
        }

        public Pager(EventHandlerLocation handledOn)
            :
            base(handledOn)
        {
            // A pager built with a handler location starts as a single 1 by 1 cell on page 0,
            // while the parameterless constructor leaves all three values at 0.
            this.Rows = 1;
            this.Columns = 1;
            this.CurrentPage = 0;
        }

        public int Rows { get; set; }

        public int Columns { get; set; }

        public int CurrentPage { get; set; }

        public override void Update(PelvazoOptionItemBase item)
        {
            // The cast throws InvalidCastException if item is not a Pager.
            Pager pager = (Pager)item;

            base.Update(pager);

            this.Rows = pager.Rows;
            this.Columns = pager.Columns;
            this.CurrentPage = pager.CurrentPage;
        }
    }
}
