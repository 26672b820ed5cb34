using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUStatementStatusTypeDAO : AbstractDAO<EPGUStatementStatusType>, IEPGUStatementStatusTypeDAO
    {
        public EPGUStatementStatusTypeDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Имя типа статуса по коду (Id).
        /// </summary>
        public string GetNameById(long? id)
        {
            return Set.Where(x => x.Id == id).Select(x => x.Name).FirstOrDefault();
        }

        /// <summary>
        /// Тип статуса без связанных объектов.
        /// </summary>
        public EPGUStatementStatusType GetByIdWithoutItems(long id)
        {
            return Set.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Тип статуса услуги с порядковым номером number.
        /// </summary>
        public EPGUStatementStatusType GetOneByServiceTypeAfterNumber(long serviceTypeId, int number)
        {
            return Set.Where(x => x.EPGUServiceType_Id == serviceTypeId && x.OrderNumber == number).OrderBy(x => x.Id).FirstOrDefault();
        }
    }
}
