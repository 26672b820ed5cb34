using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Common
{
    public class RegionOptionDAO : AbstractDAO<RegionOption>, IGetOption
    {
        public RegionOptionDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Настройка по номеру.
        /// </summary>
        public RegionOption Get(long id)
        {
            return Set.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Значение настройки по номеру.
        /// </summary>
        public string GetOptionString(long id)
        {
            return Set.Where(x => x.Id == id).Select(x => x.ValueData).FirstOrDefault();
        }

        /// <summary>
        /// Записывает и сохраняет значение настройки.
        /// </summary>
        public void SetOption(long id, string value)
        {
            Get(id).ValueData = value;
            uow.SaveChanges();
        }
    }
}
