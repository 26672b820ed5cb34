using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Техника заявления на осмотр с результатом осмотра (представление).
    /// </summary>
    public class EPGUCheckupCarView : DomainObject
    {
        public string CarName { get; set; }
        public string Mark { get; set; }
        public string Grz { get; set; }

        /// <summary>
        /// Результат осмотра: 0 - не пройден (или нет результата).
        /// </summary>
        public int CheckupResultConst { get; set; }
    }
}
