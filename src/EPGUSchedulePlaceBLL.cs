using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Infrastructure.Enum;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data.Domain;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Доступные ячейки.
    /// </summary>
    public class EPGUSchedulePlaceBLL : AbstractCRUDBLL<SchedulePlace>
    {
        /// <summary>
        /// Доступные ячейки.
        /// </summary>
        /// <param name="userRights"></param>
        /// <param name="unitOfWork"></param>
        public EPGUSchedulePlaceBLL(List<UserRights> userRights, UnitOfWorkBase unitOfWork)
            : base(null, unitOfWork)
        {
        }

        /// <summary>
        /// Создает объект доступа к данным доступных ячеек.
        /// </summary>
        /// <returns></returns>
        public override IAbstractDAO<SchedulePlace> GetCRUDDAO() { return this.GetDAOFactory().GetDAO<EPGUSchedulePlaceDAO, IAbstractDAO<SchedulePlace>>(); }

        /// <summary>
        /// Создает объект доступа к данным доступных ячеек.
        /// </summary>
        /// <returns></returns>
        protected override IAbstractGetAllDAO GetAllDAO() { return this.GetDAOFactory().GetDAO<EPGUSchedulePlaceDAO, IAbstractGetAllDAO>(); }

        /// <summary>
        /// Сортировка.
        /// </summary>
        protected override SortingValue DefaultSortGetAll()
        {
            // When the caller gives no order, results are sorted by inspectorate ascending.
            return new SortingValue("Inspectorate_Id", OrderType.Asc);
        }
    }
}
