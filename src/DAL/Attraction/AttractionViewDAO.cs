using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Attraction.Interface;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Attraction
{
    /// <summary>
    /// Аттракционы владельцев.
    /// </summary>
    public class AttractionViewDAO : AbstractDAO<AttractionView>, IAttractionViewDAO
    {
        public AttractionViewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Аттракционы владельца с номером personNumber: onlyRegistered - только не снятые с учета; onDate - только
        /// зарегистрированные не позже этой даты.
        /// </summary>
        public List<AttractionView> Get(long personNumber, bool onlyRegistered, DateTime? onDate)
        {
            var query = Set.Where(x => Context.Set<Person>().Any(p => p.Id == x.Person_Id && p.Number == personNumber));
            if (onlyRegistered)
            {
                query = query.Where(x => x.DeregistrationDate == null);
            }
            if (onDate.HasValue)
            {
                query = query.Where(x => x.RegistrationDate <= onDate);
            }
            return query.OrderBy(x => x.RegistrationDate).ThenBy(x => x.Id).ToList();
        }
    }
}
