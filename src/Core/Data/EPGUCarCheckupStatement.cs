using System;
using System.Collections.Generic;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на технический осмотр.
    /// </summary>
    public class EPGUCarCheckupStatement : EPGUPersonStatement
    {
        /// <summary>
        /// Дата осмотра.
        /// </summary>
        public DateTime? CheckupDate { get; set; }
        /// <summary>
        /// Техника заявления.
        /// </summary>
        public ICollection<EPGUCheckupCar> EPGUCheckupCar { get; set; }
    }
}
