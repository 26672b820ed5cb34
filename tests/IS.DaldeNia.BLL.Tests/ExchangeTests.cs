/*
 * Exercises the exchange layer against a test database. It covers the sent-statement records,
 * which track each statement's send to the portal through its create and update states. It also
 * covers replies to the deprivation check, payment binding, prevention notice timestamps, slot
 * prebooking and the yearly registry counter. Each test seeds rows through Store, acts through a
 * fresh UnitOfWork and reads results back through another, so asserts see only what reached the
 * database. Tests that pass a null unit of work change records only in memory, which shows those
 * methods need no database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.BLL.EPGU;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts.EPGU;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.BLL.Tests
{
    public class ExchangeTests : TestDb
    {
        /// <summary>
        /// Every business object here is built with the current user's rights. The status-step
        /// tests pass null for the unit of work because they only change the record in memory.
        /// </summary>
        private static EPGUSentStatementBLL SentBLL(UnitOfWork uow) => new EPGUSentStatementBLL(Current.UserRights, uow);

        /// <summary>
        /// Seeds a sent record for the current inspectorate. PguId defaults to P1, and statement
        /// and group stay null unless a test needs them.
        /// </summary>
        private static EPGUSentStatement StoreSent(int? sendStatus, long? statementId = null, long? group = null, string pguId = "P1")
        {
            var sent = new EPGUSentStatement
            {
                PguId = pguId, Statement_Id = statementId, EPGUServiceGroup_Id = group,
                Inspectorate_Id = Current.Inspectorate.Id, SendStatus = sendStatus
            };
            Store(sent);
            return sent;
        }


        [Fact]
        public void CreateNewBuildsTheRecordWhichTheCallerSaves()
        {
            // Two service types share code S4 but differ by region and group. The expected group 4
            // proves CreateNew picks the type of region 76, not just any type with that code.
            Store(new EPGUServiceType { ServiceCode = "S4", RegionCode = 76, ServiceGroup = 4 },
                new EPGUServiceType { ServiceCode = "S4", RegionCode = 77, ServiceGroup = 2 });
            var statement = new EPGUCertificateIssueStatement { PguId = "P1", ServiceCode = "S4", Inspectorate = "001" };
            Store(statement);

            using (var uow = new UnitOfWork())
            {
                // CreateNew only adds the record to the unit of work. Without the SaveChanges
                // below, the read in the next unit of work would find nothing.
                SentBLL(uow).CreateNew(statement, 76);
                uow.SaveChanges();
            }
            using (var uow = new UnitOfWork())
            {
                // Single also checks that exactly one record was created.
                var sent = uow.Context.Set<EPGUSentStatement>().Single();
                Assert.Equal(statement.Id, sent.Statement_Id);
                Assert.Equal(4, sent.EPGUServiceGroup_Id);
                Assert.Equal("P1", sent.PguId);
                Assert.Equal(Current.Inspectorate.Id, sent.Inspectorate_Id);
            }
        }

        /// <summary>
        /// Region 78 has no S4 service type, and inspectorate 999 doesn't exist. Both failures are
        /// wrapped: the outer message names the method and the inner one carries the readable text.
        /// </summary>
        [Theory]
        [InlineData("S4", 78, "001", "В заявлении указан неизвестный код услуги: S4.")]
        [InlineData("S4", 76, "999", "Не найдена инспекция с кодом 999.")]
        public void CreateNewRefusesAnUnknownServiceCodeOrInspectorate(string serviceCode, int region, string inspectorate, string message)
        {
            Store(new EPGUServiceType { ServiceCode = "S4", RegionCode = 76, ServiceGroup = 4 });
            var statement = new EPGUCertificateIssueStatement { PguId = "P1", ServiceCode = serviceCode, Inspectorate = inspectorate };
            Store(statement);

            using (var uow = new UnitOfWork())
            {
                var error = Assert.Throws<ApplicationException>(() => SentBLL(uow).CreateNew(statement, region));
                Assert.Equal("CreateNew", error.Message);
                Assert.Equal(message, error.InnerException.Message);
                // Saving after the failure and still finding no rows shows that CreateNew added
                // nothing before it threw.
                uow.SaveChanges();
                Assert.Empty(uow.Context.Set<EPGUSentStatement>().ToList());
            }
        }

        [Fact]
        public void SendStepsPromoteTheStatusOnlyOnAcceptance()
        {
            var bll = SentBLL(null);
            var sent = new EPGUSentStatement { SMEVQuestion_Id = 1, MessageIdentifier = "old", ErrorText = "old" };

            // Preparing clears the leftovers of an earlier send and stamps the create date. The
            // status id 10 is held back and only becomes the last status when the create is
            // accepted.
            bll.PrepareCreateForSend(sent, 10);
            Assert.Null(sent.SMEVQuestion_Id);
            Assert.Null(sent.MessageIdentifier);
            Assert.Null(sent.ErrorText);
            Assert.NotNull(sent.CreateDate);
            bll.SetCreateSentStatus(sent, 5, "smev-1");
            Assert.Equal(StatementSendStatusConsts.CREATE_SENT, sent.SendStatus);
            Assert.Equal("smev-1", sent.MessageIdentifier);
            bll.SetCreateErrorStatus(sent, "ошибка");
            Assert.Equal((StatementSendStatusConsts.CREATE_ERROR, "ошибка"), (sent.SendStatus, sent.ErrorText));
            // A reject changes the send status but leaves the last status empty, since only
            // acceptance promotes it.
            bll.SetCreateRejectStatus(sent, "отказ");
            Assert.Equal(StatementSendStatusConsts.CREATE_REJECT, sent.SendStatus);
            Assert.Null(sent.LastEPGUStatementStatus_Id);
            // A blank account identifier still accepts, and the held-back 10 becomes the last
            // status.
            bll.SetCreateAcceptStatus(sent, " ");
            Assert.Equal((StatementSendStatusConsts.CREATE_ACCEPT, 10L), (sent.SendStatus, sent.LastEPGUStatementStatus_Id));

            // Preparing an update without a status id is refused, with the method name as the
            // exception message.
            Assert.Equal("PrepareUpdateForSend", Assert.Throws<ApplicationException>(() => bll.PrepareUpdateForSend(sent, null)).Message);
            bll.PrepareUpdateForSend(sent, 11);
            Assert.NotNull(sent.UpdateDate);
            bll.SetUpdateSentStatus(sent, 6, "smev-2");
            Assert.Equal((StatementSendStatusConsts.UPDATE_SENT, 6L), (sent.SendStatus, sent.SMEVQuestion_Id));
            bll.SetUpdateErrorStatus(sent, "ошибка");
            Assert.Equal(StatementSendStatusConsts.UPDATE_ERROR, sent.SendStatus);
            // After an update is rejected, the last status stays at 10 from the accepted create
            // rather than moving to the pending 11.
            bll.SetUpdateRejectStatus(sent, "отказ");
            Assert.Equal((StatementSendStatusConsts.UPDATE_REJECT, 10L), (sent.SendStatus, sent.LastEPGUStatementStatus_Id));
            // Accepting the update promotes the pending 11 and clears the error text left by the
            // earlier steps.
            bll.SetUpdateAcceptStatus(sent);
            Assert.Equal((StatementSendStatusConsts.UPDATE_ACCEPT, 11L, null), (sent.SendStatus, sent.LastEPGUStatementStatus_Id, sent.ErrorText));
        }

        /// <summary>
        /// Lists the groups that acceptance knows, each paired with the statement type whose record
        /// receives the account identifier. Group 3 is absent and is tested below as refused.
        /// </summary>
        public static TheoryData<IEPGUStatement, long> AcceptGroups => new TheoryData<IEPGUStatement, long>
        {
            { new EPGUCarRegistrationStatement(), 1 },
            { new EPGUCarCheckupStatement(), 2 },
            { new EPGUCertificateIssueStatement(), 4 },
            { new EPGUAttractionStatement(), 11 },
        };

        [Theory]
        [MemberData(nameof(AcceptGroups))]
        public void AcceptCopiesTheAccountIdentifierToTheStatementOfItsGroup(IEPGUStatement statement, long group)
        {
            statement.PguId = "P1";
            Store(statement);
            // The sent record points to the statement and its group, which is how acceptance finds
            // the statement type to update.
            var sent = StoreSent(StatementSendStatusConsts.CREATE_SENT, statement.Id, group);

            using (var uow = new UnitOfWork())
            {
                var bll = SentBLL(uow);
                // Loading through GetById puts the record in this unit of work, so SaveChanges
                // writes both it and the statement.
                bll.SetCreateAcceptStatus(bll.GetById(sent.Id), "LK-7");
                uow.SaveChanges();
            }
            using (var uow = new UnitOfWork())
            {
                // Finding by the runtime type reads the row back whichever statement class the
                // theory supplied.
                var stored = (IEPGUStatement)uow.Context.Find(statement.GetType(), statement.Id);
                Assert.Equal("LK-7", stored.CustomClaimNumber);
                Assert.Equal("LK-7", uow.Context.Set<EPGUSentStatement>().Single().LkIdentifier);
            }
        }

        [Fact]
        public void AcceptRefusesAnUnknownGroup()
        {
            // Group 3 has no statement type. The refusal comes before any database use, since the
            // unit of work here is null.
            var sent = new EPGUSentStatement { Statement_Id = 1, EPGUServiceGroup_Id = 3 };
            var error = Assert.Throws<ApplicationException>(() => SentBLL(null).SetCreateAcceptStatus(sent, "LK-7"));
            Assert.Equal("SetCreateAcceptStatus", error.Message);
            Assert.Equal("Получен ответ об отправке по неизвестному типу заявления: 3.", Assert.IsType<NotSupportedException>(error.InnerException).Message);
        }

        [Theory]
        [InlineData(StatementSendStatusConsts.CREATE_ERROR, StatementSendStatusConsts.CREATE_RESEND)]
        [InlineData(StatementSendStatusConsts.UPDATE_ERROR, StatementSendStatusConsts.UPDATE_RESEND)]
        public void ResendIsAllowedFromAnErrorOrRejectState(int from, int to)
        {
            // Each error state maps to the resend state of the same phase: create to create,
            // update to update.
            Assert.Equal(to, SentBLL(null).SetResendStatus(new EPGUSentStatement { SendStatus = from }).SendStatus);
        }

        [Fact]
        public void ResendIsRefusedFromAnotherState()
        {
            var error = Assert.Throws<ApplicationException>(() => SentBLL(null).SetResendStatus(new EPGUSentStatement { SendStatus = StatementSendStatusConsts.CREATE_ACCEPT }));
            // The message carries the refused status as its number.
            Assert.Equal("Нельзя выполнить переотправку из статуса " + StatementSendStatusConsts.CREATE_ACCEPT + ".", error.Message);
        }

        [Fact]
        public void ListForResendIsSavedWholeOrNotAtAll()
        {
            // One create error and one update reject are resendable; the accepted record is not.
            var first = StoreSent(StatementSendStatusConsts.CREATE_ERROR);
            var second = StoreSent(StatementSendStatusConsts.UPDATE_REJECT);
            var accepted = StoreSent(StatementSendStatusConsts.UPDATE_ACCEPT);

            using (var uow = new UnitOfWork())
            {
                // The accepted id makes the whole call fail, and this unit of work is dropped
                // without saving.
                Assert.Throws<ApplicationException>(() => SentBLL(uow).SetListForResend(new List<long> { first.Id, accepted.Id }));
            }
            using (var uow = new UnitOfWork())
            {
                // The first record is still in error, so nothing from the failed list was kept.
                Assert.Equal(StatementSendStatusConsts.CREATE_ERROR, SentBLL(uow).GetById(first.Id).SendStatus);
                // Id 999 has no record and is skipped without error. No SaveChanges follows, yet
                // the next unit of work sees the change, so the call persists it on its own.
                SentBLL(uow).SetListForResend(new List<long> { first.Id, second.Id, 999 });
            }
            using (var uow = new UnitOfWork())
            {
                Assert.Equal(StatementSendStatusConsts.CREATE_RESEND, SentBLL(uow).GetById(first.Id).SendStatus);
                // An update reject moves to update resend, just as an update error would.
                Assert.Equal(StatementSendStatusConsts.UPDATE_RESEND, SentBLL(uow).GetById(second.Id).SendStatus);
            }
        }

        [Fact]
        public void GetBySmevQuestionIdFindsTheSendsOfThatRequest()
        {
            // Only the record with question id 5 matches; the one with 6 shows the filter is by
            // that id.
            Store(new EPGUSentStatement { PguId = "P1", SMEVQuestion_Id = 5, Inspectorate_Id = Current.Inspectorate.Id },
                new EPGUSentStatement { PguId = "P2", SMEVQuestion_Id = 6, Inspectorate_Id = Current.Inspectorate.Id });
            using (var uow = new UnitOfWork())
            {
                Assert.Equal("P1", Assert.Single(SentBLL(uow).GetBySmevQuestionId(5)).PguId);
            }
        }

        [Fact]
        public void StatementsToSendAreTheRecentOnesWithANewestStatusNotAccepted()
        {
            var from = new DateTime(2024, 1, 10);
            Store(new EPGUServiceType { ServiceCode = "S2", RegionCode = 76, ServiceGroup = 2 },
                new EPGUCarCheckupStatement { PguId = "OLD", ServiceCode = "S2", StatementDate = from.AddDays(-1) },
                new EPGUCarCheckupStatement { PguId = "DONE", ServiceCode = "S2", StatementDate = from },
                new EPGUCarCheckupStatement { PguId = "NEWER", ServiceCode = "S2", StatementDate = from.AddDays(1) },
                new EPGUCarCheckupStatement { PguId = "UNSENT", ServiceCode = "S2", StatementDate = from.AddDays(1) },
                new EPGUCarCheckupStatement { PguId = "NOSTATUS", ServiceCode = "S2", StatementDate = from.AddDays(1) });
            // Status i gets code 100 + i, note n + i and a time i hours after from. That gives OLD
            // 100, DONE 101, NEWER 102 and 103, and UNSENT 104; NOSTATUS gets none.
            var statuses = new[] { "OLD", "DONE", "NEWER", "NEWER", "UNSENT" }
                .Select((pguId, i) => new EPGUStatementStatus { Object_Id = pguId, StatusCode = 100 + i, StatusChangeDate = from.AddHours(i), Note = "n" + i })
                .ToArray();
            Store(statuses);
            // DONE's sent record already points at its newest status, so DONE is excluded. NEWER's
            // record points at 102 while 103 is newer, so NEWER must be sent again.
            Store(new EPGUSentStatement { PguId = "DONE", Inspectorate_Id = Current.Inspectorate.Id, LastEPGUStatementStatus_Id = statuses[1].Id },
                new EPGUSentStatement { PguId = "NEWER", Inspectorate_Id = Current.Inspectorate.Id, LastEPGUStatementStatus_Id = statuses[2].Id, SendStatus = StatementSendStatusConsts.CREATE_ACCEPT });

            using (var uow = new UnitOfWork())
            {
                // With a start date, OLD falls out for its earlier statement date and NOSTATUS for
                // having no status at all.
                var list = SentBLL(uow).PrepareStatementListForSend(from).OrderBy(x => x.PguId).ToList();
                Assert.Equal(new[] { "NEWER", "UNSENT" }, list.Select(x => x.PguId));
                var newer = list[0];
                // NEWER comes with its newest status 103 and note n3, group 2 taken from service
                // type S2, and the send status of its existing record.
                Assert.Equal((statuses[3].Id, 103L, "n3", 2L, StatementSendStatusConsts.CREATE_ACCEPT),
                    (newer.EPGUStatementStatus_Id, newer.StatusCode.Value, newer.Note, newer.EPGUServiceGroup_Id.Value, newer.SendStatus.Value));
                Assert.NotNull(newer.EPGUSentStatement_Id);
                // UNSENT has no sent record yet, so its link is null and it carries its only
                // status, 104.
                Assert.Null(list[1].EPGUSentStatement_Id);
                Assert.Equal(statuses[4].Id, list[1].EPGUStatementStatus_Id);
                // Without a start date the date filter is dropped and OLD is listed too.
                Assert.Equal(new[] { "NEWER", "OLD", "UNSENT" }, SentBLL(uow).PrepareStatementListForSend(null).Select(x => x.PguId).OrderBy(x => x));
            }
        }


        /// <summary>
        /// With a result, the no-deprivation text gives status 2, even when an ended and an active
        /// deprivation are both listed. An active deprivation alone gives 3, and unknown text gives
        /// 3 with an error message. Without a result, the in-processing text gives 1 and any other
        /// gives 3, with the full result text stored.
        /// </summary>
        [Theory]
        [InlineData(true, "Лишения отсутствуют", 2, "Лишения отсутствуют", "Лишения отсутствуют")]
        [InlineData(true, "Оконченное лишение; Действующее лишение", 2, "Лишения отсутствуют", "Лишения отсутствуют")]
        [InlineData(true, "Действующее лишение", 3, "Действующее лишение", "Действующее лишение")]
        [InlineData(true, "Неизвестный ответ", 3, "При запросе возникла ошибка", "При запросе возникла ошибка")]
        [InlineData(false, "В обработке", 1, "Запрос принят в обработку", "Запрос принят в обработку")]
        [InlineData(false, "Ошибка сервиса", 3, "Ошибка", "полный текст ошибки")]
        public void DeprivationReplyIsStoredAgainstTheStatement(bool gotResult, string shortText, byte status, string message, string stored)
        {
            Store(new EPGUCertificateIssueStatement { PguId = "P1" });
            // Question id 42 becomes both the reply's ResponseId and the statement's response
            // link. The full result text is stored only in the case without a result that ends in
            // error.
            var question = new SMEVQuestion { Id = 42, IsGotResult = gotResult, ShortResultText = shortText, ResultText = "полный текст ошибки" };

            using (var uow = new UnitOfWork())
            {
                // The statement is found by PguId P1. The next unit of work sees its update
                // without SaveChanges, so this call saves it.
                var response = new EPGUCertificateIssueStatementBLL(Current.UserRights, uow).ResponseParsingRecordCheckDeprivationSMEV(question, "P1");
                Assert.Equal((42L, message, status), (response.ResponseId, response.Message, response.StatusId));
            }
            using (var uow = new UnitOfWork())
            {
                var statement = uow.Context.Set<EPGUCertificateIssueStatement>().Single();
                Assert.Equal((42L, stored, status), (statement.DeprivationCheckResponse_Id.Value, statement.DeprivationCheckResult, statement.DeprivationCheckStatus.Value));
            }
        }

        [Fact]
        public void ErrorOfAnUnregisteredRequestGivesTheReadableText()
        {
            Store(new EPGUCertificateIssueStatement { PguId = "P1" });
            // The short and full texts are joined with a colon, and the full text's surrounding
            // spaces are trimmed.
            var question = new SMEVQuestion { IsGotResult = false, ShortResultText = "Ошибка", ResultText = "  Сервис недоступен  " };
            using (var uow = new UnitOfWork())
            {
                var response = new EPGUCertificateIssueStatementBLL(Current.UserRights, uow).ResponseParsingRecordCheckDeprivationSMEV(question, "P1");
                Assert.Equal("Ошибка: Сервис недоступен", response.Message);
            }
        }


        /// <summary>
        /// Payment 8 is bound only to P1, and payment 9 to both P1 and P2. A null id and the
        /// unbound 7 pass, and 8 passes for its own P1 but fails for P3. Payment 9 fails even for
        /// P1, because another statement also holds it; the message names P1.
        /// </summary>
        [Theory]
        [InlineData(null, "P1", null)]
        [InlineData(7L, "P1", null)]
        [InlineData(8L, "P1", null)]
        [InlineData(8L, "P3", "Невозможно привязать платеж ГИС ГМП, так как он уже привязан к заявлению P1")]
        [InlineData(9L, "P1", "Невозможно привязать платеж ГИС ГМП, так как он уже привязан к заявлению P1")]
        public void GISGMPPaymentIsBoundToOneStatementOnly(long? gisGmpPaymentId, string pguId, string error)
        {
            Store(new EPGUPaymentView { PguId = "P1", GISGMPPayment_Id = 8 },
                new EPGUPaymentView { PguId = "P1", GISGMPPayment_Id = 9 },
                new EPGUPaymentView { PguId = "P2", GISGMPPayment_Id = 9 });
            using (var uow = new UnitOfWork())
            {
                var bll = new FakeEPGUPaymentViewBLL(Current.UserRights, uow);
                if (error == null)
                    bll.CheckGISGMPPaymentByEPGUPayment(gisGmpPaymentId, pguId);
                else
                    Assert.Equal(error, Assert.Throws<Exception>(() => bll.CheckGISGMPPaymentByEPGUPayment(gisGmpPaymentId, pguId)).Message);
            }
        }

        [Fact]
        public void PaymentsWithGISGMPPaymentOfAStatement()
        {
            Store(new EPGUPaymentView { PguId = "P1", GISGMPPayment_Id = 8 },
                new EPGUPaymentView { PguId = "P1" },
                new EPGUPaymentView { PguId = "P2", GISGMPPayment_Id = 9 });
            using (var uow = new UnitOfWork())
            {
                // Of P1's two payments only the one with a payment id is returned, and P2's is
                // ignored.
                Assert.Equal(8, Assert.Single(new FakeEPGUPaymentViewBLL(Current.UserRights, uow).GetEPGUPaymentWithGISGMPPaymentByPguId("P1")).GISGMPPayment_Id);
            }
        }


        [Fact]
        public void LastNoticeDatetimeIsAddedThenUpdated()
        {
            // Person 2's row exists beforehand and must stay untouched.
            Store(new PreventionNotice { Person_Id = 2, LastNoticeDatetime = new DateTime(2020, 1, 1) });
            // One second of slack, so a timestamp written within the same second still passes.
            var before = DateTime.Now.AddSeconds(-1);
            using (var uow = new UnitOfWork())
            {
                var bll = new PreventionNoticeBLL(Current.UserRights, uow);
                // Two calls for person 1 must leave one row: the first adds it and the second
                // updates it. The results persist without SaveChanges.
                bll.AddOrUpdateLastNoticeDatetime(1);
                bll.AddOrUpdateLastNoticeDatetime(1);
            }
            using (var uow = new UnitOfWork())
            {
                var rows = uow.Context.Set<PreventionNotice>().OrderBy(x => x.Person_Id).ToList();
                Assert.Equal(new long[] { 1, 2 }, rows.Select(x => x.Person_Id));
                Assert.True(rows[0].LastNoticeDatetime >= before);
                Assert.Equal(new DateTime(2020, 1, 1), rows[1].LastNoticeDatetime);
            }
        }


        private static readonly DateTime Visit = new DateTime(2030, 5, 6, 10, 0, 0);

        /// <summary>
        /// Reads all slots in id order through a fresh unit of work, so asserts see only saved
        /// state.
        /// </summary>
        private static List<SlotsSchedule> Slots()
        {
            using (var uow = new UnitOfWork())
            {
                return uow.Context.Set<SlotsSchedule>().OrderBy(x => x.Id).ToList();
            }
        }

        [Fact]
        public void PrebookTakesAFreeSlotAndReleasesTheOthersOrKeepsItsOwn()
        {
            // P1 already holds the Visit slot, and the slot an hour later is free.
            Store(new SlotsSchedule { VisitTime = Visit, SchedulePlace_Id = 1, PguId = "P1", PrebookDate = DateTime.Now },
                new SlotsSchedule { VisitTime = Visit.AddHours(1), SchedulePlace_Id = 1 });

            using (var uow = new UnitOfWork())
            {
                // Taking the free slot clears both PguId and PrebookDate of P1's earlier slot. No
                // SaveChanges is needed.
                Assert.True(new EPGUSlotsScheduleBLL(uow).PrebookSlot(Visit.AddHours(1), 1, "P1"));
            }
            var slots = Slots();
            Assert.Equal(new string[] { null, "P1" }, slots.Select(x => x.PguId));
            Assert.Null(slots[0].PrebookDate);
            Assert.NotNull(slots[1].PrebookDate);

            // P1 now also holds a slot at place 2 while already owning the requested one. Asking
            // again succeeds and releases only the place 2 slot.
            Store(new SlotsSchedule { VisitTime = Visit, SchedulePlace_Id = 2, PguId = "P1", PrebookDate = DateTime.Now });
            using (var uow = new UnitOfWork())
            {
                Assert.True(new EPGUSlotsScheduleBLL(uow).PrebookSlot(Visit.AddHours(1), 1, "P1"));
            }
            Assert.Equal(new string[] { null, "P1", null }, Slots().Select(x => x.PguId));
        }

        [Fact]
        public void PrebookWithoutAFreeSlotChangesNothing()
        {
            // Both slots are taken, the requested one by P2.
            Store(new SlotsSchedule { VisitTime = Visit, SchedulePlace_Id = 1, PguId = "P1", PrebookDate = DateTime.Now },
                new SlotsSchedule { VisitTime = Visit.AddHours(1), SchedulePlace_Id = 1, PguId = "P2", PrebookDate = DateTime.Now });
            using (var uow = new UnitOfWork())
            {
                // Failure returns false and leaves P1's own slot in place instead of releasing it
                // first.
                Assert.False(new EPGUSlotsScheduleBLL(uow).PrebookSlot(Visit.AddHours(1), 1, "P1"));
            }
            Assert.Equal(new[] { "P1", "P2" }, Slots().Select(x => x.PguId));
        }

        [Fact]
        public void PrebookErrorNamesThePlaceThenTheTime()
        {
            // Disposing the unit of work before the call makes PrebookSlot fail, which exposes its
            // wrapped message.
            var uow = new UnitOfWork();
            var bll = new EPGUSlotsScheduleBLL(uow);
            uow.Dispose();
            var error = Assert.Throws<Exception>(() => bll.PrebookSlot(Visit, 5, "P1"));
            // The message gives place 5 before the visit time, formatted in the current culture's
            // default date format.
            Assert.Equal(String.Format("Ошибка при получении слота в 5 инспекции время {0}. BookSlot77!", Visit), error.Message);
        }

        [Fact]
        public void OverduePrebookedSlotsAreReleased()
        {
            // With a 30-minute limit, the slot prebooked 40 minutes ago is overdue and the one
            // from 10 minutes ago is not.
            Store(new SlotsSchedule { VisitTime = Visit, SchedulePlace_Id = 1, PguId = "P1", PrebookDate = DateTime.Now.AddMinutes(-40) },
                new SlotsSchedule { VisitTime = Visit, SchedulePlace_Id = 2, PguId = "P2", PrebookDate = DateTime.Now.AddMinutes(-10) });
            using (var uow = new UnitOfWork())
            {
                // The return value counts the released slots.
                Assert.Equal(1, new EPGUSlotsScheduleBLL(uow).UnprebookOverdueSlots(30));
            }
            Assert.Equal(new[] { null, "P2" }, Slots().Select(x => x.PguId));
        }


        /// <summary>
        /// The option stores year#number, and {0} is replaced with the current year. A current-year
        /// value returns the next number, and a value from an earlier year or without a separator
        /// restarts at 1. Increasing stores that number back with the current year.
        /// </summary>
        [Theory]
        [InlineData("{0}#15", "16", "{0}#16")]
        [InlineData("2000#15", "1", "{0}#1")]
        [InlineData("0", "1", "{0}#1")]
        public void RegistryNumberIsReadThenIncreasedAndRestartsWithTheYear(string stored, string number, string increased)
        {
            var year = DateTime.Now.Year;
            Store(new RegionOption { Id = 373, ValueData = String.Format(stored, year) });
            using (var uow = new UnitOfWork())
            {
                var bll = new EPGURegisterMFCDocumentsBLL(new RegionOptionDAO(uow));
                Assert.Equal(number, bll.GetNumberForRegisterMFCDocuments());
                // The increase persists without SaveChanges, as the next unit of work reads it.
                bll.IncreaseNumberForRegisterMFCDocuments();
            }
            using (var uow = new UnitOfWork())
            {
                Assert.Equal(String.Format(increased, year), new RegionOptionDAO(uow).GetOptionString(373));
            }
        }
    }
}
