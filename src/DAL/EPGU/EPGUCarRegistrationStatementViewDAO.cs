/*
 * Read access to the car registration statement view through the shared EPGUStatementDAO base.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCarRegistrationStatementViewDAO : EPGUStatementDAO<EPGUCarRegistrationStatementView>
    {
        public EPGUCarRegistrationStatementViewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
