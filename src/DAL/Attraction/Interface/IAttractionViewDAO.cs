/*
 * Contract for loading a person's attractions, optionally only the registered ones and as of a
 * given date.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.Attraction.Interface
{
    public interface IAttractionViewDAO
    {
        List<AttractionView> Get(long personNumber, bool onlyRegistered, DateTime? onDate);
    }
}
