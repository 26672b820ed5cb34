using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using Microsoft.EntityFrameworkCore;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>
    /// The unit of work the business classes create: one context over the database named by DALDENIA_DB.
    /// </summary>
    public class UnitOfWork : UnitOfWorkBase
    {
        public UnitOfWork() : this(true)
        {
        }

        public UnitOfWork(bool checkChanges) : base(new DaldeNiaContext())
        {
            CheckChanges = checkChanges;
        }

        /// <summary>
        /// Whether the caller asked for its changes to be checked, as passed to the constructor.
        /// </summary>
        public bool CheckChanges { get; }
    }

    /// <summary>
    /// The EF Core model: every DomainObject class of this library, table (or view) and columns named as the class and
    /// its properties; a reference X with a property X_Id is joined on that column.
    /// </summary>
    public class DaldeNiaContext : DbContext
    {
        /// <summary>
        /// Entities read from SQL views of this module's own tables.
        /// </summary>
        public static readonly string[] Views =
        {
            "EPGUStatementView", "EPGUSentStatementView", "EPGUCarRegistrationStatementView", "EPGUCheckupCarView",
            "EPGUInspectorateMappingViewNew"
        };

        static DaldeNiaContext()
        {
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }

        public static string ConnectionString =>
            Environment.GetEnvironmentVariable("DALDENIA_DB")
            ?? "Host=localhost;Database=daldenia;Username=daldenia;Password=daldenia";

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseNpgsql(ConnectionString);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            var types = typeof(DaldeNiaContext).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && typeof(DomainObject).IsAssignableFrom(t)).ToList();
            foreach (var type in types)
            {
                if (Views.Contains(type.Name))
                {
                    modelBuilder.Entity(type).ToView(type.Name);
                }
                else
                {
                    modelBuilder.Entity(type).ToTable(type.Name);
                }
            }
            foreach (var type in types)
            {
                foreach (var navigation in type.GetProperties().Where(p => types.Contains(p.PropertyType)))
                {
                    var foreignKey = type.GetProperty(navigation.Name + "_Id");
                    if (foreignKey == null)
                    {
                        continue;
                    }
                    var inverse = navigation.PropertyType.GetProperties()
                        .Where(p => typeof(IEnumerable<>).MakeGenericType(type).IsAssignableFrom(p.PropertyType))
                        .Select(p => p.Name).ToList();
                    modelBuilder.Entity(type).HasOne(navigation.PropertyType, navigation.Name)
                        .WithMany(inverse.Count == 1 ? inverse[0] : null)
                        .HasForeignKey(foreignKey.Name);
                }
            }
        }
    }
}
