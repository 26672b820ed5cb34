/*
 * Data access for EPGUPretentionComission records through EPGUStatementDAO, with nothing added.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUPretentionComissionDAO : EPGUStatementDAO<EPGUPretentionComission>
    {
        public EPGUPretentionComissionDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
