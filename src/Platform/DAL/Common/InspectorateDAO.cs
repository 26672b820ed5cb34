using System.Linq;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    public class InspectorateDAO : AbstractDAO<Inspectorate>
    {
        public InspectorateDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Инспекция по коду; null, если такой нет.
        /// </summary>
        public Inspectorate GetByCode(string code)
        {
            return Set.FirstOrDefault(x => x.Code == code);
        }
    }
}
