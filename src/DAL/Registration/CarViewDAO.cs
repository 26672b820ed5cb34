/*
 * Reads equipment records of the registration subsystem: a single record by car id, or an owner's
 * equipment filtered by registration state and date. Results are ordered by registration date and
 * can be capped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Registration.Interface;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Registration
{
    public class CarViewDAO : AbstractDAO<CarView>, ICarViewDAO
    {
        public CarViewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        public CarView GetByCarId(long carId)
        {
            // Returns null when no view row has this car id.
            return Set.FirstOrDefault(x => x.Car_Id == carId);
        }

        /// <summary>
        /// Техника владельца с номером personNumber: только состоящая на учете, если onlyRegistered;
        /// зарегистрированная не позднее onDate, если дата задана; не более count записей (-1 - все).
        /// </summary>
        public List<CarView> Get(long personNumber, bool onlyRegistered, DateTime? onDate, int count)
        {
            // The owner is matched by Person.Number, not by Id, so a number with no Person row
            // yields an empty list.
            var query = Set.Where(x => Context.Set<Person>().Any(p => p.Id == x.Person_Id && p.Number == personNumber));
            if (onlyRegistered)
            {
                query = query.Where(x => x.DeregistrationDate == null);
            }
            if (onDate.HasValue)
            {
                query = query.Where(x => x.RegistrationDate <= onDate);
            }
            query = query.OrderBy(x => x.RegistrationDate);
            // Any negative count returns all rows, and 0 returns none. Rows with equal
            // registration dates have no further ordering.
            return (count < 0 ? query : query.Take(count)).ToList();
        }
    }
}
