/*
 * Holds a company's Guid identifier and name, as carried by
 * AssistanceRequestStateResponse.AssignedCompany.
 */
using System;

namespace Syretia.Cerium.Common.Messages.Dtos
{
    public class CompanyDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
