/*
 * Extends the per-node status contract with subtree state reads and bulk clearing of the undefined
 * flag.
 */
using Solrovia.Core.Contracts.Status;
using System.Collections.Generic;

namespace Solrovia.Status.Interfaces
{
    public interface INodeTreeStatusStore : INodeStatusStore
    {
        ICollection<NodeState> GetTreeState(string address);

        void ClearUndefinedStates();
    }
}
