/*
 * Sends every IWebsiteManager call through IRetryableOperationRunner.RunWithRetry before it
 * reaches the wrapped manager, so the retry policy lives entirely in the runner. Callers keep the
 * same interface. Each method only captures its arguments in a lambda, and the inner manager
 * decides what the operation does.
 */
using System.Collections.Generic;
using Pelvazo.IisManager.Models;
using Pelvazo.Utilities;

namespace Pelvazo.IisManager
{
    public class RetryingWebsiteManager : IWebsiteManager
    {
        /// <summary>
        /// Any IWebsiteManager can be wrapped, including another decorator.
        /// </summary>
        private readonly IWebsiteManager _inner;
        private readonly IRetryableOperationRunner _retryableOperationRunner;

        public RetryingWebsiteManager(IWebsiteManager inner, IRetryableOperationRunner retryableOperationRunner)
        {
            _inner = inner;
            _retryableOperationRunner = retryableOperationRunner;
        }

        public IEnumerable<SiteModel> GetWebsites()
        {
            // Only the call itself runs under the runner. If the inner manager returned a lazily
            // evaluated sequence, enumerating it later would happen outside the retry;
            // UncachedWebsiteManager already returns a list.
            return _retryableOperationRunner.RunWithRetry(_inner.GetWebsites);
        }

        public SiteModel GetWebsite(string websiteName)
        {
            return _retryableOperationRunner.RunWithRetry(() => _inner.GetWebsite(websiteName));
        }

        public void StopWebsite(string websiteName)
        {
            // Whatever the runner does after a failure, a repeated attempt reruns the whole inner
            // call, so inner operations need to tolerate being run more than once.
            _retryableOperationRunner.RunWithRetry(() => _inner.StopWebsite(websiteName));
        }

        public void StopApplicationPool(string applicationPoolName)
        {
            _retryableOperationRunner.RunWithRetry(() => _inner.StopApplicationPool(applicationPoolName));
        }

        public void StartWebsite(string websiteName)
        {
            _retryableOperationRunner.RunWithRetry(() => _inner.StartWebsite(websiteName));
        }

        public void StartApplication(ApplicationIdentifier applicationIdentifier)
        {
            _retryableOperationRunner.RunWithRetry(() => _inner.StartApplication(applicationIdentifier));
        }

        public void DeleteWebsite(string websiteName)
        {
            _retryableOperationRunner.RunWithRetry(() => _inner.DeleteWebsite(websiteName));
        }

        public void DeleteApplication(ApplicationIdentifier applicationIdentifier)
        {
            _retryableOperationRunner.RunWithRetry(() => _inner.DeleteApplication(applicationIdentifier));
        }

        public void CreateWebsite(WebsiteSettings websiteSettings)
        {
            _retryableOperationRunner.RunWithRetry(() => _inner.CreateWebsite(websiteSettings));
        }

        public void ModifyWebsite(string existingWebsiteName, int existingPortNumber, WebsiteSettings newSettings)
        {
            _retryableOperationRunner.RunWithRetry(() => _inner.ModifyWebsite(existingWebsiteName, existingPortNumber, newSettings));
        }
    }
}
