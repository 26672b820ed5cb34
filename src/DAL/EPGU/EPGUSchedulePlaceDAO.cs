/*
 * Plain data access for SchedulePlace rows, using only AbstractDAO.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUSchedulePlaceDAO : AbstractDAO<SchedulePlace>
    {
        public EPGUSchedulePlaceDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
