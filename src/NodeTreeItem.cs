/*
 * One node of the device hierarchy, linked up to its Parent and down to its Children by reference.
 */
using System.Collections.Generic;

namespace Solrovia.Status
{
    public class NodeTreeItem
    {
        public string Address { get; set; }
        public string NodeType { get; set; }
        public string Name { get; set; }
        public NodeTreeItem Parent { get; set; }
        public ICollection<NodeTreeItem> Children { get; set; }
    }
}
