/*
 * Pairs an area id with a weight; no range is enforced on Weight.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Dtos
{
    public sealed class DispatchPreferenceDto
    {
        public Guid AreaId { get; set; }
        public double Weight { get; set; }
    }
}
