/*
 * Read model for one registered attraction of a person, holding its issued GRZ, issue year, mark,
 * and registration and deregistration dates, all of them nullable.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Зарегистрированный аттракцион владельца.
    /// </summary>
    public class AttractionView : DomainObject
    {
        /// <summary>
        /// Владелец (Person).
        /// </summary>
        public long? Person_Id { get; set; }
        public string IssuedGRZ { get; set; }
        public int? IssueYear { get; set; }
        public string AttractionMark { get; set; }
        public DateTime? RegistrationDate { get; set; }
        public DateTime? DeregistrationDate { get; set; }
    }
}
