/*
 * The state of one node, kept under the node's address.
 */
namespace Solrovia.Core.Contracts.Status
{
    public class NodeState
    {
        public string Address { get; set; }
        public NodeStateEnum State { get; set; }
    }
}
