/*
 * Tests the status rules for portal statements. It covers the view that pairs each statement with
 * its newest status, lookups by status code, reason and day, changing a status date and deleting a
 * status. It also covers region-dependent rule objects returned by factories for completion,
 * refusal, end status, status changes, status creation, attaching operations and SMS notices. The
 * constructor seeds the reference data these rules read. Service types map a ServiceCode to a
 * ServiceGroup. Status types map a status id to a code, with ids 1 and 2 sharing code 1052 and
 * differing only by ReasonCode 5. Regions are passed as bytes, and the same code can give
 * different answers in different regions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using IS.DaldeNia.BLL.EPGU;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.BLL.Tests
{
    public class StatusRuleTests : TestDb
    {
        /// <summary>
        /// The stored name of status type 9, also reused to test refusal detection by name.
        /// </summary>
        private const string Refusal = "Отказ в предоставлении услуги";

        /// <summary>
        /// xUnit creates a new instance for every test, so this seeding runs before each one.
        /// </summary>
        public StatusRuleTests()
        {
            Store(
                new EPGUServiceType { ServiceCode = "CarRegistrationMain", RegionCode = 77, ServiceGroup = 1 },
                new EPGUServiceType { ServiceCode = "CarCheckup", RegionCode = 77, ServiceGroup = 2 },
                new EPGUServiceType { ServiceCode = "Attraction", RegionCode = 48, ServiceGroup = 11 },
                new EPGUStatementStatusType { Id = 1, Name = "Принято", Code = 1052 },
                new EPGUStatementStatusType { Id = 2, Name = "Принято с причиной", Code = 1052, ReasonCode = 5 },
                new EPGUStatementStatusType { Id = 3, Name = "Услуга оказана", Code = 1075 },
                new EPGUStatementStatusType { Id = 9, Name = Refusal, Code = 1030 },
                new EPGUStatementStatusType { Id = 10, Name = "Частично", Code = 1086 },
                new EPGUStatementStatusType { Id = 11, Name = "Прочее", Code = 1090 });
        }

        private static EPGUStatementViewBLL ViewBLL(UnitOfWork uow)
        {
            return new EPGUStatementViewBLL(Current.UserRights, uow);
        }

        private static EPGUStatementStatus Status(string pguId, long code, DateTime date)
        {
            // Object_Id holds the portal id, so a status is tied to its statement by PguId rather
            // than by primary key.
            return new EPGUStatementStatus { Object_Id = pguId, StatusCode = code, StatusChangeDate = date, Note = "Причина" };
        }

        /// <summary>
        /// withOperation fills the car's Operation_Id, which the view exposes as HasOperation. The
        /// identity document fields feed GetPersonIdentityById.
        /// </summary>
        private static EPGUCarRegistrationStatement Registration(string pguId, bool withOperation)
        {
            return new EPGUCarRegistrationStatement
            {
                PguId = pguId, ServiceCode = "CarRegistrationMain", StatementDate = new DateTime(2024, 3, 1),
                PhysicalIdentityDocumentType = 21, PhysicalIdentityDocumentNumber = "42 05 123456",
                EPGURegistrationCar = new List<EPGURegistrationCar> { new EPGURegistrationCar { Operation_Id = withOperation ? 10 : null } }
            };
        }

        [Fact]
        public void ViewShowsEveryStatementOnceWithItsNewestStatus()
        {
            // p1 gets two statuses on different days. p2, a checkup statement, has no registration
            // car, so its HasOperation stays null.
            Store(Registration("p1", true), new EPGUCarCheckupStatement { PguId = "p2", ServiceCode = "CarCheckup" },
                Status("p1", 1, DateTime.Today.AddDays(-1)), Status("p1", 3, DateTime.Today), Status("p2", 9, DateTime.Today));

            using (var uow = new UnitOfWork(false))
            {
                var registration = ViewBLL(uow).GetByPguId("p1");
                // ServiceGroup 1 comes from the CarRegistrationMain service type. Status 3, not 1,
                // is shown because it is the newest, and its name and code come from status type
                // 3.
                Assert.Equal((1L, 3L, "Услуга оказана", 1075, true), (registration.ServiceGroup, registration.StatusCode, registration.StatusName,
                    registration.StatusTypeCode, registration.HasOperation));
                var checkup = ViewBLL(uow).GetByPguId("p2");
                Assert.Equal((2L, 9L, (bool?)null), (checkup.ServiceGroup, checkup.StatusCode, checkup.HasOperation));
                // Two rows exist, one per statement, although p1 has two statuses.
                Assert.Equal(2, uow.Context.Set<EPGUStatementView>().Count());
            }
        }

        [Fact]
        public void StatementsAreFoundByPortalCodeReasonAndPrefixAndByStatusesSetToday()
        {
            // p1 is set yesterday, p2 later today, and p3 today with type 2, which carries reason
            // 5.
            Store(Registration("p1", false), Registration("p2", false), Registration("p3", false),
                Status("p1", 1, DateTime.Today.AddDays(-1)), Status("p2", 1, DateTime.Today.AddHours(1)), Status("p3", 2, DateTime.Today));

            using (var uow = new UnitOfWork(false))
            {
                // Asking for code 1052 with no reason returns p1 and p2 but not p3, whose type has
                // a reason code.
                Assert.Equal(new[] { "p1", "p2" }, ViewBLL(uow).GetEPGUStatementViewsByStatusCode(1052).Select(x => x.PguId).OrderBy(x => x));
                // With reason 5 only p3 matches.
                Assert.Equal("p3", Assert.Single(ViewBLL(uow).GetEPGUStatementViewsByStatusCode(1052, 5)).PguId);
                // The by-date lookup counts only statuses dated today, including later hours, so
                // p1 from yesterday drops out and p3 is excluded by its reason.
                Assert.Equal("p2", Assert.Single(ViewBLL(uow).GetEPGUStatementViewsByStatusCodeAndDate(1052)).PguId);
            }
        }

        [Fact]
        public void PersonIdentityIsBuiltByThePatternOfOption221()
        {
            // Option 221 holds the format pattern filled with the statement's identity data.
            Store(Registration("p1", false), new RegionOption { Id = 221, ValueData = "1{0}{1}{2}" });

            using (var uow = new UnitOfWork(false))
            {
                // A blank id gives an empty result rather than an error.
                Assert.Empty(ViewBLL(uow).GetPersonIdentityById(" "));
                // The leading 1 is followed by document type 21 and the document number with its
                // spaces removed; the trailing digits fill {2}.
                Assert.Equal(new[] { "1214205123456643" }, ViewBLL(uow).GetPersonIdentityById("p1"));
            }
        }

        [Fact]
        public void StatusDateIsChangedAndStatusIsDeletedOnSave()
        {
            var older = Status("p1", 1, DateTime.Today.AddDays(-2));
            var newer = Status("p1", 3, DateTime.Today.AddDays(-1));
            Store(Registration("p1", false), older, newer);

            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUStatementStatusBLL(Current.UserRights, uow);
                // ChangeDate returns null on success, and a message when the status id does not
                // belong to the given portal id.
                Assert.Null(bll.ChangeDate("p1", older.Id, DateTime.Today));
                Assert.Equal("Статус не найден.", bll.ChangeDate("p2", newer.Id, DateTime.Today));
            }
            using (var uow = new UnitOfWork(false))
            {
                // After its date moves to today, the older status is the newest, so the view now
                // shows code 1.
                Assert.Equal(1L, ViewBLL(uow).GetByPguId("p1").StatusCode);
                var bll = new EPGUStatementStatusBLL(Current.UserRights, uow);
                // The same null-or-message contract applies to deletion, and the refused call
                // leaves the other status in place.
                Assert.Null(bll.DeleteStatus("p1", older.Id));
                Assert.Equal("Статус не найден.", bll.DeleteStatus("p2", newer.Id));
            }
            using (var uow = new UnitOfWork(false))
            {
                // After deleting status 1 the view falls back to status 3, the only one left.
                Assert.Equal(3L, ViewBLL(uow).GetByPguId("p1").StatusCode);
                Assert.Single(uow.Context.Set<EPGUStatementStatus>().ToList());
            }
        }

        /// <summary>
        /// Refusal is recognised by code 4 or 9, by order number 100, or by the name Refusal. Code
        /// 1 alone is not a refusal, nor is code 3 with order 99 and a completion name.
        /// </summary>
        [Theory]
        [InlineData(4L, null, null, true)]
        [InlineData(1L, 100, null, true)]
        [InlineData(1L, null, Refusal, true)]
        [InlineData(9L, null, null, true)]
        [InlineData(1L, null, null, false)]
        [InlineData(3L, 99, "Услуга оказана", false)]
        public void RefusalIsRecognisedByCodeOrderNumberOrName(long code, int? orderNumber, string name, bool refusal)
        {
            using (var uow = new UnitOfWork(false))
            {
                Assert.Equal(refusal, ViewBLL(uow).CheckFailureStatus(code, orderNumber, name));
            }
        }

        /// <summary>
        /// Code 3 completes in any region and code 5 completes by the name "Исполнено". Code 31
        /// completes only in region 50, code 77 only in region 48, and code 1 never.
        /// </summary>
        [Theory]
        [InlineData(31L, null, 50, true)]
        [InlineData(31L, null, 48, false)]
        [InlineData(77L, null, 48, true)]
        [InlineData(77L, null, 50, false)]
        [InlineData(5L, "Исполнено", 50, true)]
        [InlineData(3L, null, 50, true)]
        [InlineData(1L, null, 48, false)]
        public void CompletionDependsOnCodeRegionAndName(long code, string name, int? region, bool complete)
        {
            using (var uow = new UnitOfWork(false))
            {
                Assert.Equal(complete, ViewBLL(uow).CheckCompleteStatus(code, name, (byte?)region));
            }
        }

        /// <summary>
        /// An end status is a completion or a refusal, and code 88 counts only when paid. Each row
        /// checks that the raw overload and the view overload agree.
        /// </summary>
        [Theory]
        [InlineData(77L, 48, false, true)]
        [InlineData(77L, 50, false, false)]
        [InlineData(88L, 48, true, true)]
        [InlineData(88L, 48, false, false)]
        [InlineData(9L, 48, false, true)]
        [InlineData(3L, 48, true, true)]
        [InlineData(1L, 48, true, false)]
        public void EndStatusIsCompletionRefusalOr88WhenPaid(long code, int region, bool paid, bool end)
        {
            using (var uow = new UnitOfWork(false))
            {
                Assert.Equal(end, ViewBLL(uow).CheckEndStatus(code, null, (byte)region, null, paid));
                Assert.Equal(end, ViewBLL(uow).CheckEndStatus(new EPGUStatementView { StatusCode = code }, (byte)region, paid));
            }
        }

        [Fact]
        public void MissingStatementIsNotInAnEndStatus()
        {
            using (var uow = new UnitOfWork(false))
            {
                // A null view is never in an end status, even in region 48 with paid set.
                Assert.False(ViewBLL(uow).CheckEndStatus(null, 48, true));
            }
        }

        /// <summary>
        /// A status may change only when HasOperation is true and the current code is not an end
        /// status; here 3 is a completion and 9 a refusal.
        /// </summary>
        [Theory]
        [InlineData(true, 1L, true)]
        [InlineData(false, 1L, false)]
        [InlineData(true, 3L, false)]
        [InlineData(true, 9L, false)]
        public void StatusMayChangeOnlyWithOperationAndBeforeTheEnd(bool? hasOperation, long code, bool allowed)
        {
            using (var uow = new UnitOfWork(false))
            {
                Assert.Equal(allowed, ViewBLL(uow).CheckCanChangeStatus(hasOperation, code, 48));
            }
        }

        [Fact]
        public void StoredStatementMayChangeStatusOnlyWhenItExistsAndHasAnOperation()
        {
            // Both statements have status 1, but only p1 has an operation; a portal id with no
            // statement also gives false.
            Store(Registration("p1", true), Registration("p2", false), Status("p1", 1, DateTime.Today), Status("p2", 1, DateTime.Today));

            using (var uow = new UnitOfWork(false))
            {
                Assert.True(ViewBLL(uow).CanChangeStatus("p1", 48));
                Assert.False(ViewBLL(uow).CanChangeStatus("p2", 48));
                Assert.False(ViewBLL(uow).CanChangeStatus("missing", 48));
            }
        }

        /// <summary>
        /// In region 77 with option 370 set to "1", p1, at status 1 (code 1052) and with no
        /// operation, cannot get types 3 or 10 but can get 11. Option "0" lifts the rule, region 48
        /// never applies it, and p2, which has an operation, always passes.
        /// </summary>
        [Theory]
        [InlineData(77, "1", 3L, false)]
        [InlineData(77, "1", 10L, false)]
        [InlineData(77, "1", 11L, true)]
        [InlineData(77, "0", 3L, true)]
        [InlineData(48, "1", 3L, true)]
        public void MoscowRefusesResultWhileStatus1052HasNoOperation(int region, string option, long newType, bool allowed)
        {
            Store(Registration("p1", false), Registration("p2", true), Status("p1", 1, DateTime.Today), Status("p2", 1, DateTime.Today),
                new RegionOption { Id = 370, ValueData = option });

            // The factory receives only the region, and the check it returns reads the stored data
            // itself, with no unit of work passed in.
            var check = new CheckCanCreateStatusFactory((byte)region).GetCheck();
            Assert.Equal(allowed, check.CanCreateStatus(newType, "p1", out var message));
            Assert.Equal(allowed ? null : "Не была создана операция в статусе 1052 \"Формирование результата\"", message);
            Assert.True(check.CanCreateStatus(newType, "p2", out message));
        }

        [Theory]
        [InlineData(48, 1L, "Операция по данному заявлению была создана ранее.")]
        [InlineData(48, 2L, null)]
        [InlineData(50, 1L, "Операция по данному заявлению была создана ранее.")]
        [InlineData(50, 2L, null)]
        [InlineData(77, 1L, null)]
        [InlineData(77, 11L, "Операция по данному заявлению была создана ранее.")]
        public void StatementWithOperationIsAttachedAgainOnlyInAllowedGroups(int region, long group, string message)
        {
            // The message is expected only when the statement already has an operation and its
            // group is not among those allowed to attach again: groups 1 and 11 in regions 48 and
            // 50, and group 11 in region 77.
            var check = new CheckBeforeAttachOperationFactory((byte)region).GetAllowAttach();
            Assert.Equal(message, check.IsStatementCorrectForAttach(new EPGUStatementView { ServiceGroup = group, HasOperation = true }));
            // Without an existing operation, attaching is always allowed.
            Assert.Null(check.IsStatementCorrectForAttach(new EPGUStatementView { ServiceGroup = 11, HasOperation = false }));
        }

        [Theory]
        [InlineData(48, 3L, "Принято", true)]
        [InlineData(48, 1L, "Принято", false)]
        [InlineData(48, null, null, false)]
        [InlineData(50, null, null, true)]
        [InlineData(77, 1L, "Принято", true)]
        public void StatusFitsForAttachInDefaultRegionsOnlyWhenComplete(int region, long? typeId, string name, bool fits)
        {
            var type = typeId.HasValue ? new EPGUStatementStatusType { Id = typeId.Value, Name = name } : null;
            // Region 48 accepts only the completed type 3 and rejects a missing type. Region 50
            // accepts even null, and region 77 accepts type 1.
            Assert.Equal(fits, new CheckBeforeAttachOperationFactory((byte)region).GetAllowAttach().IsStatusCorrectForAttach(type));
        }

        [Theory]
        [InlineData(48, "+79001234567", true)]
        [InlineData(48, null, false)]
        [InlineData(77, "+79001234567", false)]
        public void LipetskQueuesStatusSmsOnlyWhenThePhoneIsKnown(int region, string phone, bool sent)
        {
            var status = Status("p1", 3, DateTime.Today);
            Store(new EPGUAttractionStatement { PguId = "p1", ServiceCode = "Attraction", StatementDate = new DateTime(2024, 3, 1), PhysicalPhone = phone, MFCCorrect = true }, status);

            // The sender returns true in every row, including when nothing is queued.
            Assert.True(new SendStatusNotificationFactory((byte)region).GetSender().SendStatusNotification(status));

            using (var uow = new UnitOfWork(false))
            {
                var questions = uow.Context.Set<SMEVQuestion>().ToList();
                Assert.Equal(sent, questions.Count == 1);
                if (sent)
                {
                    // The payload takes the statement number and date from the statement,
                    // IsFromMfc from MFCCorrect, and StatusTypeId from the status code 3.
                    var sms = JsonSerializer.Deserialize<EPGUStatementStatusForSMSDTO>(questions[0].Payload);
                    Assert.Equal((status.Id, "p1", phone, new DateTime(2024, 3, 1), true, 3L),
                        (sms.Id, sms.StatementNumber, sms.PhoneForSMS, sms.StatementDate.Value, sms.IsFromMfc.Value, sms.StatusTypeId.Value));
                }
            }
        }
    }
}
