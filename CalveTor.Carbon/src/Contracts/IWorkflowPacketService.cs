/*
 * Stores workflow packets, finds one by Guid, exposes them all as a collection, and deletes them
 * in batches.
 */
using System;
using System.Collections.Generic;
using CalveTor.Carbon.Data;

namespace CalveTor.Carbon.Contracts
{
    public interface IWorkflowPacketService
    {
        void Save(WorkflowPacket workflowPacket);
        WorkflowPacket GetWorkflowPacket(Guid id);
        ICollection<WorkflowPacket> WorkflowPackets { get; }
        void DeleteWorkflowPackets(IEnumerable<WorkflowPacket> toDelete);
    }
}
