/*
 * Holds what every business class shares: the unit of work, the user's rights and the rights
 * checker built from them, the current inspector and inspectorate, and DAO creation on the same
 * unit of work. Listing goes through GetAllDAO with the caller's sorting or, when none is given,
 * ascending Id.
 */
using System.Collections;
using System.Collections.Generic;
using IS.DaldeNia.Platform.BLL.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.Core.Services;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.Platform.BLL
{
    /// <summary>
    /// Base of the business classes: the unit of work, the user's rights and the list of items.
    /// </summary>
    public abstract class BaseBLL<T, TParam> where T : DomainObject, new() where TParam : BaseQueryParam
    {
        protected UnitOfWorkBase uow;
        protected List<UserRights> _userRights;

        protected BaseBLL(List<UserRights> userRights, UnitOfWorkBase uow, ICheckRightItem checkRightItem = null)
        {
            this.uow = uow;
            _userRights = userRights;
            CheckUserRight = new CheckUserRight(userRights, checkRightItem);
        }

        public CheckUserRight CheckUserRight { get; }

        protected Inspector CurrentUserInspector => Current.Inspector;

        protected Inspectorate CurrentUserInspectorate => Current.Inspectorate;

        public DAOFactory GetDAOFactory()
        {
            // A new factory is made on each call, and every DAO it builds shares this business
            // object's unit of work.
            return new DAOFactory(uow);
        }

        protected TDAO GetDAO<TDAO>()
        {
            return GetDAOFactory().GetDAO<TDAO>();
        }

        public virtual T GetById(long id)
        {
            // Uses a plain AbstractDAO, so Query()'s includes apply; subclasses override this to
            // use their own DAO.
            return new AbstractDAO<T>(uow).GetById(id);
        }

        protected virtual IAbstractGetAllDAO GetAllDAO()
        {
            return new AbstractDAO<T>(uow);
        }

        protected virtual SortingValue DefaultSortGetAll()
        {
            return new SortingValue(nameof(DomainObject.Id), Infrastructure.Enum.OrderType.Asc);
        }

        public IList GetAll(TParam param)
        {
            // A null param, or a param without a SortingValue, falls back to DefaultSortGetAll.
            return GetAllDAO().GetAll(param, param?.SortingValue ?? DefaultSortGetAll());
        }
    }

    public abstract class BaseBLL<T> : BaseBLL<T, BaseQueryParam> where T : DomainObject, new()
    {
        protected BaseBLL(List<UserRights> userRights, UnitOfWorkBase uow, ICheckRightItem checkRightItem = null)
            : base(userRights, uow, checkRightItem)
        {
        }
    }
}
