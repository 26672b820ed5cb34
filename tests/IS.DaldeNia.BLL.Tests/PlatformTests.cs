using System;
using System.Linq;
using IS.DaldeNia.BLL.EPGU;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.BLL.Tests
{
    public class PlatformTests : TestDb
    {
        [Fact]
        public void ServiceGroupIsSavedOnlyByAnInspectorOfTheMainInspectorate()
        {
            using (var uow = new UnitOfWork(false))
            {
                var id = new EPGUServiceGroupBLL(Current.UserRights, uow).Save(new EPGUServiceGroup { Name = "Регистрация" }).Id;
                Assert.Equal("Регистрация", new EPGUServiceGroupBLL(Current.UserRights, new UnitOfWork(false)).GetById(id).Name);
            }

            SignIn(false, "002");
            using (var uow = new UnitOfWork(false))
            {
                var error = Assert.ThrowsAny<Exception>(() => new EPGUServiceGroupBLL(Current.UserRights, uow).Save(new EPGUServiceGroup { Name = "Осмотр" }));
                Assert.Equal("Изменения доступны только инспекторам главной инспекции", error.Message);
            }
            using (var uow = new UnitOfWork(false))
            {
                Assert.Single(uow.Context.Set<EPGUServiceGroup>().ToList());
            }
        }
    }
}
