/*
 * Data access for car checkup statements: EPGUStatementDAO behaviour exposed through
 * IEPGUCarCheckupStatementDAO, with nothing added.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCarCheckupStatementDAO : EPGUStatementDAO<EPGUCarCheckupStatement>, IEPGUCarCheckupStatementDAO
    {
        public EPGUCarCheckupStatementDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
