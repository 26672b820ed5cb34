using System;
using System.Collections.Generic;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на регистрацию (снятие с учета) техники.
    /// </summary>
    public class EPGUCarRegistrationStatement : EPGUPersonStatement
    {
        /// <summary>
        /// Запрос подан арбитражным управляющим.
        /// </summary>
        public bool? IsArbitrationManager { get; set; }
        /// <summary>
        /// Вид должника ("ЮРИДИЧЕСКОЕ ЛИЦО" или иной).
        /// </summary>
        public string DebtorType { get; set; }
        public string PhysicalAddressString { get; set; }
        public DateTime? PhysicalBirthDate { get; set; }
        public string JuridicalAddressString { get; set; }
        public string EmpoweredSurname { get; set; }
        public string EmpoweredFirstname { get; set; }
        public string EmpoweredMiddlename { get; set; }
        public DateTime? EmpoweredBirthDate { get; set; }
        public int? EmpoweredIdentityDocumentType { get; set; }
        public string EmpoweredIdentityDocumentNumber { get; set; }
        public string EmpoweredAddressString { get; set; }
        public string EmpoweredJuridicalName { get; set; }
        public string EmpoweredJuridicalInn { get; set; }
        public string EmpoweredJuridicalAddressString { get; set; }
        /// <summary>
        /// Дата сверки номеров.
        /// </summary>
        public DateTime? DateRevisionNumbers { get; set; }
        /// <summary>
        /// Техника заявления.
        /// </summary>
        public ICollection<EPGURegistrationCar> EPGURegistrationCar { get; set; }
    }
}
