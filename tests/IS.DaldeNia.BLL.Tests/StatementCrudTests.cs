/*
 * Exercises the CRUD BLLs for reference data and statements, and the rights validators that guard
 * them. Writes are checked by reading back, often in a new UnitOfWork. Refusals are produced by
 * signing in another inspector with SignIn, and a new context then confirms that the table did not
 * change. Default list orders are compared with an explicit SortingValue to show that a caller's
 * sort replaces the default. A generic helper runs the same round trip, by id and by portal id,
 * for every statement kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.BLL;
using IS.DaldeNia.BLL.EPGU;
using IS.DaldeNia.BLL.EPGU.Validate;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.Infrastructure.Enum;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.BLL.Tests
{
    /// <summary>
    /// Reference data and statements: listing, preparing, saving, deleting and the rights checks on them.
    /// </summary>
    public class StatementCrudTests : TestDb
    {
        /// <summary>
        /// Both rows of the mapping theory expect this same text, so the two refusal conditions
        /// cannot be told apart by message.
        /// </summary>
        private const string MappingRefused = "Отсутствуют права на добавление, редактирование и удаление записей";
        /// <summary>
        /// Holding this role grants statement editing when neither inspectorate on the statement
        /// matches the inspector's.
        /// </summary>
        private const string EditRole = "ГТН_ПГУ_Редактирование_Портальных_Заявлений";

        [Fact]
        public void ServiceGroupsAreListedPreparedSavedAndDeleted()
        {
            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUServiceGroupBLL(Current.UserRights, uow);
                // GetItemForCreate with a plain CreateParam returns a blank group; Save returns
                // the stored entity with its new id.
                var item = bll.GetItemForCreate(new CreateParam());
                item.Name = "Регистрация";
                var id = bll.Save(item).Id;
                // A detached object carrying an existing Id updates that row instead of inserting
                // one; GetAll afterwards still holds a single item.
                bll.Save(new EPGUServiceGroup { Id = id, Name = "Регистрация техники" });
                Assert.Equal("Регистрация техники", bll.GetById(id).Name);
                // GetAll accepts a null query parameter and then returns every row.
                Assert.Equal(id, Assert.IsType<EPGUServiceGroup>(Assert.Single(bll.GetAll(null))).Id);
                bll.Delete(id);
                Assert.Empty(bll.GetAll(null));
            }
        }

        [Fact]
        public void ServiceGroupSaveAndDeleteByAnotherInspectorAreRefused()
        {
            var group = new EPGUServiceGroup { Name = "Осмотр" };
            Store(group);
            // The rest of the test runs as an inspector of inspectorate 002 that is not the main
            // one (the first argument is false).
            SignIn(false, "002");
            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUServiceGroupBLL(Current.UserRights, uow);
                var message = "Изменения доступны только инспекторам главной инспекции";
                // Save and Delete are both refused with the same text.
                Assert.Equal(message, Assert.ThrowsAny<Exception>(() => bll.Save(new EPGUServiceGroup { Id = group.Id, Name = "Другое" })).Message);
                Assert.Equal(message, Assert.ThrowsAny<Exception>(() => bll.Delete(group.Id)).Message);
            }
            using (var uow = new UnitOfWork(false))
            {
                // The name is unchanged, so the refusal happened before anything was written.
                Assert.Equal("Осмотр", uow.Context.Set<EPGUServiceGroup>().Single().Name);
            }
        }

        [Fact]
        public void InspectorateMappingsAreListedFromTheViewAndWrittenToTheTable()
        {
            using (var uow = new UnitOfWork(false))
            {
                // The third argument is the flag that the theory below passes as isUsed.
                var bll = new EPGUInspectorateMappingBLL(Current.UserRights, uow, true);
                var id = bll.Save(new EPGUInspectorateMapping { EPGUOfficeCode = "77001", Inspectorate_Id = Current.Inspectorate.Id }).Id;
                // Save writes the EPGUInspectorateMapping table while GetAll reads the
                // EPGUInspectorateMappingViewNew view, which adds the inspectorate's code and
                // name. "001" and its name belong to the default signed-in inspectorate.
                var row = Assert.IsType<EPGUInspectorateMappingViewNew>(Assert.Single(bll.GetAll(null)));
                Assert.Equal((id, "77001", "001", "Инспекция 001"), (row.Id, row.EPGUOfficeCode, row.InspectorateCode, row.InspectorateName));
                bll.Delete(id);
                Assert.Empty(bll.GetAll(null));
            }
        }

        /// <summary>
        /// One row is the main inspectorate with the flag off; the other is a non-main inspectorate
        /// with the flag on. Both are refused, so a save needs both conditions; the previous test,
        /// with the default inspector and the flag set, is the granted case.
        /// </summary>
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void InspectorateMappingIsSavedOnlyByTheMainInspectorateWhileInUse(bool main, bool isUsed)
        {
            SignIn(main, "002");
            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUInspectorateMappingBLL(Current.UserRights, uow, isUsed);
                var item = new EPGUInspectorateMapping { EPGUOfficeCode = "77001", Inspectorate_Id = Current.Inspectorate.Id };
                Assert.Equal(MappingRefused, Assert.ThrowsAny<Exception>(() => bll.Save(item)).Message);
            }
            using (var uow = new UnitOfWork(false))
            {
                Assert.Empty(uow.Context.Set<EPGUInspectorateMapping>().ToList());
            }
        }

        [Fact]
        public void InspectorateMappingCheckThrowsForAnItemThatIsNotAMapping()
        {
            // The validator is built directly and checks the item's type before any rights.
            // Assert.Throws requires exactly Exception, not a subclass.
            var check = new EPGUInspectorateMappingValidateRightItem(true);
            var error = Assert.Throws<Exception>(() => check.CheckInspectorateCRUDRights(Current.Inspector, new EPGUServiceGroup(), out _));
            Assert.Equal("Объект для проверки прав не является типом EPGUInspectorateMapping", error.Message);
        }

        [Fact]
        public void SchedulePlacesAreListedByInspectorateUnlessTheCallerSorts()
        {
            var second = new Inspectorate { Code = "002" };
            var third = new Inspectorate { Code = "003" };
            Store(second, third);
            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUSchedulePlaceBLL(Current.UserRights, uow);
                // Places are saved for third, current and second, so the id order differs from the
                // inspectorate order the default listing uses.
                var ids = new[] { third.Id, Current.Inspectorate.Id, second.Id }
                    .Select(x => bll.Save(new SchedulePlace { Inspectorate_Id = x }).Id).ToList();
                Assert.Equal(new[] { Current.Inspectorate.Id, second.Id, third.Id }, bll.GetAll(null).Cast<SchedulePlace>().Select(x => x.Inspectorate_Id));
                var byIdDesc = new BaseQueryParam { SortingValue = new SortingValue("Id", OrderType.DESC) };
                // An explicit sort by Id descending replaces the default and returns the ids in
                // reverse save order.
                Assert.Equal(ids.AsEnumerable().Reverse(), bll.GetAll(byIdDesc).Cast<SchedulePlace>().Select(x => x.Id));
                bll.Delete(ids[0]);
                // ids[0] is third's place; after deleting it the remaining two keep the default
                // inspectorate order.
                Assert.Equal(new[] { Current.Inspectorate.Id, second.Id }, bll.GetAll(null).Cast<SchedulePlace>().Select(x => x.Inspectorate_Id));
            }
        }

        [Fact]
        public void SentStatementsRegisterListsTheNewestFirstUnlessTheCallerSorts()
        {
            var group = new EPGUServiceGroup { Name = "Регистрация" };
            Store(group);
            // Days are created in the order 3, 1, 2, so insertion order matches neither sort order
            // checked below.
            Store(new[] { 3, 1, 2 }.Select(d => new EPGUSentStatement
            {
                PguId = "P" + d, CreateDate = new DateTime(2024, 1, d), Inspectorate_Id = Current.Inspectorate.Id, EPGUServiceGroup_Id = group.Id
            }).ToArray());
            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUSentStatementViewBLL(Current.UserRights, uow);
                var rows = bll.GetAll(null).Cast<EPGUSentStatementView>().ToList();
                // By default the register lists the newest CreateDate first.
                Assert.Equal(new[] { "P3", "P2", "P1" }, rows.Select(x => x.PguId));
                // The view joins in the service group name and the inspectorate name.
                Assert.Equal(("Регистрация", "Инспекция 001"), (rows[0].EPGUServiceGroupName, rows[0].InspectorateName));
                // This type is fully qualified because only the Platform ParamQuery namespace is
                // imported at the top.
                var oldestFirst = new Core.Data.Infrastructure.ParamQuery.RegisterQueryParam { SortingValue = new SortingValue("CreateDate", OrderType.Asc) };
                Assert.Equal(new[] { "P1", "P2", "P3" }, bll.GetAll(oldestFirst).Cast<EPGUSentStatementView>().Select(x => x.PguId));
            }
        }

        [Fact]
        public void StatementsOfEveryKindAreSavedAndFoundByIdAndPortalId()
        {
            // The statement is saved with two cars, which are read back through its navigation;
            // OrderBy makes the check independent of load order.
            var registration = SaveAndFind(u => new EPGUCarRegistrationStatementBLL(Current.UserRights, u), new EPGUCarRegistrationStatement
            {
                PguId = "R1", EPGURegistrationCar = new List<EPGURegistrationCar> { new EPGURegistrationCar { Grz = "1111АА77" }, new EPGURegistrationCar { Grz = "2222АА77" } }
            });
            Assert.Equal(new[] { "1111АА77", "2222АА77" }, registration.EPGURegistrationCar.Select(x => x.Grz).OrderBy(x => x));
            var checkup = SaveAndFind(u => new EPGUCarCheckupStatementBLL(Current.UserRights, u), new EPGUCarCheckupStatement
            {
                PguId = "C1", EPGUCheckupCar = new List<EPGUCheckupCar> { new EPGUCheckupCar { Grz = "3333АА77" } }
            });
            Assert.Equal("3333АА77", Assert.Single(checkup.EPGUCheckupCar).Grz);
            // The remaining kinds only need to pass the save-and-find round trip in SaveAndFind.
            SaveAndFind(u => new EPGUCertificateIssueStatementBLL(Current.UserRights, u), new EPGUCertificateIssueStatement { PguId = "S1" });
            SaveAndFind(u => new EPGUAttractionStatementBLL(Current.UserRights, u), new EPGUAttractionStatement { PguId = "A1" });
            SaveAndFind(u => new EPGUEducationLicenseStatementBLL(Current.UserRights, u), new EPGUEducationLicenseStatement { PguId = "E1" });
            SaveAndFind(u => new EPGUTechnicalEstimationBLL(Current.UserRights, u), new EPGUTechnicalEstimation { PguId = "T1" });
            SaveAndFind(u => new EPGUPretentionComissionBLL(Current.UserRights, u), new EPGUPretentionComission { PguId = "K1" });
            SaveAndFind(u => new EPGUTempCertificateIssueStatementBLL(Current.UserRights, u), new EPGUTempCertificateIssueStatement { PguId = "V1" });
            SaveAndFind(u => new EPGUTimeResolutionIssueStatementBLL(Current.UserRights, u), new EPGUTimeResolutionIssueStatement { PguId = "Z1" });
            SaveAndFind(u => new EPGUIssueBlankToManufacturerBLL(Current.UserRights, u), new EPGUIssueBlankToManufacturer { PguId = "B1" });
            SaveAndFind(u => new EPGUMortgageStatementBLL(Current.UserRights, u), new EPGUMortgageStatement { PguId = "M1" });

            using (var uow = new UnitOfWork(false))
            {
                // This view covers only registration statements, so "C1", a checkup statement, is
                // not found and yields null.
                var bll = new EPGUCarRegistrationViewStatementBLL(Current.UserRights, uow);
                Assert.Equal("R1", bll.GetById(registration.Id).PguId);
                Assert.Equal(registration.Id, bll.GetByPguId("R1").Id);
                Assert.Null(bll.GetByPguId("C1"));
            }
        }

        /// <summary>
        /// Saves the statement through its BLL, then reads it back by id and by portal id in a new unit of work.
        /// </summary>
        private static T SaveAndFind<T>(Func<UnitOfWork, EPGUStatementBLL<T>> newBll, T statement) where T : DomainObject, new()
        {
            // PguId is read by reflection because the constraint only guarantees DomainObject. If
            // T has no such property, GetProperty returns null and the GetValue call throws.
            var pguId = (string)typeof(T).GetProperty("PguId").GetValue(statement);
            long id;
            using (var uow = new UnitOfWork(false))
            {
                // Saving in its own unit of work makes the lookups below run on a new context.
                id = newBll(uow).Save(statement).Id;
            }
            using (var uow = new UnitOfWork(false))
            {
                var bll = newBll(uow);
                var found = bll.GetByPguId(pguId);
                Assert.Equal(id, found.Id);
                // Assert.Same shows that, within one unit of work, the lookups by portal id and by
                // id return the same tracked instance.
                Assert.Same(found, bll.GetById(id));
                return found;
            }
        }

        /// <summary>
        /// Rows 1 and 2 grant the inspector of 001 because the statement's Inspectorate or its
        /// CreatedInspectorate matches 001. Row 3 grants through EditRole although neither matches.
        /// Row 4 shows that any other role does not.
        /// </summary>
        [Theory]
        [InlineData("001", "002", null, true)]
        [InlineData("002", "001", null, true)]
        [InlineData("002", "002", EditRole, true)]
        [InlineData("002", "002", "ГТН_Другая_Роль", false)]
        public void StatementEditIsGrantedByInspectorateCreatorOrRole(string inspectorate, string createdInspectorate, string role, bool granted)
        {
            // With no role the default inspector of 001 is used; otherwise a non-main inspector of
            // 001 holding the given role is signed in.
            var inspector = role == null ? Current.Inspector : SignIn(false, "001", role);
            var statement = new EPGUCarRegistrationStatement { Inspectorate = inspectorate, CreatedInspectorate = createdInspectorate };
            Assert.Equal(granted, new AllEPGUStatementValidateRightItem().CheckInspectorateCRUDRights(inspector, statement, out _));
        }

        [Fact]
        public void StatementEditCheckThrowsForAnItemThatIsNotAStatement()
        {
            // A non-statement item fails the type check before any rights are evaluated, with
            // exactly Exception thrown.
            var error = Assert.Throws<Exception>(() => new AllEPGUStatementValidateRightItem().CheckInspectorateCRUDRights(Current.Inspector, new EPGUServiceGroup(), out _));
            Assert.Equal("Объект проверки прав не является IEPGUStatement", error.Message);
        }
    }
}
