/*
 * Holds tree items in a flat lookup by address. SetTree adds or replaces each item, and GetTree
 * rebuilds a subtree by following Children and looking up each child again by its address.
 */
using System.Collections.Generic;

namespace Solrovia.Status
{
    public class NodeTreeStore : Interfaces.INodeTreeStore
    {
        private readonly Dictionary<string, NodeTreeItem> treeLookup = new Dictionary<string, NodeTreeItem>();

        public ICollection<NodeTreeItem> GetTree(string address)
        {
            var list = new List<NodeTreeItem>();
            NodeTreeItem node = null;

            lock(treeLookup)
            {
                treeLookup.TryGetValue(address, out node);
            }

            if (node != null)
            {
                list.Add(node);
                // A child appears in the result only if an item with its address was also passed
                // to SetTree. The order is depth-first with each parent before its descendants: A
                // over B and C, with B over D, gives A, B, D, C.
                foreach (var child in node.Children)
                {
                    list.AddRange(this.GetTree(child.Address));
                }
            }

            return list;
        }

        public void SetTree(ICollection<NodeTreeItem> tree)
        {
            foreach (var node in tree)
            {
                // A null Children list is replaced by an empty one so GetTree can loop over it
                // without a null check.
                if (node.Children == null)
                    node.Children = new List<NodeTreeItem>();
                lock (treeLookup)
                {
                    if (treeLookup.ContainsKey(node.Address))
                        treeLookup[node.Address] = node;
                    else
                        treeLookup.Add(node.Address, node);
                }
            }
        }

        public ICollection<NodeTreeItem> GetAll()
        {
            List<NodeTreeItem> nodes = null;

            lock (treeLookup)
            {
                // Copying the values under the lock gives callers a snapshot they can enumerate
                // while other threads keep writing.
                nodes = new List<NodeTreeItem>(treeLookup.Values);
            }

            return nodes;
        }
    }
}
