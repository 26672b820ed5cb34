using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ любой группы услуг с его последним статусом (SQL-представление).
    /// </summary>
    public class EPGUStatementView : DomainObject, IEPGUStatementView
    {
        public string PguId { get; set; }

        public string ServiceCode { get; set; }

        /// <summary>
        /// Группа услуг (EPGUServiceGroup).
        /// </summary>
        public long? ServiceGroup { get; set; }

        public DateTime? StatementDate { get; set; }

        public string PhoneForSMS { get; set; }

        /// <summary>
        /// Код типа документа заявителя (IdentityDocumentType.Code).
        /// </summary>
        public int? PhysicalIdentityDocumentType { get; set; }

        /// <summary>
        /// Серия и номер документа заявителя.
        /// </summary>
        public string PhysicalIdentityDocumentNumber { get; set; }

        /// <summary>
        /// Заявление подано через МФЦ.
        /// </summary>
        public bool? MFCCorrect { get; set; }

        /// <summary>
        /// Заявление внесено не с портала.
        /// </summary>
        public bool? NotFromPortal { get; set; }

        /// <summary>
        /// По заявлению создана операция.
        /// </summary>
        public bool? HasOperation { get; set; }

        /// <summary>
        /// Код последнего статуса (Id типа статуса).
        /// </summary>
        public long? StatusCode { get; set; }

        public string StatusName { get; set; }

        /// <summary>
        /// Код последнего статуса на портале.
        /// </summary>
        public int? StatusTypeCode { get; set; }

        public int? ReasonCode { get; set; }

        public string PrefixCode { get; set; }

        public DateTime? StatusChangeDate { get; set; }
    }
}
