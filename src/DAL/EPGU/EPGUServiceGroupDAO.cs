/*
 * Generic AbstractDAO access to EPGUServiceGroup rows on the caller's unit of work.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUServiceGroupDAO : AbstractDAO<EPGUServiceGroup>
    {
        public EPGUServiceGroupDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
