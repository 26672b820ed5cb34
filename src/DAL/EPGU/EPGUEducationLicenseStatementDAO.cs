/*
 * Data access for education license statements, with all behaviour inherited from
 * EPGUStatementDAO.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUEducationLicenseStatementDAO : EPGUStatementDAO<EPGUEducationLicenseStatement>
    {
        public EPGUEducationLicenseStatementDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
