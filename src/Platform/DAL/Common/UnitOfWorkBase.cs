using System;
using Microsoft.EntityFrameworkCore;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// One EF Core context; every DAO built on this unit of work works on it.
    /// </summary>
    public abstract class UnitOfWorkBase : IDisposable
    {
        protected UnitOfWorkBase(DbContext context)
        {
            Context = context;
        }

        public DbContext Context { get; }

        public int SaveChanges()
        {
            return Context.SaveChanges();
        }

        public int SaveChangesWithoutCheck()
        {
            return Context.SaveChanges();
        }

        public void Dispose()
        {
            Context.Dispose();
        }
    }
}
