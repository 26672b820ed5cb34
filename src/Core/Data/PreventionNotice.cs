using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Дата и время последней рассылки заявителю.
    /// </summary>
    public class PreventionNotice : DomainObject
    {
        public long Person_Id { get; set; }

        public DateTime LastNoticeDatetime { get; set; }
    }
}
