/*
 * Data access for the cars of registration statements: AbstractDAO behaviour exposed through
 * IEPGURegistrationCarDAO.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGURegistrationCarDAO : AbstractDAO<EPGURegistrationCar>, IEPGURegistrationCarDAO
    {
        public EPGURegistrationCarDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
