using System;
using System.Web.Mvc;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Filters
{
    /// <summary>
    /// Registered in each view scope (ViewStateModule): an action marked [Lock] (on the action or its
    /// controller) runs under the view state's lock from <see cref="IViewStateLockProvider"/>, keyed by the view
    /// state's key: Read takes the read lock, Write the write lock, None none. The lock is released when the
    /// action has run.
    /// </summary>
    public class ViewStateLockFilter : IControllerFilter
    {
        private readonly IViewState _viewState;
        private readonly IViewStateLockProvider _lockProvider;
        private readonly object _heldKey = new object();

        public ViewStateLockFilter(IViewState viewState, IViewStateLockProvider lockProvider)
        {
            _viewState = viewState;
            _lockProvider = lockProvider;
        }

        public void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var lockInfo = ControllerFilterAttributes.Find<LockAttribute>(filterContext.ActionDescriptor);
            if (lockInfo == null || lockInfo.Type == LockType.None)
                return;
            var key = _viewState.ViewStateKey.ToString();
            filterContext.HttpContext.Items[_heldKey] = lockInfo.Type == LockType.Write
                ? _lockProvider.GetWriteLock(key)
                : _lockProvider.GetReadLock(key);
        }

        public void OnActionExecuted(ActionExecutedContext filterContext)
        {
            if (filterContext.HttpContext.Items[_heldKey] is IDisposable held)
            {
                filterContext.HttpContext.Items.Remove(_heldKey);
                held.Dispose();
            }
        }
    }
}
