using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Владелец (физическое или юридическое лицо) из реестра регистрации.
    /// </summary>
    public class PersonView : DomainObject
    {
        /// <summary>
        /// Номер владельца в реестре.
        /// </summary>
        public long Number { get; set; }
        public string Firstname { get; set; }
        public string Surname { get; set; }
        public string Middlename { get; set; }
        public DateTime? BirthDate { get; set; }
        public int? IdentityDocumentType { get; set; }
        public string IdentityDocumentNumber { get; set; }
        public string Inn { get; set; }
        /// <summary>
        /// Инспекция, в которой зарегистрирован владелец.
        /// </summary>
        public long? Inspectorate_Id { get; set; }
    }
}
