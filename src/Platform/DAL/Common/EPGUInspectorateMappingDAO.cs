/*
 * Plain AbstractDAO access to EPGUInspectorateMapping rows on the caller's unit of work.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    public class EPGUInspectorateMappingDAO : AbstractDAO<EPGUInspectorateMapping>
    {
        public EPGUInspectorateMappingDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
