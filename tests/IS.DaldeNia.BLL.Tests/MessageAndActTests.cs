/*
 * Tests the text-message and verification-act logic. Saving an outgoing message must persist it
 * and queue one SMEV question whose JSON payload carries the message. A failed send must leave
 * neither record behind. Marking messages read must change only incoming unread ones. An act must
 * be tied to an existing registration car. Each test writes in one UnitOfWork and checks in a new
 * one, so the assertions see what reached the database rather than objects tracked by the first
 * context.
 */
using System;
using System.Linq;
using System.Text.Json;
using IS.DaldeNia.BLL.EPGU;
using IS.DaldeNia.BLL.EPGU.CreateParam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.BLL.Tests
{
    public class MessageAndActTests : TestDb
    {
        /// <summary>
        /// A fixed timestamp lets the message date go through the JSON payload and still be
        /// compared for exact equality.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 1, 10, 0, 0);

        [Fact]
        public void SavedMessageIsQueuedForSmevAsOutgoingWithTheQuestionId()
        {
            // The id is taken from the first unit of work so the second one can load the row from
            // storage.
            long id;
            using (var uow = new UnitOfWork(false))
            {
                // The inspector is set because the payload carries the inspector's name; the next
                // test shows that without it Save fails.
                id = new EPGUTextMessageBLL(Current.UserRights, uow).Save(new EPGUTextMessage
                {
                    PguId = "1234567890", MessageText = "Приезжайте на осмотр", MessageDate = Day, Inspector_Id = Current.Inspector.Id
                }).Id;
            }

            using (var uow = new UnitOfWork(false))
            {
                var message = uow.Context.Set<EPGUTextMessage>().Single(x => x.Id == id);
                Assert.True(message.IsOutMessage);
                Assert.Equal("SENT", message.SendStatus);
                // Single() also proves that exactly one question was queued for the one message,
                // and the message links back to it through SmevQuestion_Id.
                var question = uow.Context.Set<SMEVQuestion>().Single();
                Assert.Equal(question.Id, message.SmevQuestion_Id);
                // The payload is MessageDTO serialized as JSON. The tuple checks all four fields
                // in one assertion, and the inspector name in it comes from the signed-in
                // inspector, since the message only holds Inspector_Id.
                var sent = JsonSerializer.Deserialize<MessageDTO>(question.Payload);
                Assert.Equal(("1234567890", "Иванов Иван Иванович", "Приезжайте на осмотр", Day),
                    (sent.PguId, sent.InspectorName, sent.MessageText, sent.MessageDate));
            }
        }

        [Fact]
        public void MessageWithoutInspectorFailsToSendAndNothingIsSaved()
        {
            using (var uow = new UnitOfWork(false))
            {
                // A missing Inspector_Id surfaces as a NullReferenceException wrapped in
                // ApplicationException with a fixed text, and the test expects exactly those
                // types.
                var error = Assert.Throws<ApplicationException>(() => new EPGUTextMessageBLL(Current.UserRights, uow)
                    .Save(new EPGUTextMessage { PguId = "1234567890", MessageText = "Текст", MessageDate = Day }));
                Assert.Equal("Ошибка при сохранении и отправке сообщения!", error.Message);
                Assert.IsType<NullReferenceException>(error.InnerException);
            }

            // Both tables are empty, so the failed send rolled back the message as well as the
            // question.
            using (var uow = new UnitOfWork(false))
            {
                Assert.Empty(uow.Context.Set<EPGUTextMessage>().ToList());
                Assert.Empty(uow.Context.Set<SMEVQuestion>().ToList());
            }
        }

        [Fact]
        public void ReadMarkingChangesOnlyIncomingUnreadMessages()
        {
            // The four messages cover IsRead false, IsRead null, IsRead true and an outgoing
            // message. Their times are spaced so the newest-first order is fixed: unreadNull +3h,
            // outgoing +2h, read +1h, unread +0h.
            var unread = new EPGUTextMessage { PguId = "1", MessageDate = Day, IsRead = false };
            var unreadNull = new EPGUTextMessage { PguId = "1", MessageDate = Day.AddHours(3) };
            var read = new EPGUTextMessage { PguId = "1", MessageDate = Day.AddHours(1), IsRead = true };
            var outgoing = new EPGUTextMessage { PguId = "1", MessageDate = Day.AddHours(2), IsOutMessage = true, SendStatus = "SENT", Inspector_Id = Current.Inspector.Id };
            Store(unread, unreadNull, read, outgoing);

            using (var uow = new UnitOfWork(false))
            {
                // The id list repeats unread.Id and includes ids that need no change; duplicates
                // and already-read or outgoing ids must not cause an error.
                new EPGUTextMessageBLL(Current.UserRights, uow).SetReadStatusMessage(new[] { unread.Id, unreadNull.Id, read.Id, outgoing.Id, unread.Id }.ToList());
            }

            using (var uow = new UnitOfWork(false))
            {
                // The list is newest first; the outgoing message is neither marked nor sent again.
                var list = new EPGUTextMessageBLL(Current.UserRights, uow).GetAll(new EPGUQueryParam()).Cast<EPGUTextMessage>()
                    .Select(x => (x.Id, x.IsRead)).ToList();
                // unreadNull goes from null to true and unread from false to true, read stays
                // true, and outgoing keeps null. No SMEV question exists, so marking as read
                // queues nothing.
                Assert.Equal(new[] { (unreadNull.Id, (bool?)true), (outgoing.Id, null), (read.Id, true), (unread.Id, true) }, list);
                Assert.Empty(uow.Context.Set<SMEVQuestion>().ToList());
            }
        }

        [Fact]
        public void ActCreatedForACarIsReadBackByTheCar()
        {
            // The car is stored together with its new statement, so the act can be created from
            // the car id alone.
            var car = new EPGURegistrationCar { Mark = "МТЗ-82", EPGUCarRegistrationStatement = new EPGUCarRegistrationStatement { PguId = "1234567890" } };
            Store(car);
            long id;
            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUVerificationActBLL(Current.UserRights, uow);
                // GetItemForCreate resolves Car_Id to the stored car and attaches it to the new
                // act.
                var act = bll.GetItemForCreate(new EPGUVerificationActCreateParam { Car_Id = car.Id });
                Assert.Equal(car.Id, act.EPGURegistrationCar.Id);
                id = bll.Save(act).Id;
            }

            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUVerificationActBLL(Current.UserRights, uow);
                var stored = bll.GetByCarId(car.Id);
                Assert.Equal(id, stored.Id);
                // Within one unit of work, the car from GetCarById and the act's navigation are
                // the same tracked instance.
                Assert.Same(bll.GetCarById(car.Id), stored.EPGURegistrationCar);
                // There is still one car, so saving the act did not insert a copy of the attached
                // car.
                Assert.Single(uow.Context.Set<EPGURegistrationCar>().ToList());
            }
        }

        [Fact]
        public void ActWithoutCarIsRefused()
        {
            using (var uow = new UnitOfWork(false))
            {
                // Any exception type is accepted; only the message is fixed, and the check after
                // it shows nothing was written.
                var error = Assert.ThrowsAny<Exception>(() => new EPGUVerificationActBLL(Current.UserRights, uow).Save(new EPGUVerificationAct()));
                Assert.Equal("Не указано транспортное средство.", error.Message);
            }
            using (var uow = new UnitOfWork(false))
            {
                Assert.Empty(uow.Context.Set<EPGUVerificationAct>().ToList());
            }
        }

        [Fact]
        public void ActCreateParameterOfAnotherTypeIsRefused()
        {
            using (var uow = new UnitOfWork(false))
            {
                // A plain CreateParam is rejected by its type before any act is built.
                var error = Assert.ThrowsAny<Exception>(() => new EPGUVerificationActBLL(Current.UserRights, uow).GetItemForCreate(new CreateParam()));
                Assert.Equal("Параметры не являются EPGUVerificationActCreateParam.", error.Message);
            }
        }
    }
}
