using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Статус заявления ЕПГУ.
    /// </summary>
    public class EPGUStatementStatus : DomainObject
    {
        /// <summary>
        /// Идентификатор заявления на ЕПГУ (PguId).
        /// </summary>
        public string Object_Id { get; set; }

        /// <summary>
        /// Код статуса (Id типа статуса EPGUStatementStatusType).
        /// </summary>
        public long? StatusCode { get; set; }

        /// <summary>
        /// Дата установки статуса.
        /// </summary>
        public DateTime? StatusChangeDate { get; set; }

        /// <summary>
        /// Id инспектора, установившего статус.
        /// </summary>
        public long? Inspector { get; set; }

        /// <summary>
        /// Причина (примечание).
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Дополнительное примечание.
        /// </summary>
        public string AdditionalNote { get; set; }
    }
}
