using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IEPGUVerificationActDAO : IAbstractDAO<EPGUVerificationAct>
    {
        /// <summary>
        /// Акт по транспортному средству заявления.
        /// </summary>
        EPGUVerificationAct GetByCarId(long carId);
    }
}
