/*
 * Plain data access over the inspectorate mapping view, using only what AbstractDAO provides.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUInspectorateMappingViewNewDAO : AbstractDAO<EPGUInspectorateMappingViewNew>
    {
        public EPGUInspectorateMappingViewNewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }
    }
}
