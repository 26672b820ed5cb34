/*
 * Generic AbstractDAO access to EPGUTextMessage rows on the caller's unit of work.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUTextMessageDAO : AbstractDAO<EPGUTextMessage>
    {
        public EPGUTextMessageDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
