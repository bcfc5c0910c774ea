/*
 * Bit flags of a node's state; NodeStateUndefinedValue marks a state that no one has reported yet.
 */
using System;

namespace Solrovia.Core.Contracts.Status
{
    [Flags]
    public enum NodeStateEnum
    {
        NodeStateUndefinedValue = 1
    }
}
