using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.NSI
{
    /// <summary>
    /// Виды документов, удостоверяющих личность.
    /// </summary>
    public class IdentityDocumentTypeDAO : AbstractDAO<IdentityDocumentType>
    {
        public IdentityDocumentTypeDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Вид документа по коду или null.
        /// </summary>
        public IdentityDocumentType GetByCode(int code)
        {
            return Set.FirstOrDefault(x => x.Code == code);
        }
    }
}
