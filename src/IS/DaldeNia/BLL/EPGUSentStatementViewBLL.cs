/*
 * Gives read access to the sent-statement view on top of BaseBLL with RegisterQueryParam. List
 * data comes from EPGUSentStatementWebDAO through the DAO factory, and the default sort puts the
 * newest CreateDate first.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.SMEV;
using IS.DaldeNia.Platform.BLL.Infrastructure.Enum;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts.EPGU;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL
{
    /// <summary>
    /// Бизнес-логика для представления сообщений
    /// </summary>
    public class EPGUSentStatementViewBLL: BaseBLL<EPGUSentStatementView, RegisterQueryParam>
    {
        protected IAbstractGetAllDAO EPGUSentStatementDAO;

        public EPGUSentStatementViewBLL(List<UserRights> userRights, UnitOfWorkBase uow): base(userRights, uow)
        {
            
        }
        
        /// <summary>
        /// The DAO is requested from the factory on each call rather than kept in the
        /// EPGUSentStatementDAO field.
        /// </summary>
        protected override IAbstractGetAllDAO GetAllDAO()
        {
            return GetDAOFactory().GetDAO<EPGUSentStatementWebDAO, IAbstractGetAllDAO>();
        }

        protected override SortingValue DefaultSortGetAll()
        {
            return new SortingValue("CreateDate", Platform.BLL.Infrastructure.Enum.OrderType.DESC);
        }
    }
}
