/*
 * Turns an exception into an MVC ActionResult for the response.
 */
using System;
using System.Web.Mvc;

namespace GarmeFen.Portal.Controllers
{
	public interface IErrorController
	{
		ActionResult Error(Exception exception);
	}
}
