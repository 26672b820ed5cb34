/*
 * Read model for a registered car with its owner's Id and name, mark, work number, issue year,
 * registration period, and Svr and Psm documents. Unlike CarOperation, the Grz here is the single
 * string IssuedGrz.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Зарегистрированная техника (данные подсистемы регистрации).
    /// </summary>
    public class CarView : DomainObject
    {
        public long? Car_Id { get; set; }
        public long? Person_Id { get; set; }
        public string PersonName { get; set; }
        public string CarName { get; set; }
        public string Mark { get; set; }
        public string WorkNumber { get; set; }
        public int? IssueYear { get; set; }
        public string IssuedGrz { get; set; }
        public DateTime? RegistrationDate { get; set; }
        public DateTime? DeregistrationDate { get; set; }
        public string SvrSerie { get; set; }
        public long? SvrNumber { get; set; }
        public string PsmSerie { get; set; }
        public long? PsmNumber { get; set; }

        /// <summary>
        /// Паспорт самоходной машины, сданный при снятии с учета.
        /// </summary>
        public string DiscardPsmSerie { get; set; }
        /// <summary>
        /// Serie and number are stored apart, as with the Svr and Psm pairs above.
        /// </summary>
        public long? DiscardPsmNumber { get; set; }
    }
}
