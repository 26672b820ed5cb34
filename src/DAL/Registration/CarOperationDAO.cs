/*
 * Generic AbstractDAO access to CarOperation rows on the caller's unit of work.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Registration
{
    public class CarOperationDAO : AbstractDAO<CarOperation>
    {
        public CarOperationDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
