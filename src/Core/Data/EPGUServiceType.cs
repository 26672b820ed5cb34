using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Услуга ЕПГУ в регионе: код услуги портала и группа услуг.
    /// </summary>
    public class EPGUServiceType : DomainObject
    {
        public string ServiceCode { get; set; }

        public int RegionCode { get; set; }

        /// <summary>
        /// Id группы услуг (EPGUServiceGroup).
        /// </summary>
        public long ServiceGroup { get; set; }
    }
}
