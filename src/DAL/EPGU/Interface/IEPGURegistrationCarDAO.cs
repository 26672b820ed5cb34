/*
 * Generic DAO contract for registration cars.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IEPGURegistrationCarDAO : IAbstractDAO<EPGURegistrationCar>
    {
    }
}
