/*
 * Exception type with no message or inner exception; only its type identifies the failure.
 */
using System;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets.PageBreakPreview
{
    public class FailedToCreateOffScreenBrowserException : Exception
    {
        public FailedToCreateOffScreenBrowserException()
        {
        }
    }
}
