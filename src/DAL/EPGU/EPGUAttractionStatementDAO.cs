/*
 * Data access for attraction statements, reusing everything from EPGUStatementDAO without
 * additions.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUAttractionStatementDAO : EPGUStatementDAO<EPGUAttractionStatement>
    {
        public EPGUAttractionStatementDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
