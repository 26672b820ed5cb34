using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.BLL.GetItemStrategy.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using Microsoft.EntityFrameworkCore;

namespace IS.DaldeNia.Platform.BLL.GetItemStrategy.Interface
{
    /// <summary>
    /// Prepares an incoming item for saving and gives the tracked item that is saved.
    /// </summary>
    public interface IGetItemStrategy<T> where T : DomainObject
    {
        T GetItem(T item);
    }
}

namespace IS.DaldeNia.Platform.BLL.CreateItemStrategy.Interface
{
    /// <summary>
    /// The item strategies of a business class, one per execute type.
    /// </summary>
    public interface IItemStrategyFactory<T> where T : DomainObject
    {
        void ReplaceStrategy(ExecuteType type, IGetItemStrategy<T> strategy);

        IGetItemStrategy<T> GetStrategy(ExecuteType type);
    }
}

namespace IS.DaldeNia.Platform.BLL.GetItemStrategy
{
    using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Interface;

    /// <summary>
    /// Create: a new tracked entity with the incoming item's values, references and child items.
    /// </summary>
    public class AddItemStrategy<T> : IGetItemStrategy<T> where T : DomainObject, new()
    {
        protected readonly IAbstractDAO<T> dao;
        protected readonly UnitOfWorkBase uow;

        public AddItemStrategy(IAbstractDAO<T> dao, UnitOfWorkBase uow)
        {
            this.dao = dao;
            this.uow = uow;
        }

        public virtual T GetItem(T item)
        {
            return CreateItem(item);
        }

        protected virtual T CreateItem(T item)
        {
            var ret = dao.Create();
            CopyValues(uow.Context, item, ret, true);
            return ret;
        }

        /// <summary>
        /// Copies the scalar values (foreign-key ids included) and loads the references those ids name; with
        /// children, the incoming child items are added to the target's collections.
        /// </summary>
        internal static void CopyValues(DbContext context, T source, T target, bool children)
        {
            if (ReferenceEquals(source, target))
            {
                return;
            }
            var entityType = context.Model.FindEntityType(typeof(T));
            foreach (var property in entityType.GetProperties().Where(p => !p.IsPrimaryKey()))
            {
                property.PropertyInfo.SetValue(target, property.PropertyInfo.GetValue(source));
            }
            foreach (var navigation in entityType.GetNavigations())
            {
                if (navigation.IsCollection)
                {
                    var items = navigation.PropertyInfo.GetValue(source) as IEnumerable;
                    if (children && items != null)
                    {
                        var collection = navigation.PropertyInfo.GetValue(target)
                            ?? System.Activator.CreateInstance(typeof(List<>).MakeGenericType(navigation.TargetEntityType.ClrType));
                        navigation.PropertyInfo.SetValue(target, collection);
                        foreach (var child in items.Cast<object>().ToList())
                        {
                            ((IList)collection).Add(child);
                        }
                    }
                }
                else if (navigation.IsOnDependent)
                {
                    var key = navigation.ForeignKey.Properties[0].PropertyInfo.GetValue(target);
                    navigation.PropertyInfo.SetValue(target, key == null ? null : context.Find(navigation.TargetEntityType.ClrType, key));
                }
            }
        }
    }

    /// <summary>
    /// Update and the other execute types: the stored item with the incoming item's values.
    /// </summary>
    public class UpdateItemStrategy<T> : AddItemStrategy<T> where T : DomainObject, new()
    {
        public UpdateItemStrategy(IAbstractDAO<T> dao, UnitOfWorkBase uow) : base(dao, uow)
        {
        }

        public override T GetItem(T item)
        {
            var stored = dao.GetById(item.Id);
            CopyValues(uow.Context, item, stored, false);
            return stored;
        }
    }

    /// <summary>
    /// The registered strategies; Create defaults to <see cref="AddItemStrategy{T}"/>, the others to
    /// <see cref="UpdateItemStrategy{T}"/>.
    /// </summary>
    public class ItemStrategyFactory<T> : IItemStrategyFactory<T> where T : DomainObject, new()
    {
        private readonly Dictionary<ExecuteType, IGetItemStrategy<T>> strategies = new Dictionary<ExecuteType, IGetItemStrategy<T>>();
        private readonly IAbstractDAO<T> dao;
        private readonly UnitOfWorkBase uow;

        public ItemStrategyFactory(IAbstractDAO<T> dao, UnitOfWorkBase uow)
        {
            this.dao = dao;
            this.uow = uow;
        }

        public void ReplaceStrategy(ExecuteType type, IGetItemStrategy<T> strategy)
        {
            strategies[type] = strategy;
        }

        public IGetItemStrategy<T> GetStrategy(ExecuteType type)
        {
            if (strategies.TryGetValue(type, out var strategy))
            {
                return strategy;
            }
            return type == ExecuteType.Create ? new AddItemStrategy<T>(dao, uow) : new UpdateItemStrategy<T>(dao, uow);
        }
    }
}
