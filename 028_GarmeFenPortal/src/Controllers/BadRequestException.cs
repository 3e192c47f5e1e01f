/*
 * Exception carrying HTTP status 400, with a shared default message when none is given.
 */
using System.Web;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controllers
{
    public class BadRequestException : HttpException
    {
        public BadRequestException(string? message = null) : base(400, message ?? WebCoreText.Message_NotFound)
        {
        }
    }
}
