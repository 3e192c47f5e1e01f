/*
 * Builds a SiteModel snapshot from an IIS Site, with its id, name, state, HTTP bindings and
 * virtual applications. SiteModelFactory first finds the site's root application and that
 * application's pool, and it returns null if either is missing. Any exception thrown while the
 * model is built is wrapped in SiteModelCreationFailedException together with the site name.
 */
using Microsoft.Web.Administration;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace Pelvazo.IisManager.Models
{
    public class SiteModel
    {
        public long Id;
        public string Name;
        public ObjectState State;

        /// <summary>
        /// A site counts as running only if both the site and the given pool are running.
        /// </summary>
        public bool IsRunning(ApplicationPoolModel applicationPool) => State.IsRunning() && applicationPool.State.IsRunning();
        /// <summary>
        /// Unlike IsRunning, this needs only one of the two to be stopped; for example, a running
        /// site with a stopped pool counts as stopped.
        /// </summary>
        public bool IsStopped(ApplicationPoolModel applicationPool) => State.IsStopped() || applicationPool.State.IsStopped();
        /// <summary>
        /// Duplicate ports collapse, so bindings on 80, 80 and 443 yield 80 and 443.
        /// </summary>
        public IEnumerable<int> Ports => Bindings.Select(b => b.Port).Distinct();

        public IReadOnlyList<BindingModel> Bindings { get; set; }
        public IReadOnlyList<VirtualApplicationModel> Applications { get; set; }

        public VirtualApplicationModel ApplicationWithPath(string applicationPath)
        {
            // Returns null when no application matches, and throws if more than one has the same
            // path.
            return Applications.SingleOrDefault(a => (string)a.Path == applicationPath);
        }
    }

    public class SiteModelFactory
    {
        private readonly VirtualApplicationModelFactory _virtualApplicationModelFactory;

        public SiteModelFactory(VirtualApplicationModelFactory virtualApplicationModelFactory)
        {
            _virtualApplicationModelFactory = virtualApplicationModelFactory;
        }

        public SiteModel Create(Site site, ServerManager serverManager)
        {
            try
            {
                // If the root application is missing, no model is built and the caller gets null
                // instead of an exception.
                var rootApplication = site.Application(IisSchema.RootApplicationPath);

                if (rootApplication == null)
                {
                    return null;
                }

                // The pool is looked up by the root application's pool name, and a name with no
                // matching pool also gives null.
                var rootAppPool = serverManager.ApplicationPool(rootApplication.ApplicationPoolName);

                if (rootAppPool == null)
                {
                    return null;
                }

                // Keeps protocols that begin with "http", such as http and https, and drops
                // bindings with no EndPoint so that the BindingModel constructor can read
                // EndPoint.Port.
                var filteredBindings = site.Bindings.Where(b => b.Protocol.StartsWith("http") && b.EndPoint != null);

                return new SiteModel()
                {
                    Id = site.Id,
                    Name = site.Name,
                    State = site.GetStateSafe(),
                    Bindings = filteredBindings.Select(b => new BindingModel(b)).ToList(),
                    Applications = site.Applications
                                       .Select(a => _virtualApplicationModelFactory.Create(a, serverManager, site.Name))
                                       .NotDefaultOrEmpty()
                                       .ToList(),
                };
            }
            catch (Exception ex)
            {
                throw new SiteModelCreationFailedException(site.Name, ex);
            }
        }
    }
}
