using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Платёж по заявлению ЕПГУ (данные подсистемы платежей).
    /// </summary>
    public class EPGUPaymentView : DomainObject
    {
        public string PguId { get; set; }

        /// <summary>
        /// Id привязанного платежа ГИС ГМП.
        /// </summary>
        public long? GISGMPPayment_Id { get; set; }
    }
}
