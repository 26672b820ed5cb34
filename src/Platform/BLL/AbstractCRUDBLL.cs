/*
 * Adds create, save and delete to the business base. An item is prepared by the strategy for its
 * execute type, rights-checked, then committed through the shared unit of work. Subclasses supply
 * the DAO through GetCRUDDAO and may override how a new item is built for the form or what happens
 * around the save. A rights failure rolls the context entry back before rethrowing, so the refused
 * change cannot ride along with a later save.
 */
using System.Collections.Generic;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Interface;
using IS.DaldeNia.Platform.BLL.GetItemStrategy;
using IS.DaldeNia.Platform.BLL.Interface;
using IS.DaldeNia.Platform.BLL.Param;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;
using Microsoft.EntityFrameworkCore;

namespace IS.DaldeNia.Platform.BLL
{
    /// <summary>
    /// Business class that creates, saves and deletes its items.
    /// </summary>
    public abstract class AbstractCRUDBLL<T, TParam> : BaseBLL<T, TParam>, IAbstractCRUDBLL<T, TParam>
        where T : DomainObject, new() where TParam : BaseQueryParam
    {
        /// <summary>
        /// Built on first use and reused afterwards, so it keeps the DAO that GetCRUDDAO returned
        /// at that time.
        /// </summary>
        private IItemStrategyFactory<T> itemStrategyFactory;

        protected AbstractCRUDBLL(List<UserRights> userRights, UnitOfWorkBase uow, ICheckRightItem checkRightItem = null)
            : base(userRights, uow, checkRightItem)
        {
        }

        public abstract IAbstractDAO<T> GetCRUDDAO();

        /// <summary>
        /// Reads through the subclass's DAO, so its overrides apply instead of those of the base's
        /// generic DAO.
        /// </summary>
        public override T GetById(long id)
        {
            return GetCRUDDAO().GetById(id);
        }

        /// <summary>
        /// The strategies that prepare an item for saving, one per execute type.
        /// </summary>
        public IItemStrategyFactory<T> GetItemStrategyFactory()
        {
            return itemStrategyFactory ?? (itemStrategyFactory = new ItemStrategyFactory<T>(GetCRUDDAO(), uow));
        }

        protected virtual IGetItemForCreateStrategyFactory<T> GetCreateItemStrategyFactory(ICreateParam param)
        {
            return new GetItemForCreateStrategyFactory<T>(uow, param, CurrentUserInspector, CurrentUserInspectorate);
        }

        /// <summary>
        /// A new item prepared for the create form; nothing is stored.
        /// </summary>
        public T GetItemForCreate(ICreateParam param)
        {
            return GetCreateItemStrategyFactory(param).Get();
        }

        public ResultSave Save(T item)
        {
            // An Id of zero marks an item not yet stored, so it is prepared with the Create
            // strategy; any other Id uses Update.
            return SaveWithPrepareItem(item, item.Id == 0 ? ExecuteType.Create : ExecuteType.Update, null, new BaseParamValidate());
        }

        public ResultSave SaveWithPrepareItem(T item, ExecuteType executeType, QueryParamDeserialize queryParamDeserialize, BaseParamValidate paramValidate)
        {
            // Preparation runs before the rights check, so the check sees the item as it will be
            // saved.
            var prepared = GetItemStrategyFactory().GetStrategy(executeType).GetItem(item);
            CheckRights(prepared);
            return SaveContext(prepared, new ResultSave(), queryParamDeserialize);
        }

        protected virtual ResultSave SaveContext(T item, ResultSave resultSave, QueryParamDeserialize queryParamDeserialize)
        {
            // The Id is read after saving, so a created item reports the Id assigned on save.
            uow.SaveChanges();
            resultSave.Id = item.Id;
            return resultSave;
        }

        public void Delete(long id)
        {
            // The rights check runs on the loaded item before it is removed.
            var item = GetById(id);
            CheckUserRight.Check(item);
            GetCRUDDAO().Delete(item);
            uow.SaveChanges();
        }

        /// <summary>
        /// The rights check of a prepared item; a refused item's pending change is dropped.
        /// </summary>
        private void CheckRights(T item)
        {
            try
            {
                CheckUserRight.Check(item);
            }
            catch
            {
                // An added entry is detached so it will not be inserted, and a modified one is
                // reloaded from the database, dropping its pending edits. Entries in other states
                // are left as they are.
                var entry = uow.Context.Entry(item);
                if (entry.State == EntityState.Added)
                {
                    entry.State = EntityState.Detached;
                }
                else if (entry.State == EntityState.Modified)
                {
                    entry.Reload();
                }
                throw;
            }
        }
    }

    public abstract class AbstractCRUDBLL<T> : AbstractCRUDBLL<T, BaseQueryParam>, IAbstractCRUDBLL<T> where T : DomainObject, new()
    {
        protected AbstractCRUDBLL(List<UserRights> userRights, UnitOfWorkBase uow, ICheckRightItem checkRightItem = null)
            : base(userRights, uow, checkRightItem)
        {
        }
    }
}
