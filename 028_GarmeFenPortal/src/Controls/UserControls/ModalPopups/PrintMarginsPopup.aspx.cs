/*
 * Shows the current print margins in four text boxes next to a picture that matches the page
 * orientation, and on OK turns the boxes back into a PrintMargins value returned through the
 * closed event. Cancel closes without margins.
 */
using System;
using System.Globalization;
using GarmeFen.Core.Cultures;
using GarmeFen.Resources.Printing;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    public partial class PrintMarginsPopup : ModalPopupBase
    {
        #region Overriders

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        /// <summary>
        /// The cast throws for other argument types. Only Landscape selects the landscape picture;
        /// every other orientation uses the default one.
        /// </summary>
        public override void Prepare(ModalPopupDisplayArgs displayArgs)
        {
            var args = (MarginDisplayArgs)displayArgs;

            if (args.Orientation == PrintPageOrientation.Landscape)
            {
                Margins.ImageUrl = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ModalPopups_MarginsLandscape_png);
            }
            else
            {
                Margins.ImageUrl = ContentUrlResolver.Instance.Create(PortalContent.Controls_UserControls_ModalPopups_Margins_png);
            }

            Top.Text = args.Margins.Top.ToString(CurrentCultures.Formatting);
            Bottom.Text = args.Margins.Bottom.ToString(CurrentCultures.Formatting);
            Left.Text = args.Margins.Left.ToString(CurrentCultures.Formatting);
            Right.Text = args.Margins.Right.ToString(CurrentCultures.Formatting);
        }

        #endregion

        #region Event handling

        protected void CustomCancel_Click(object sender, EventArgs e)
        {
            InvokeClosed(new MarginsClosedEventArgs
            {
                Action = ModalPopupClosedEventArgs.CommonActions.Cancel
            });
        }

        protected void CustomOk_Click(object sender, EventArgs e)
        {
            // When the validators fail the popup stays open, so int.Parse only sees text that
            // passed validation.
            if (!Page.IsValid) return;
            // Each box is parsed with the invariant culture, and the values are passed in the
            // order Top, Right, Bottom, Left.
            var margins = new PrintMargins(int.Parse(Top.Text, CultureInfo.InvariantCulture), int.Parse(Right.Text, CultureInfo.InvariantCulture), int.Parse(Bottom.Text, CultureInfo.InvariantCulture), int.Parse(Left.Text, CultureInfo.InvariantCulture));

            InvokeClosed(new MarginsClosedEventArgs
            {
                Action = MarginsClosedEventArgs.MarginsSelectedAction,
                Margins = margins
            });
        }

        #endregion
    }

    [Serializable]
    public class MarginsClosedEventArgs : ModalPopupClosedEventArgs
    {
        /// <summary>
        /// Action value that means Margins holds the chosen values.
        /// </summary>
        public const string MarginsSelectedAction = "MarginsSelected";
        public PrintMargins Margins { get; set; }
    }

    [Serializable]
    public class MarginDisplayArgs : ModalPopupDisplayArgs
    {
        public PrintPageOrientation Orientation { get; set; }

        public PrintMargins Margins { get; set; }
    }
}
