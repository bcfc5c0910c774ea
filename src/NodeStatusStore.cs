/*
 * Each address maps to one NodeState, and every dictionary access takes a lock on that dictionary.
 * GetState creates an undefined entry for an unknown address, so each read of a new address leaves
 * a record behind. SetState inserts or overwrites by the state's own Address.
 */
using Solrovia.Core.Contracts.Status;
using Solrovia.Status.Interfaces;
using System.Collections.Generic;

namespace Solrovia.Status
{
    public class NodeStatusStore : INodeStatusStore
    {
        private readonly Dictionary<string, NodeState> stateLookup = new Dictionary<string, NodeState>();

        public NodeState GetState(string address) 
        {
            // Look for node in lookup
            NodeState state;
            lock (stateLookup)
            {
                // TryGetValue leaves state null when the address is missing, which leads into the
                // creation branch below.
                stateLookup.TryGetValue(address, out state);
            }

            // if not found, create with the default value
            if (state == null)
            {
                state = new NodeState
                {
                    Address = address,
                    State = NodeStateEnum.NodeStateUndefinedValue
                };
                lock (stateLookup)
                {
                    // Another thread may have added the address since the lookup; keep its state.
                    if (stateLookup.TryGetValue(address, out NodeState stored))
                        state = stored;
                    else
                        stateLookup.Add(address, state);
                }
            }

            return state;
        }

        public void SetState(NodeState state)
        {
            // Insert, or replace state in current lookup
            lock (stateLookup)
            {
                // Matching is by Address, so a second state for the same address replaces the
                // first rather than adding a duplicate.
                if (stateLookup.ContainsKey(state.Address))
                    stateLookup[state.Address] = state;
                else
                    stateLookup.Add(state.Address, state);
            }
        }
    }
}
