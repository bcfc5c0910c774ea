/*
 * Joins the inherited per-address status lookup with a tree store passed to the constructor, and
 * passes the tree store's own methods straight through to it. Tree-wide operations take the node
 * list from the tree store and fetch each state through GetState, so nodes with no reported state
 * gain an undefined entry as a side effect.
 */
using Solrovia.Core.Contracts.Status;
using Solrovia.Status.Interfaces;
using System.Collections.Generic;

namespace Solrovia.Status
{
    public class NodeTreeStatusStore : NodeStatusStore, INodeTreeStatusStore, INodeTreeStore
    {
        private readonly INodeTreeStore nodeTreeStore;

        public NodeTreeStatusStore(INodeTreeStore nodeTreeStore)
        {
            this.nodeTreeStore = nodeTreeStore;
        }

        public ICollection<NodeState> GetTreeState(string address)
        {
            var states = new List<NodeState>();

            // Get all nodes in the tree
            var tree = nodeTreeStore.GetTree(address);

            // Get the state for each node
            foreach (var node in tree)
            {
                // States are collected in the same order GetTree returns the nodes, root first.
                var state = this.GetState(node.Address);
                if (state != null)
                    states.Add(state);
            }

            return states;
            
        }

        public void ClearUndefinedStates()
        {
            var nodes = nodeTreeStore.GetAll();
            foreach (var node in nodes)
            {
                var state = GetState(node.Address);
                // The flag is removed with AND-NOT, which leaves any other bits of State as they
                // were.
                if ((state.State & NodeStateEnum.NodeStateUndefinedValue) != 0)
                {
                    // Remove the undefined flag
                    state.State &= ~NodeStateEnum.NodeStateUndefinedValue;
                }
            }
        }

        public ICollection<NodeTreeItem> GetTree(string address)
        {
            return nodeTreeStore.GetTree(address);
        }

        public ICollection<NodeTreeItem> GetAll()
        {
            return nodeTreeStore.GetAll();
        }

        public void SetTree(ICollection<NodeTreeItem> tree)
        {
            nodeTreeStore.SetTree(tree);
        }
    }
}
