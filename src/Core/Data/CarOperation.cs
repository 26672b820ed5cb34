/*
 * Holds the document numbers of one registration operation for a person: Svr and Psm as a serie
 * plus a numeric number, and the Grz split into serie, number and code strings.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Регистрационная операция с техникой (данные подсистемы регистрации).
    /// </summary>
    public class CarOperation : DomainObject
    {
        public long? Person_Id { get; set; }
        public string SvrSerie { get; set; }
        public long? SvrNumber { get; set; }
        public string PsmSerie { get; set; }
        public long? PsmNumber { get; set; }
        public string GrzSerie { get; set; }
        public string GrzNumber { get; set; }
        public string GrzCode { get; set; }
    }
}
