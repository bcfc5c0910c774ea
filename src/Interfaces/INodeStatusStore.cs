/*
 * Contract for reading and writing one node's state by its address.
 */
using Solrovia.Core.Contracts.Status;

namespace Solrovia.Status.Interfaces
{
    public interface INodeStatusStore
    {
        NodeState GetState(string address);
        void SetState(NodeState state);
    }
}
