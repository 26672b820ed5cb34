/*
 * Base DAO over the context's set for T: it reads by Id with related data included, adds and
 * removes items, and lists them with a sort chosen at run time. Adds and removes only change
 * tracking; nothing reaches the database until the unit of work saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using IS.DaldeNia.Platform.BLL.Infrastructure.Enum;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// DAO over one entity set of the unit of work's context.
    /// </summary>
    public class AbstractDAO<T> : IAbstractDAO<T>, IAbstractGetAllDAO where T : DomainObject, new()
    {
        protected readonly UnitOfWorkBase uow;

        public AbstractDAO(UnitOfWorkBase uow)
        {
            this.uow = uow;
        }

        protected DbContext Context => uow.Context;

        protected DbSet<T> Set => Context.Set<T>();

        /// <summary>
        /// The entity set with the references and child collections its callers walk (two levels).
        /// </summary>
        protected IQueryable<T> Query()
        {
            IQueryable<T> query = Set;
            // Paths come from the EF model, so navigations added to an entity are included without
            // code changes.
            foreach (var path in IncludePaths(Context.Model.FindEntityType(typeof(T)), null, 2))
            {
                query = query.Include(path);
            }
            // A split query loads each included collection in its own SQL statement instead of one
            // wide join.
            return query.AsSplitQuery();
        }

        private static IEnumerable<string> IncludePaths(IEntityType type, INavigation from, int depth)
        {
            // The inverse of the navigation just followed is skipped, so a child does not walk
            // back to its parent. Example at depth 2: a type with navigations A and B, where B's
            // target has C and a navigation back, yields A, A's own paths such as A.x, B and B.C.
            foreach (var navigation in type.GetNavigations().Where(n => n != from?.Inverse))
            {
                yield return navigation.Name;
                if (depth > 1)
                {
                    foreach (var path in IncludePaths(navigation.TargetEntityType, navigation, depth - 1))
                    {
                        yield return navigation.Name + "." + path;
                    }
                }
            }
        }

        public virtual T GetById(long id)
        {
            return Query().FirstOrDefault(x => x.Id == id);
        }

        public virtual T Create()
        {
            var item = new T();
            Set.Add(item);
            return item;
        }

        public virtual void Add(T item)
        {
            Set.Add(item);
        }

        public virtual void Delete(T item)
        {
            Set.Remove(item);
        }

        public virtual IList GetAll(BaseQueryParam param, SortingValue sorting)
        {
            // Loads the whole set untracked, so the returned items are detached from the context.
            return Sort(Set.AsNoTracking(), sorting).ToList();
        }

        /// <summary>
        /// Orders a query by the named property.
        /// </summary>
        protected static IQueryable<T> Sort(IQueryable<T> query, SortingValue sorting)
        {
            if (sorting == null)
            {
                return query;
            }
            var parameter = Expression.Parameter(typeof(T), "x");
            // Throws if PropertyName is not a property of T.
            var property = Expression.Property(parameter, sorting.PropertyName);
            // Any OrderType other than DESC sorts ascending.
            var method = sorting.OrderType == OrderType.DESC ? "OrderByDescending" : "OrderBy";
            // Builds the call Queryable.OrderBy(query, x => x.Property) for the provider to
            // translate; for example, Id ascending becomes query.OrderBy(x => x.Id).
            var call = Expression.Call(typeof(Queryable), method, new[] { typeof(T), property.Type },
                query.Expression, Expression.Quote(Expression.Lambda(property, parameter)));
            return query.Provider.CreateQuery<T>(call);
        }
    }
}
