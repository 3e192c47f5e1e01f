/*
 * Generates a fresh SQL user password for a model role's warehouse options and returns it to the
 * caller. The generation runs inside the validation runner, and the result is carried out of that
 * callback through a captured local.
 */
using System;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Cryptography.Bouncy;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers {
    [Lock]
    [TypeScriptService]
    [ResourceController]
    public class ModelRoleWarehouseController : Controller {
        readonly IModelRoleResource _modelRoleResource;
        readonly IPasswordGenerator _passwordGenerator;
        readonly IValidationRunner _validationRunner;

        public ModelRoleWarehouseController(IModelRoleResource modelRoleResource,
            IPasswordGenerator passwordGenerator,
            IValidationRunner validationRunner) {
            _modelRoleResource = modelRoleResource;
            _passwordGenerator = passwordGenerator;
            _validationRunner = validationRunner;
        }

        [Lock(LockType.ReadWrite)]
        public JsonNetResult<string> GenerateNewSqlUserPassword() {
            return JsonNetResult.Create(RunAndValidate(() => GenerateAndSetPassword()));
        }

        string GenerateAndSetPassword() {
            // Passes 15 and null to the generator. The result replaces the previous password on
            // the role's SqlUser and is also the return value.
            string newPassword = _passwordGenerator.GeneratePassword(15, null);
            _modelRoleResource.Data.WarehouseOptions.SqlUser.Password = newPassword;
            return newPassword;
        }

        T RunAndValidate<T>(Func<T> action) {
            // Holds the callback's result. If the runner never invokes the callback, the default
            // value of T is what gets returned.
            T modelReportingCalculationEditData = default!;
            _validationRunner.RunAndValidate(() => modelReportingCalculationEditData = action());
            return modelReportingCalculationEditData;
        }
    }
}
