/*
 * Runs xUnit checks on three stores: one that keeps states by address, one that keeps tree items
 * by address, and one that pairs a tree with states. Each test makes a fresh store, and most use
 * the same four-node tree. The tests compare objects by reference, walk order through joined
 * address strings, and states by flag value.
 */
using Solrovia.Core.Contracts.Status;
using Solrovia.Status;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Solrovia.Status.Tests
{
    public class StoreTests
    {
        private const NodeStateEnum Undefined = NodeStateEnum.NodeStateUndefinedValue;
        /// <summary>
        /// This bit has no named member and shows that flags other than the undefined one survive.
        /// </summary>
        private const NodeStateEnum OtherBit = (NodeStateEnum)2;

        // A over B and C, B over D.
        private static List<NodeTreeItem> Tree()
        {
            var d = new NodeTreeItem { Address = "D" };
            var b = new NodeTreeItem { Address = "B", Children = new List<NodeTreeItem> { d } };
            var c = new NodeTreeItem { Address = "C" };
            var a = new NodeTreeItem { Address = "A", Children = new List<NodeTreeItem> { b, c } };
            return new List<NodeTreeItem> { a, b, c, d };
        }

        /// <summary>
        /// Joining addresses with commas lets a walk order be compared as one string, such as
        /// "A,B,D,C".
        /// </summary>
        private static string Addresses(IEnumerable<NodeTreeItem> items) => string.Join(",", items.Select(i => i.Address));

        [Fact]
        public void StatusStoreSetsAndGetsByAddress()
        {
            var store = new NodeStatusStore();
            var state = new NodeState { Address = "A", State = OtherBit };
            store.SetState(state);
            // Assert.Same expects the very object that was stored, not an equal copy.
            Assert.Same(state, store.GetState("A"));

            var replacement = new NodeState { Address = "A", State = 0 };
            store.SetState(replacement);
            Assert.Same(replacement, store.GetState("A"));
        }

        [Fact]
        public void StatusStoreCreatesAndKeepsUndefinedStateForUnknownAddress()
        {
            var store = new NodeStatusStore();
            // An unknown address is expected to give a new state with that address and only the
            // undefined flag, and to give the same object on the next call.
            var created = store.GetState("X");
            Assert.Equal("X", created.Address);
            Assert.Equal(Undefined, created.State);
            Assert.Same(created, store.GetState("X"));

            // Threads that ask for the same new address at once all get the one stored state.
            for (var i = 0; i < 200; i++)
            {
                var address = "N" + i;
                var states = new NodeState[4];
                // The barrier lets all four tasks go at once, and LongRunning gives each task its
                // own thread, so all four can wait at the barrier together.
                var start = new Barrier(states.Length);
                Task.WaitAll(Enumerable.Range(0, states.Length).Select(t => Task.Factory.StartNew(
                    () => { start.SignalAndWait(); states[t] = store.GetState(address); }, TaskCreationOptions.LongRunning)).ToArray());
                Assert.All(states, s => Assert.Same(store.GetState(address), s));
            }
        }

        [Fact]
        public void TreeStoreReturnsSubtreeDepthFirstAndAll()
        {
            var store = new NodeTreeStore();
            store.SetTree(Tree());
            // Depth-first from A gives A, then B's subtree B and D, then C. The test sorts GetAll
            // because its order is not checked.
            Assert.Equal("A,B,D,C", Addresses(store.GetTree("A")));
            Assert.Equal("A,B,C,D", Addresses(store.GetAll().OrderBy(i => i.Address)));
        }

        [Fact]
        public void TreeStoreLeavesOutUnstoredChildrenAndUnknownAddresses()
        {
            var store = new NodeTreeStore();
            var tree = Tree();
            // A still lists B as a child, but B is not stored, so GetTree("A") is expected to skip
            // B and also D, which is reachable only through B.
            store.SetTree(tree.Where(i => i.Address != "B").ToList());
            Assert.Equal("A,C", Addresses(store.GetTree("A")));
            Assert.Empty(store.GetTree("B"));
            Assert.Empty(store.GetTree("Z"));
        }

        [Fact]
        public void TreeStoreReplacesByAddress()
        {
            var store = new NodeTreeStore();
            store.SetTree(Tree());
            var leafA = new NodeTreeItem { Address = "A" };
            // The childless A replaces the old A by address, so A's subtree becomes just leafA,
            // and B, C and D stay stored.
            store.SetTree(new List<NodeTreeItem> { leafA });
            Assert.Equal(new[] { leafA }, store.GetTree("A"));
            // The store is expected to leave leafA's own Children empty rather than fill it with
            // the old children.
            Assert.Empty(leafA.Children);
            Assert.Equal(4, store.GetAll().Count);
        }

        [Fact]
        public void TreeStatusStoreReturnsSubtreeStatesInTreeOrder()
        {
            var treeStore = new NodeTreeStore();
            var store = new NodeTreeStatusStore(treeStore);
            store.SetTree(Tree());
            store.SetState(new NodeState { Address = "D", State = OtherBit });

            // B was never given a state, yet it comes back undefined and is the same object
            // GetState("B") returns.
            var states = store.GetTreeState("B").ToList();
            Assert.Equal(new[] { "B", "D" }, states.Select(s => s.Address));
            Assert.Equal(new[] { Undefined, OtherBit }, states.Select(s => s.State));
            Assert.Same(states[0], store.GetState("B"));

            Assert.Equal("A,B,D,C", Addresses(treeStore.GetTree("A")));
            // The status store is expected to walk the same tree store it was built on.
            Assert.Equal("A,B,D,C", Addresses(store.GetTree("A")));
            Assert.Equal(4, store.GetAll().Count);
            Assert.Empty(store.GetTreeState("Z"));
        }

        [Fact]
        public void ClearUndefinedStatesKeepsOtherBits()
        {
            var store = new NodeTreeStatusStore(new NodeTreeStore());
            store.SetTree(Tree());
            store.SetState(new NodeState { Address = "A", State = Undefined | OtherBit });
            store.SetState(new NodeState { Address = "B", State = OtherBit });
            store.SetState(new NodeState { Address = "X", State = Undefined });

            store.ClearUndefinedStates();

            // A goes from 3 to 2, B keeps 2, and C and D, which had no state, come back as 0.
            Assert.Equal(new NodeStateEnum[] { OtherBit, OtherBit, 0, 0 }, store.GetTreeState("A").Select(s => s.State));
            // X lies outside the tree, and its undefined flag is expected to stay.
            Assert.Equal(Undefined, store.GetState("X").State);
        }
    }
}
