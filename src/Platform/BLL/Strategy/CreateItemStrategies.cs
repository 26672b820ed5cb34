/*
 * Builds the blank item shown on a create form. A factory made from the unit of work, the form's
 * parameters and the current inspector and inspectorate picks a strategy, and the strategy returns
 * the item. The default strategy only calls new T(), so the item is not added to the context and
 * nothing is stored.
 */
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Services;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface
{
    /// <summary>
    /// Parameters of a new item for the create form.
    /// </summary>
    public interface ICreateParam
    {
    }

    /// <summary>
    /// An empty parameter set for forms that need none.
    /// </summary>
    public class CreateParam : ICreateParam
    {
    }
}

namespace IS.DaldeNia.Platform.BLL.CreateItemStrategy
{
    public interface IGetItemForCreateStrategy<T> where T : DomainObject
    {
        T Get();
    }

    public interface IGetItemForCreateStrategyFactory<T> where T : DomainObject
    {
        T Get();
    }

    /// <summary>
    /// Chooses the strategy that prepares a new item; <see cref="DefaultItemStrategy{T}"/> unless overridden.
    /// </summary>
    public class GetItemForCreateStrategyFactory<T> : IGetItemForCreateStrategyFactory<T> where T : DomainObject, new()
    {
        /// <summary>
        /// These are kept for strategies that subclasses choose; the default strategy receives only
        /// uow and param.
        /// </summary>
        protected UnitOfWorkBase uow;
        protected ICreateParam param;
        protected Inspector inspector;
        protected Inspectorate inspectorate;

        public GetItemForCreateStrategyFactory(UnitOfWorkBase uow, ICreateParam param, Inspector inspector, Inspectorate inspectorate)
        {
            this.uow = uow;
            this.param = param;
            this.inspector = inspector;
            this.inspectorate = inspectorate;
        }

        /// <summary>
        /// Override this to return another strategy; Get always delegates here.
        /// </summary>
        protected virtual IGetItemForCreateStrategy<T> GetStrategy()
        {
            return new DefaultItemStrategy<T>(uow, param);
        }

        public T Get()
        {
            return GetStrategy().Get();
        }
    }
}

namespace IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies
{
    using IS.DaldeNia.Platform.BLL.CreateItemStrategy;

    /// <summary>
    /// A new, not yet stored item.
    /// </summary>
    public class DefaultItemStrategy<T> : IGetItemForCreateStrategy<T> where T : DomainObject, new()
    {
        protected UnitOfWorkBase uow;
        protected ICreateParam createParam;

        public DefaultItemStrategy(UnitOfWorkBase uow, ICreateParam createParam)
        {
            this.uow = uow;
            this.createParam = createParam;
        }

        /// <summary>
        /// Lets derived strategies read other data on the same unit of work when they fill in the
        /// new item.
        /// </summary>
        public DAOFactory GetDAOFactory()
        {
            return new DAOFactory(uow);
        }

        public virtual T Get()
        {
            return new T();
        }
    }
}
