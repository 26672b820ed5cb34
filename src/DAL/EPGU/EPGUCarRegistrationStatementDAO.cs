/*
 * Data access for car registration statements, taking all its behaviour from EPGUStatementDAO.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCarRegistrationStatementDAO : EPGUStatementDAO<EPGUCarRegistrationStatement>
    {
        public EPGUCarRegistrationStatementDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
