/*
 * Contract for reading CarView rows, either by car id or by person number with filters and a
 * count.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.Registration.Interface
{
    public interface ICarViewDAO
    {
        CarView GetByCarId(long carId);

        List<CarView> Get(long personNumber, bool onlyRegistered, DateTime? onDate, int count);
    }
}
