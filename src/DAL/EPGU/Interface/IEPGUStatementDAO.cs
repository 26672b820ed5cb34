using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    /// <summary>
    /// DAO заявлений ЕПГУ: поиск по номеру заявления на портале.
    /// </summary>
    public interface IEPGUStatementDAO<T> : IAbstractDAO<T> where T : DomainObject
    {
        T GetByPguId(string pguId);
    }
}
