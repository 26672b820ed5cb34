/*
 * Portal statement about one attraction, built on EPGUPersonStatement. It adds who files the
 * request and the debtor type, applicant details and a second Empowered party. It also holds the
 * attraction's work number, mark, type, risk class and installation place.
 */
using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ по аттракциону.
    /// </summary>
    public class EPGUAttractionStatement : EPGUPersonStatement
    {
        /// <summary>
        /// Кто подает запрос (ArbitrationTypes).
        /// </summary>
        public int? IsArbitrationManager { get; set; }
        /// <summary>
        /// Вид должника ("ЮРИДИЧЕСКОЕ ЛИЦО" или иной).
        /// </summary>
        public string DebtorType { get; set; }
        /// <summary>
        /// Addresses in this class are single strings rather than being split into index, street
        /// and house.
        /// </summary>
        public string PhysicalAddressString { get; set; }
        public DateTime? PhysicalBirthDate { get; set; }
        public string JuridicalAddressString { get; set; }
        /// <summary>
        /// Empowered fields hold either a person (name, birth date, identity document and address)
        /// or an organisation (name, Inn and address).
        /// </summary>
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
        public string PhysicalPhone { get; set; }
        /// <summary>
        /// Заводской номер аттракциона.
        /// </summary>
        public string WorkNumber { get; set; }
        public string AttractionMark { get; set; }
        public string AttractionMarkGroup { get; set; }
        public string AttractionType { get; set; }
        /// <summary>
        /// Класс потенциального биомеханического риска (наименование).
        /// </summary>
        public string PotentialBiomechanicalRisk { get; set; }
        /// <summary>
        /// The installation place has a name, an address and a landmark for that address.
        /// </summary>
        public string AttractionInstallationPositionName { get; set; }
        public string AttractionInstallationPositionAddress { get; set; }
        public string AttractionInstallationPositionAddressLandmark { get; set; }
    }
}
