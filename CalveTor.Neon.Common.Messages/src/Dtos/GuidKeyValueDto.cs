/*
 * Plain id and name pair, used in this code to name a service.
 */
using System;

namespace CalveTor.Neon.Common.Messages.Dtos
{
    public sealed class GuidKeyValueDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
