/*
 * Data access for EPGUIssueBlankToManufacturer statements, inheriting everything from
 * EPGUStatementDAO with nothing added.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUIssueBlankToManufacturerDAO : EPGUStatementDAO<EPGUIssueBlankToManufacturer>
    {
        public EPGUIssueBlankToManufacturerDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
