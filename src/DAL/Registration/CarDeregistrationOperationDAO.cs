/*
 * Generic AbstractDAO access to car deregistration operations on the caller's unit of work.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Registration
{
    public class CarDeregistrationOperationDAO : AbstractDAO<CarDeregistrationOperation>
    {
        public CarDeregistrationOperationDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
