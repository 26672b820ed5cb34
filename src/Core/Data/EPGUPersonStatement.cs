using System;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Поля заявителя и решений, общие для заявлений на регистрацию, осмотр, удостоверение и аттракционы.
    /// </summary>
    public abstract class EPGUPersonStatement : DomainObject, IEPGUStatementWithPerson, IEPGUStatementWithDecision
    {
        /// <summary>
        /// Номер заявления на портале.
        /// </summary>
        public string PguId { get; set; }

        /// <summary>
        /// Заявление подано через МФЦ.
        /// </summary>
        public bool? MFCCorrect { get; set; }

        /// <summary>
        /// Заявление внесено не с портала.
        /// </summary>
        public bool? NotFromPortal { get; set; }
        /// <summary>
        /// Код услуги ЕПГУ.
        /// </summary>
        public string ServiceCode { get; set; }
        /// <summary>
        /// Номер заявления в личном кабинете заявителя.
        /// </summary>
        public string CustomClaimNumber { get; set; }
        /// <summary>
        /// Код инспекции, в которую подано заявление.
        /// </summary>
        public string Inspectorate { get; set; }
        /// <summary>
        /// Код инспекции, создавшей заявление.
        /// </summary>
        public string CreatedInspectorate { get; set; }
        public DateTime? StatementDate { get; set; }
        public bool IsPhysical { get; set; }
        public int? PhysicalPersonGroup { get; set; }
        public string PhysicalSurname { get; set; }
        public string PhysicalFirstname { get; set; }
        public string PhysicalMiddlename { get; set; }
        public string PhysicalIndex { get; set; }
        public string PhysicalDistrict { get; set; }
        public string PhysicalRegionDistrict { get; set; }
        public string PhysicalCity { get; set; }
        public string PhysicalVillage { get; set; }
        public string PhysicalStreet { get; set; }
        public string PhysicalHouseNumber { get; set; }
        public string PhysicalBuilding { get; set; }
        public string PhysicalApartmentNumber { get; set; }
        public string PhysicalInn { get; set; }
        public string PhysicalOgrn { get; set; }
        /// <summary>
        /// Код вида документа, удостоверяющего личность.
        /// </summary>
        public int? PhysicalIdentityDocumentType { get; set; }
        public string PhysicalIdentityDocumentNumber { get; set; }
        public DateTime? PhysicalIdentityDocumentIssueDate { get; set; }
        public string JuridicalName { get; set; }
        public string JuridicalIndex { get; set; }
        public string JuridicalDistrict { get; set; }
        public string JuridicalRegionDistrict { get; set; }
        public string JuridicalCity { get; set; }
        public string JuridicalVillage { get; set; }
        public string JuridicalStreet { get; set; }
        public string JuridicalHouseNumber { get; set; }
        public string JuridicalBuilding { get; set; }
        public string JuridicalApartmentNumber { get; set; }
        public string JuridicalInn { get; set; }
        public string JuridicalOgrn { get; set; }
        /// <summary>
        /// Id фотокопии положительного решения.
        /// </summary>
        public long? PositiveDecision_Id { get; set; }
        /// <summary>
        /// Id фотокопии решения об отказе.
        /// </summary>
        public long? NegativeDecision_Id { get; set; }
    }
}
