/*
 * Thrown by the tooltip generator when a required localized string is missing.
 */
using System;

namespace Pelvazo.Web.Core.Tooltips
{
    public class TooltipException : Exception
    {
        public TooltipException(string message) : base(message)
        {
        }
    }
}
