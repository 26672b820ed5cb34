/*
 * Finds the transit plate issuance attached to a deregistration operation.
 */
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Registration
{
    public class TransitIssuanceDAO : AbstractDAO<TransitIssuance>
    {
        public TransitIssuanceDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        public TransitIssuance GetByCarDeregistrationId(long carDeregistrationOperation_Id)
        {
            // Returns the first match only, with no related entities included; the result is null
            // when there is none.
            return Set.FirstOrDefault(x => x.CarDeregistrationOperation_Id == carDeregistrationOperation_Id);
        }
    }
}
