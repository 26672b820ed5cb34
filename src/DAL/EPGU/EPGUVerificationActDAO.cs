/*
 * Reads the verification act of a registration car.
 */
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUVerificationActDAO : AbstractDAO<EPGUVerificationAct>, IEPGUVerificationActDAO
    {
        public EPGUVerificationActDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        public EPGUVerificationAct GetByCarId(long carId)
        {
            // Query() loads the act with its related entities two levels deep; the result is null
            // if the car has no act.
            return Query().FirstOrDefault(x => x.EPGURegistrationCar_Id == carId);
        }
    }
}
