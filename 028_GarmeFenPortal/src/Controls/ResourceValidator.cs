/*
 * Checks that a resource can be opened, throwing on the first check that fails. Validate reads the
 * resource once into a field shared by the helpers and requires it to exist. Then, as the
 * configuration allows, it checks open permission and licensing and, for OLAP resources only, that
 * the cube connection is valid and can be queried.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Controls.UserControls;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls
{
    public class ResourceValidatorConfiguration
    {
        /// <summary>
        /// Licensing is checked together with permissions, so turning ValidatePermissions off skips
        /// both.
        /// </summary>
        public ResourceValidatorConfiguration(bool validateQuery, bool validatePermissions)
        {
            ValidatePermissions = validatePermissions;
            ValidateQuery = validateQuery;
        }

        public bool ValidatePermissions { get; }
        public bool ValidateQuery { get; }
    }

    public class ResourceValidator
    {
        readonly IResourceReference _resourceReference;
        readonly ResourceValidatorConfiguration _config;
        Resource _resource;

        public ResourceValidator(IResourceReference resourceRef, ResourceValidatorConfiguration resourceValidatorConfiguration)
        {
            _resourceReference = resourceRef;
            _config = resourceValidatorConfiguration;
        }

        public void Validate(ILicenseWrapper licenseWrapper)
        {
            _resource = _resourceReference.ResourceForRead;

            // Runs first because the later checks dereference the resource.
            EnsureResourceExists();

            if (_config.ValidatePermissions)
            {
                EnsureUserCanOpen(licenseWrapper);
            }

            if (_config.ValidateQuery)
            {
                ValidateQuery();
            }
        }

        void ValidateQuery()
        {
            if (_resource is OlapResource olap)
            {
                // Validity comes first because it rejects a null connection with a localized
                // message before the query check uses that connection.
                EnsureValidDataSource(olap);
                EnsureUserCanQueryDataSource(olap);
            }
        }

        static void EnsureUserCanQueryDataSource(OlapResource olap)
        {
            olap.Connection.EnsureCanQuery();
        }

        static void EnsureValidDataSource(OlapResource olap)
        {
            if (olap.Connection == null)
            {
                throw new LocalizedException("Cube connection not found", UserControlText.Message_InvalidDataSource);
            }
            olap.Connection.EnsureValid();
        }

        void EnsureUserCanOpen(ILicenseWrapper licenseWrapper)
        {
            // Resources opened through a Reference skip the open-permission check but still go
            // through the licensing check.
            if (_resourceReference.ReferenceType != ResourceReferenceType.Reference)
            {
                SecurityService.EnsureCanOpen(
                    _resource.Properties,
                    User.CurrentUser);
            }

            // Every unlicensed resource throws; only the detail text differs.
            if (!_resource.IsLicensedToView)
            {
                string detail = string.Empty;
                // No solution name gives the generic not-licensed text. A solution missing from
                // the permitted list, compared ignoring case with a null list treated as empty,
                // gets a message naming that solution. A permitted solution leaves no detail text.
                if (_resource.Properties.SolutionName.IsNullOrEmpty())
                {
                    detail = LicensingText.Failure_NotLicensedToView;
                }
                else if (!licenseWrapper.PermittedSolutions.EmptyIfNull().Contains(_resource.Properties.SolutionName, StringComparer.OrdinalIgnoreCase))
                {
                    detail = string.Format(LicensingText.Failure_SolutionRestriction, _resource.Properties.SolutionName);
                }

                throw new SecurityException(_resourceReference.ResourceProperties,
                "User is not licensed to view the resource",
                detail);
            }
        }

        void EnsureResourceExists()
        {
            if (_resource == null)
            {
                throw new ResourceDeletedException(_resourceReference.Name);
            }
        }
    }
}
