using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Техника заявления ЕПГУ на технический осмотр.
    /// </summary>
    public class EPGUCheckupCar : DomainObject
    {
        public long EPGUCarCheckupStatement_Id { get; set; }
        public EPGUCarCheckupStatement EPGUCarCheckupStatement { get; set; }

        public string CarName { get; set; }
        public string Mark { get; set; }

        /// <summary>
        /// Госномер из заявления.
        /// </summary>
        public string Grz { get; set; }

        /// <summary>
        /// Госномер из регистрационной операции.
        /// </summary>
        public string GrzFromOperation { get; set; }

        public string WorkNumber { get; set; }

        /// <summary>
        /// Результат осмотра: 0 - не пройден.
        /// </summary>
        public int? CheckupResultConst { get; set; }
    }
}
