/*
 * Data access for risk class rows, adding a lookup by title.
 */
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Attraction
{
    public class PotentialBiomechanicalRiskTypeDAO : AbstractDAO<PotentialBiomechanicalRiskType>
    {
        public PotentialBiomechanicalRiskTypeDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Класс риска по наименованию; null, если не найден.
        /// </summary>
        public PotentialBiomechanicalRiskType GetByTitle(string title)
        {
            // Title must match exactly. If several rows match, the first one returned is used,
            // with no ordering applied.
            return Set.FirstOrDefault(x => x.Title == title);
        }
    }
}
