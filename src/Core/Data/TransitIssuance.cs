using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Выдача транзитного знака при снятии техники с учета.
    /// </summary>
    public class TransitIssuance : DomainObject
    {
        public long CarDeregistrationOperation_Id { get; set; }
        public CarDeregistrationOperation CarDeregistrationOperation { get; set; }
        public string TransitSerie { get; set; }
        public string TransitNumber { get; set; }
        public string TransitCode { get; set; }
    }
}
