/*
 * Contract for storing tree items and reading them back as one subtree or as every stored item.
 */
using System.Collections.Generic;

namespace Solrovia.Status.Interfaces
{
    public interface INodeTreeStore
    {
        ICollection<NodeTreeItem> GetTree(string address);
        ICollection<NodeTreeItem> GetAll();
        void SetTree(ICollection<NodeTreeItem> tree);
    }
}
