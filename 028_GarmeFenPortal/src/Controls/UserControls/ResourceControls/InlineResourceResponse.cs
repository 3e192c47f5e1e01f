/*
 * Holds an inline resource result as HTML plus an error message; Error builds the failure case.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    using System;

    public class InlineResourceResponse
    {
        public string ResourceHtml { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Failure responses still carry displayable HTML, taken from ControlText.PivotTable_Error.
        /// </summary>
        public static InlineResourceResponse Error(String errorMessage)
        {
            return new InlineResourceResponse
            {
                ResourceHtml = ControlText.PivotTable_Error,
                ErrorMessage = errorMessage
            };
        }
    }
}
