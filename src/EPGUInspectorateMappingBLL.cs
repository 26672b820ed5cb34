/*
 * Wires inspectorate mapping records into the generic CRUD base: it passes user rights, the unit
 * of work and a validator to the base, and supplies two DAOs from the factory. Listing reads
 * through a view DAO, while single-record operations use the entity DAO.
 */
using System.Collections.Generic;
using IS.DaldeNia.BLL.EPGU.Validate;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.BLL.Interface;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.BLL.EPGU
{
    public class EPGUInspectorateMappingBLL : AbstractCRUDBLL<IS.DaldeNia.Platform.Core.Data.EPGUInspectorateMapping>
    {
        /// <summary>
        /// isUsed reaches only the validator item.
        /// </summary>
        public EPGUInspectorateMappingBLL(List<UserRights> userRights, UnitOfWorkBase uow, bool isUsed) : base(userRights, uow, new EPGUInspectorateMappingValidateRightItem(isUsed)) { }
        protected override IAbstractGetAllDAO GetAllDAO()
        {
            // Reads come from a view, not the entity table that GetCRUDDAO uses.
            return GetDAOFactory().GetDAO<EPGUInspectorateMappingViewNewDAO, IAbstractGetAllDAO>();
        }

        public override IAbstractDAO<IS.DaldeNia.Platform.Core.Data.EPGUInspectorateMapping> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<IS.DaldeNia.Platform.DAL.Common.EPGUInspectorateMappingDAO, IAbstractDAO<IS.DaldeNia.Platform.Core.Data.EPGUInspectorateMapping>>();
        }
    }
}
