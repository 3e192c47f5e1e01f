using System.Collections.Generic;

namespace Pelvazo.Collections.Trees
{
    /// <summary>Loops in a tree of <see cref="TreeNode{T}"/> whose children function may lead back to a value met before.</summary>
    public static class TreeNodeCircularReferences
    {
        /// <summary>
        /// Each link that closes a loop, as (node, child) where the child's value is already on the path from the start
        /// to the node (030's Dashboard removes the link from the key cell to the value cell). Depth-first from the left;
        /// values compare by their own equality.
        /// </summary>
        public static IEnumerable<KeyValuePair<TreeNode<T>, TreeNode<T>>> FindCircularReferences<T>(this TreeNode<T> node)
        {
            var found = new List<KeyValuePair<TreeNode<T>, TreeNode<T>>>();
            Walk(node, new List<T>(), found);
            return found;
        }

        private static void Walk<T>(TreeNode<T> node, List<T> path, List<KeyValuePair<TreeNode<T>, TreeNode<T>>> found)
        {
            path.Add(node.Value);
            foreach (var child in node.Children)
            {
                if (path.Contains(child.Value))
                    found.Add(new KeyValuePair<TreeNode<T>, TreeNode<T>>(node, child));
                else
                    Walk(child, path, found);
            }
            path.RemoveAt(path.Count - 1);
        }
    }
}
