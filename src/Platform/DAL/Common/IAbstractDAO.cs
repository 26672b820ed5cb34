/*
 * Contracts of the generic DAO. Single-entity reads and change tracking sit in one interface, and
 * sorted listing sits in its own, so business classes can list through it alone.
 */
using System.Collections;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Platform.DAL.Common
{
    public interface IAbstractDAO<T> where T : DomainObject
    {
        T GetById(long id);

        /// <summary>
        /// A new entity, tracked for insertion.
        /// </summary>
        T Create();

        void Add(T item);

        void Delete(T item);
    }

    public interface IAbstractGetAllDAO
    {
        IList GetAll(BaseQueryParam param, SortingValue sorting);
    }
}
