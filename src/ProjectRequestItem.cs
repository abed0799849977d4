/*
 * Holds one project request, as Create sends it to the save procedure and as
 * GetRequestByIdentifier fills it from a row.
 */
using ProjectRequestTest.Core.Enums;
using System;

namespace ProjectRequestTest.Core
{
    /// <summary>
    /// Project Request Item Entity
    /// </summary>
    public class ProjectRequestItem
    {
        public int Id { get; set; }
        public long Identifier { get; set; }
        public string ClientName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public ProjectType ProjectType { get; set; }
        public string Description { get; set; }
        public string UserIP { get; set; }
        public DateTime DateCreated { get; set; }
    }
}
