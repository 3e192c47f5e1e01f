/*
 * In cloud deployments, answers with a NotFoundException any request whose path names a web
 * service marked as excluded in the cloud. The check is OwinPaths.ExcludedInCloud, which compares
 * each path segment with the excluded .asmx names. All other requests, and every request outside
 * the cloud, continue.
 */
using System;
using System.Threading.Tasks;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core;
using Microsoft.Owin;

namespace GarmeFen.Portal.Owin
{
    public class NonCloudRequestsRestrictionMiddleware : IPelvazoOwinMiddleware
    {
        private readonly IOwinPaths _owinPaths;
        private readonly IIsInCloudSetting _isInCloudSetting;

        public NonCloudRequestsRestrictionMiddleware(IOwinPaths owinPaths, IIsInCloudSetting isInCloudSetting)
        {
            _owinPaths = owinPaths;
            _isInCloudSetting = isInCloudSetting;
        }

        public async Task Invoke(IOwinContext context, Func<Task> next)
        {
            if (_isInCloudSetting.Value && _owinPaths.ExcludedInCloud(context))
            {
                throw new NotFoundException(null);
            }

            await next();
        }
    }
}
