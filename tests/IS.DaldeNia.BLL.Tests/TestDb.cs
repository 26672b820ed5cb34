using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IS.DaldeNia.BLL.Tests
{
    /// <summary>
    /// Base of the database tests: they run in their own database daldenia_test (on the server that DALDENIA_DB
    /// names), every table is emptied and an inspector of the main inspectorate signs in.
    /// </summary>
    public abstract class TestDb
    {
        static TestDb()
        {
            Environment.SetEnvironmentVariable("DALDENIA_DB",
                new NpgsqlConnectionStringBuilder(DaldeNiaContext.ConnectionString) { Database = "daldenia_test" }.ConnectionString);
        }

        protected TestDb()
        {
            using (var uow = new UnitOfWork())
            {
                var tables = uow.Context.Model.GetEntityTypes().Select(t => t.GetTableName()).Where(t => t != null);
                uow.Context.Database.ExecuteSqlRaw("TRUNCATE " + string.Join(", ", tables.Select(t => "\"" + t + "\"")) + " RESTART IDENTITY CASCADE");
            }
            SignIn(true);
        }

        /// <summary>
        /// Stores an inspectorate and its inspector and makes them the signed-in user.
        /// </summary>
        protected static Inspector SignIn(bool mainInspectorate, string code = "001", params string[] roles)
        {
            using (var uow = new UnitOfWork())
            {
                var inspector = new Inspector
                {
                    FullName = "Иванов Иван Иванович", InitialsName = "И.И. Иванов", Post = "Инспектор",
                    Inspectorate = new Inspectorate { Code = code, Name = "Инспекция " + code, IsMain = mainInspectorate },
                    InspectorRole = roles.Select(r => new InspectorRole { Role = new Role { Name = r } }).ToList()
                };
                uow.Context.Add(inspector);
                uow.SaveChanges();
                Current.Inspector = inspector;
                Current.Inspectorate = inspector.Inspectorate;
                Current.UserRights = new List<UserRights>();
                return inspector;
            }
        }

        /// <summary>
        /// Stores the given rows in one unit of work.
        /// </summary>
        protected static void Store(params object[] rows)
        {
            using (var uow = new UnitOfWork())
            {
                uow.Context.AddRange(rows);
                uow.SaveChanges();
            }
        }
    }
}
