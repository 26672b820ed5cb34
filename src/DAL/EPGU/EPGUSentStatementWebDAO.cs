/*
 * Generic AbstractDAO access to EPGUSentStatementView rows on the caller's unit of work.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUSentStatementWebDAO : AbstractDAO<EPGUSentStatementView>
    {
        public EPGUSentStatementWebDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
