/*
 * Lists the role-member suppliers known to the injected provider. Each is wrapped in a
 * ModelSecuritySupplierViewModel, and the list is ordered by that view model's Name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ObmeDor.UI.ModelSecurity.RoleMember;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType = LockType.ResourceSecurity)]
    [ResourceController]
    public class ModelRoleSecurityProvidersController : Controller
    {
        private readonly IRoleMemberSupplierProvider _virtualSecurityProviders;

        public ModelRoleSecurityProvidersController(IRoleMemberSupplierProvider virtualSecurityProviders)
        {
            _virtualSecurityProviders = virtualSecurityProviders;
        }

        public JsonNetResult<IEnumerable<ModelSecuritySupplierViewModel>> Load()
        {
            // The explicit generic type on the constructor exposes the IOrderedEnumerable from
            // OrderBy as a plain IEnumerable. The sort key is the view model's Name, not a
            // property of the supplier.
            return new JsonNetResult<IEnumerable<ModelSecuritySupplierViewModel>>(
                _virtualSecurityProviders.Suppliers().Select(CreateViewModel)
                    .OrderBy(p => p.Name));
        }

        private static ModelSecuritySupplierViewModel CreateViewModel(IRoleMemberSupplier provider)
        {
            return new ModelSecuritySupplierViewModel(provider);
        }
    }
}
