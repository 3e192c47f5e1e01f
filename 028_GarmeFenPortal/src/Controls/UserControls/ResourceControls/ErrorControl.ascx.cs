/*
 * Shows an error message and image in a table, falling back to a default message and
 * troubleshooting image when ErrorText or ErrorImageUrl is null or empty, and marks the table with
 * the ErrorIndicator class.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls {
  public class ErrorControl : UserControl {
    protected HtmlTable ErrorTable;
    protected HtmlImage ErrorImage;
    protected Label ErrorMessage;

    /// <summary>
    /// The table's class attribute is set to this value, which marks the rendered markup as
    /// containing an error.
    /// </summary>
    public static readonly string ErrorIndicator = "IndicatesAnExceptionOccurredWhilePrinting";

    public string ErrorText { get; set; }
    public string ErrorImageUrl { get; set; }

    protected void Page_Load(object sender, EventArgs e) {
      ErrorMessage.Text = ErrorText.IsNotEmpty() ? ErrorText : ResourceControlText.Message_ErrorLoadingResource;
      ErrorImage.Src = ErrorImageUrl.IsNotEmpty() ? ErrorImageUrl : ContentUrlResolver.Instance.Create(PortalContent.Pages_Diagnostics_TroubleshootError_svg);
      ErrorTable.Attributes["class"] = ErrorIndicator;
    }
  }
}
