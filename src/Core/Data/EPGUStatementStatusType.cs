using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Тип статуса заявления ЕПГУ; Id - код статуса.
    /// </summary>
    public class EPGUStatementStatusType : DomainObject
    {
        public string Name { get; set; }

        /// <summary>
        /// Код статуса на портале (1052, 1075 ...).
        /// </summary>
        public int? Code { get; set; }

        /// <summary>
        /// Код причины.
        /// </summary>
        public int? ReasonCode { get; set; }

        /// <summary>
        /// Префикс кода статуса.
        /// </summary>
        public string PrefixCode { get; set; }

        /// <summary>
        /// Id услуги (EPGUServiceType).
        /// </summary>
        public long? EPGUServiceType_Id { get; set; }

        /// <summary>
        /// Порядковый номер статуса в услуге.
        /// </summary>
        public int? OrderNumber { get; set; }

        /// <summary>
        /// Длительность статуса.
        /// </summary>
        public int? DurationTime { get; set; }

        /// <summary>
        /// Единица длительности: 1 - минуты, иначе часы.
        /// </summary>
        public int? DurationPeriodType { get; set; }
    }
}
