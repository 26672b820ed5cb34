using System.Linq;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using Microsoft.EntityFrameworkCore;

namespace IS.DaldeNia.DAL.EPGU
{
    /// <summary>
    /// DAO заявления ЕПГУ (таблицы или представления с колонкой PguId): заявление с его техникой,
    /// поиск по номеру заявления на портале.
    /// </summary>
    public abstract class EPGUStatementDAO<T> : AbstractDAO<T>, IEPGUStatementDAO<T> where T : DomainObject, new()
    {
        protected EPGUStatementDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        public T GetByPguId(string pguId)
        {
            return Query().FirstOrDefault(x => EF.Property<string>(x, "PguId") == pguId);
        }
    }
}
