#nullable enable

using System.Threading;
using System.Web.Mvc;
using Pelvazo.Web.Core.Controllers;

namespace Pelvazo.Web.Core;

/// <summary>
/// The lock an action runs under, written from its uses on the controllers ([Lock],
/// [Lock(LockType.Read)], [Lock(LockType = ...)]). Actions of the same controller on the same
/// resource or view state (the "resourcePath", "viewStateKey" or "id" route value) share one lock:
/// Read actions run side by side, a Write action runs alone; None takes no lock. Without a type the
/// action writes. The lock is taken before the action runs and released when it has run (also when it
/// fails).
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
public class LockAttribute : FilterAttribute, IActionFilter, ILockInfo
{
    private static readonly Dictionary<string, ReaderWriterGate> Gates = new();
    private readonly object _heldKey = new();

    public LockAttribute() : this(LockType.Write) { }

    public LockAttribute(LockType lockType)
    {
        LockType = lockType;
    }

    public LockType LockType { get; set; }

    public LockType Type => LockType;

    public void OnActionExecuting(ActionExecutingContext filterContext)
    {
        if (LockType == LockType.None)
            return;
        var gate = GateFor(filterContext);
        gate.Enter(LockType == LockType.Write);
        filterContext.HttpContext.Items[_heldKey] = gate;
    }

    public void OnActionExecuted(ActionExecutedContext filterContext)
    {
        if (filterContext.HttpContext.Items[_heldKey] is ReaderWriterGate gate)
        {
            filterContext.HttpContext.Items.Remove(_heldKey);
            gate.Exit(LockType == LockType.Write);
        }
    }

    private static ReaderWriterGate GateFor(ControllerContext context)
    {
        var values = context.RouteData.Values;
        var target = values["resourcePath"] ?? values["viewStateKey"] ?? values["id"];
        var key = context.Controller.GetType().FullName + "|" + target;
        lock (Gates)
        {
            if (!Gates.TryGetValue(key, out var gate))
                Gates[key] = gate = new ReaderWriterGate();
            return gate;
        }
    }
}
