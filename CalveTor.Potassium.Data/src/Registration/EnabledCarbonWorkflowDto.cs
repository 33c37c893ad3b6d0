/*
 * Describes one node offered to the mobile app, with the workflow ids linked to it and the
 * dropdown options for it. Both lists are null unless a caller assigns them.
 */
using System;
using System.Collections.Generic;

namespace CalveTor.Potassium.Data.Registration
{
    public class EnabledCarbonWorkflowDto
    {
        public Guid NodeId { get; set; }
        public string DisplayName { get; set; }

        public List<Guid> LinkedCarbonWorkflows { get; set; }

        public List<DropDownValue> LinkedNodeDropdownValues { get; set; }
    }

    public class DropDownValue
    {
        public Guid Id { get; set; }

        public string Field { get; set; }

        public string Value { get; set; }
    }
}
