/*
 * The library's start: builds a small device tree on the real classes and prints the states that
 * its jobs give.
 */
using Solrovia.Core.Contracts.Status;
using Solrovia.Status;
using System;
using System.Collections.Generic;

// Nodes are built leaves first so each parent can list its children, and SetTree below gets all
// four nodes, children included, in one flat list.
var d = new NodeTreeItem { Address = "D", Name = "Sensor" };
var b = new NodeTreeItem { Address = "B", Name = "Controller", Children = new List<NodeTreeItem> { d } };
var c = new NodeTreeItem { Address = "C", Name = "Pump" };
var a = new NodeTreeItem { Address = "A", Name = "Site", Children = new List<NodeTreeItem> { b, c } };

// The status store is given the tree store it reads the node tree from.
var store = new NodeTreeStatusStore(new NodeTreeStore());
store.SetTree(new List<NodeTreeItem> { a, b, c, d });
store.SetState(new NodeState { Address = "A", State = 0 });
// D's state joins the undefined flag with bit 2, a raw value of 3, so the later clear meets a
// mixed state.
store.SetState(new NodeState { Address = "D", State = NodeStateEnum.NodeStateUndefinedValue | (NodeStateEnum)2 });

void Print(string title, IEnumerable<NodeState> states)
{
    Console.WriteLine(title);
    foreach (var state in states)
        Console.WriteLine($"  {state.Address}: {state.State} ({(int)state.State})");
}

Print("GetTreeState(A):", store.GetTreeState("A"));
Print("GetTreeState(B):", store.GetTreeState("B"));
// X is in neither the tree nor the stored states, so this shows what GetState gives for an unknown
// address.
Print("GetState(X), not stored:", new[] { store.GetState("X") });
store.ClearUndefinedStates();
Print("GetTreeState(A) after ClearUndefinedStates:", store.GetTreeState("A"));
