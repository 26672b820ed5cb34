/*
 * Loads checkup car view rows whose Ids arrive as one comma-separated string.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCheckupCarViewDAO : AbstractDAO<EPGUCheckupCarView>
    {
        public EPGUCheckupCarViewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Техника заявления на осмотр по списку Id через запятую ("5,9").
        /// </summary>
        public List<EPGUCheckupCarView> GetCheckupCars(string ids)
        {
            // Empty entries are dropped, so "5,,9" gives 5 and 9, and an empty string gives no
            // rows. A non-numeric entry makes long.Parse throw.
            var idList = ids.Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToList();
            return Set.Where(x => idList.Contains(x.Id)).ToList();
        }
    }
}
