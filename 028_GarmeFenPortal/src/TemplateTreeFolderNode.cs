/*
 * Models one folder in a template tree, holding its child folders sorted by name and its templates
 * keyed by Guid. Merge folds another node into this one recursively. Templates from both nodes are
 * combined, child folders with the same name are merged in turn, and child folders found only in
 * the other node are attached as they stand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace GarmeFen.Portal
{
	public class TemplateTreeFolderNode
	{
		private SortedDictionary<string, TemplateTreeFolderNode> _childrenFolders;
		private Dictionary<Guid, Resource> _childrenTemplates;

		public TemplateTreeFolderNode(ResourceProperties resourceProperties)
		{
			_childrenFolders = new SortedDictionary<string, TemplateTreeFolderNode>();
			_childrenTemplates = new Dictionary<Guid, Resource>();
			ResourceProperties = resourceProperties;
		}

		public Guid Id => ResourceProperties.Id;

		public LocalizableString Name => ResourceProperties.Name;

		public SortedDictionary<string, TemplateTreeFolderNode> ChildrenFolders => _childrenFolders;

		public Dictionary<Guid, Resource> ChildrenTemplates => _childrenTemplates;

		public ResourceProperties ResourceProperties { get; }

		public void Merge(TemplateTreeFolderNode mergeInFolderNode)
		{
			// ToDictionary throws ArgumentException if both nodes hold a template with the same
			// Guid.
			_childrenTemplates = _childrenTemplates.Concat(mergeInFolderNode.ChildrenTemplates).ToDictionary(kv => kv.Key, kv => kv.Value);

			// Shallow copy so that if mergeInFolderNode is also in the loop below,
			// it does not modify _childFolders dictionary.
			foreach (KeyValuePair<string, TemplateTreeFolderNode> pair in ChildrenFolders.ShallowCopy())
			{
				string folderName = pair.Key;
				TemplateTreeFolderNode childFolder = pair.Value;
				if (mergeInFolderNode.ChildrenFolders.ContainsKey(folderName))
				{
					childFolder.Merge(mergeInFolderNode.ChildrenFolders[folderName]);
				}
			}

			// Child folders present only in the merged node are added by reference, so both trees
			// then share that subtree object.
			mergeInFolderNode.ChildrenFolders.Where(mergeInFolderSubFolder => !ChildrenFolders.Any(childFolder => childFolder.Key == mergeInFolderSubFolder.Key)).ForEach(mergeInFolderSubFolder =>
				{
					ChildrenFolders.Add(mergeInFolderSubFolder.Key, mergeInFolderSubFolder.Value);
				});
		}
	}
}
