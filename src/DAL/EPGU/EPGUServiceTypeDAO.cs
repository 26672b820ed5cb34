using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUServiceTypeDAO : AbstractDAO<EPGUServiceType>
    {
        public EPGUServiceTypeDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Услуга по коду портала в регионе; null, если такой нет.
        /// </summary>
        public EPGUServiceType GetByServiceCode(string serviceCode, int regionCode)
        {
            return Set.FirstOrDefault(x => x.ServiceCode == serviceCode && x.RegionCode == regionCode);
        }
    }
}
