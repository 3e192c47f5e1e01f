using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Absolute paths (written from the callers): a resource's path is the names of its folders from the root down and
    /// its own name, escaped by the path encoder. A relative path goes from the folder of one resource to another, with
    /// ".." for each parent step (as <see cref="ResourceHelper.GetRelativePath(Resource, Resource)"/>), and resolves
    /// back against that folder.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourcePathFactory) })]
    public class ResourcePathFactory : IResourcePathFactory
    {
        private const string Parent = "..";
        private readonly IResourcePathEncoder _pathEncoder;
        private readonly IResourceProvider _resources;

        public ResourcePathFactory(IResourcePathEncoder pathEncoder, IResourceProvider resources)
        {
            _pathEncoder = pathEncoder;
            _resources = resources;
        }

        /// <summary>Null when no resource has the id.</summary>
        public IResourcePath Create(Guid resourceId)
        {
            var properties = _resources.GetResourceProperties(resourceId);
            return properties == null ? null : Create(properties);
        }

        public IResourcePath Create(ResourceProperties resourceProperties)
        {
            var names = new List<string>();
            for (var current = resourceProperties; current != null; current = current.IsRoot ? null : _resources.GetResourceProperties(current.Parent.Id))
            {
                names.Insert(0, current.Name.DefaultCultureValue);
            }
            return Create(names);
        }

        public IResourcePath Create(IEnumerable<string> path)
        {
            var names = path.ToList();
            return new AbsoluteResourcePath(names, _pathEncoder.EscapePath(names));
        }

        public IRelativeResourcePath CreateRelativePath(IResourcePath from, IResourcePath to)
        {
            var names = ResourceHelper.GetRelativePath(Folder(from), Folder(to), () => Parent).Concat(to.Path.Skip(to.Path.Count - 1)).ToList();
            return new RelativeResourcePath(names, _pathEncoder.EscapePath(names));
        }

        public IResourcePath ResolveRelativePath(IResourcePath from, IRelativeResourcePath to)
            => Create(ResourceHelper.ResolveRelativePath(Folder(from), to.Path, name => name == Parent));

        private static IEnumerable<string> Folder(IResourcePath path) => path.Path.Take(path.Path.Count - 1);
    }
}
