using System;

namespace GarmeFen.Portal.Controllers;

/// <summary>
/// ApplyAssign (in no file; written from UserController's login view): runs an assignment against a value and hands
/// the same value on, so a view model can set the page's ViewBag entries inside the expression that returns it.
/// </summary>
internal static class ApplyAssignExtensions
{
    public static T ApplyAssign<T>(this T value, Action<T> assign)
    {
        assign(value);
        return value;
    }
}
