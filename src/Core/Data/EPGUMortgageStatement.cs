using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ о залоге.
    /// </summary>
    public class EPGUMortgageStatement : DomainObject
    {
        /// <summary>
        /// Номер заявления на портале.
        /// </summary>
        public string PguId { get; set; }

        /// <summary>
        /// Код услуги портала.
        /// </summary>
        public string ServiceCode { get; set; }

        /// <summary>
        /// Дата заявления.
        /// </summary>
        public System.DateTime? StatementDate { get; set; }
    }
}
