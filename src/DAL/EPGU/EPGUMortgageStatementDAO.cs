/*
 * Data access for mortgage statements, inheriting everything from EPGUStatementDAO.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUMortgageStatementDAO : EPGUStatementDAO<EPGUMortgageStatement>
    {
        public EPGUMortgageStatementDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
