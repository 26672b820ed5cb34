using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Данные статуса для SMS заявителю.
    /// </summary>
    public class EPGUStatementStatusForSMSDTO
    {
        /// <summary>
        /// Id статуса.
        /// </summary>
        public long Id { get; set; }

        public DateTime? StatementDate { get; set; }

        /// <summary>
        /// Номер заявления (PguId).
        /// </summary>
        public string StatementNumber { get; set; }

        public string PhoneForSMS { get; set; }

        public bool? IsFromMfc { get; set; }

        /// <summary>
        /// Код статуса.
        /// </summary>
        public long? StatusTypeId { get; set; }
    }
}
