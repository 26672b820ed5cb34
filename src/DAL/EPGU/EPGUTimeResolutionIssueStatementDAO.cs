/*
 * Gives EPGUTimeResolutionIssueStatement the shared statement DAO behaviour of EPGUStatementDAO on
 * the caller's unit of work.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUTimeResolutionIssueStatementDAO : EPGUStatementDAO<EPGUTimeResolutionIssueStatement>
    {
        public EPGUTimeResolutionIssueStatementDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
