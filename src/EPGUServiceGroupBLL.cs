/*
 * Provides CRUD business logic for EPGU service groups on top of AbstractCRUDBLL. The DAO factory
 * supplies both the CRUD DAO and the get-all DAO from EPGUServiceGroupDAO.
 */
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Validate;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Бизнес-логика для группы услуг ЕПГУ в Регионе
    /// </summary>
    public class EPGUServiceGroupBLL: AbstractCRUDBLL<EPGUServiceGroup>
    {
        /// <summary>
        /// OnlyMainInspectorateValidateRightItem is passed to the base as the rights check for this
        /// entity.
        /// </summary>
        public EPGUServiceGroupBLL(List<UserRights> userRights, UnitOfWorkBase uow):
            base(userRights, uow, new OnlyMainInspectorateValidateRightItem())
        {
        }

        public override IAbstractDAO<EPGUServiceGroup> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<EPGUServiceGroupDAO, IAbstractDAO<EPGUServiceGroup>>();
        }

        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<EPGUServiceGroupDAO, IAbstractGetAllDAO>();
        }
    }
}
