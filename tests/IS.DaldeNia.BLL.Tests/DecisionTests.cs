/*
 * Exercises the decision and notice printers against a test database. Helpers store a statement of
 * a chosen service group and a status for it, the printer under test runs, and fresh units of work
 * read back which photocopies were stored and which ids the statement links. Region 77 output is
 * checked through stored photocopies, and region 50 output through files written to a per-test
 * print directory. Every helper keys on the same PguId, so each test works with one statement
 * unless it builds another in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using DaldeNiaAngularJS.BusinessLayer.EPGU.StatementStatus.Print;
using IS.DaldeNia.BLL.EPGU;
using IS.DaldeNia.BLL.EPGU.Print;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.BLL.Tests
{
    /// <summary>
    /// Decisions of region 77 (stored as photocopies), notices of region 50 (written to DALDENIA_PRINT_DIR) and the
    /// registration / checkup statement helpers.
    /// </summary>
    public class DecisionTests : TestDb, IDisposable
    {
        /// <summary>
        /// Shared portal id: Statement stores it on each statement and Status uses it as the
        /// status's Object_Id, so the status, the view and the statement all refer to the same
        /// application.
        /// </summary>
        private const string PguId = "100";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty directory
        /// under the temp path.
        /// </summary>
        private readonly string printDir = Path.Combine(Path.GetTempPath(), "daldenia-decisions-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Page and position of the signature, handed unchanged to every InPDF call.
        /// </summary>
        private readonly SignField sign = new SignField { Page = 0, X = 300, Y = 700 };

        public DecisionTests()
        {
            // Set before any printing, so region 50 notices land in this test's directory; the
            // variable is process-wide.
            Environment.SetEnvironmentVariable("DALDENIA_PRINT_DIR", printDir);
            // The address carries an empty part between commas, and the attraction decision test
            // expects it printed with that part dropped. The phone is checked on the certificate
            // notice.
            Current.Inspectorate.Address = "Москва, ,ул. Тверская, 1";
            Current.Inspectorate.PhoneNumber = "495-1";
            // Service types tie each service code used by Statement to the groups the tests pass.
            // Identity document type 21 matches the type set in Statement and supplies the
            // document name a positive decision prints. The risk type supplies the code printed
            // for a matching attraction risk title.
            Store(new EPGUServiceType { ServiceCode = "CarRegistrationMain", ServiceGroup = 1 },
                new EPGUServiceType { ServiceCode = "CarDeregistration", ServiceGroup = 1 },
                new EPGUServiceType { ServiceCode = "CarCheckup", ServiceGroup = 2 },
                new EPGUServiceType { ServiceCode = "CertificateIssue", ServiceGroup = 4 },
                new EPGUServiceType { ServiceCode = "AttractionRegistration", ServiceGroup = 11 },
                new IdentityDocumentType { Code = 21, Name = "Паспорт" },
                new PotentialBiomechanicalRiskType { Title = "Высокий", Code = "RB-1" });
        }

        public void Dispose()
        {
            // The delete is recursive, since region 50 tests leave files here.
            if (Directory.Exists(printDir))
            {
                Directory.Delete(printDir, true);
            }
        }

        private static IEPGUStatementWithDecision Statement(long group, string serviceCode = null, params EPGURegistrationCar[] cars)
        {
            // Group 1 builds a registration statement with the given cars, 2 a checkup statement
            // with one car that has no result, 4 a certificate statement, and any other value an
            // attraction statement. serviceCode only affects group 1.
            IEPGUStatementWithDecision s = group == 1 ? new EPGUCarRegistrationStatement { ServiceCode = serviceCode ?? "CarRegistrationMain", EPGURegistrationCar = cars.ToList(), PhysicalIdentityDocumentType = 21, StatementDate = new DateTime(2026, 7, 15, 10, 30, 0) }
                : group == 2 ? new EPGUCarCheckupStatement { ServiceCode = "CarCheckup", EPGUCheckupCar = new List<EPGUCheckupCar> { new EPGUCheckupCar { CarName = "Трактор", Mark = "МТЗ", Grz = "1234АА77", WorkNumber = "W1" } } }
                : group == 4 ? new EPGUCertificateIssueStatement { ServiceCode = "CertificateIssue", PhysicalPhone = "911" }
                : new EPGUAttractionStatement { ServiceCode = "AttractionRegistration", AttractionMark = "Колесо", WorkNumber = "W-7", PotentialBiomechanicalRisk = "Высокий" };
            // Applicant fields shared by every group: a natural person whose name, identity
            // document and address the printed texts are checked against.
            s.PguId = PguId;
            s.CustomClaimNumber = "К-1";
            s.IsPhysical = true;
            s.PhysicalSurname = "Петров";
            s.PhysicalFirstname = "Петр";
            s.PhysicalIdentityDocumentNumber = "4500 123456";
            s.PhysicalIdentityDocumentIssueDate = new DateTime(2010, 2, 1);
            s.PhysicalCity = "Москва";
            s.PhysicalStreet = "Тверская";
            // Stored so that View() can find it by PguId.
            Store(s);
            return s;
        }

        /// <summary>
        /// Stores a fresh status type with this code and prefix, then builds a status of the shared
        /// PguId that points at it. The status itself is stored only when asked, as the PDF tests
        /// do.
        /// </summary>
        private static EPGUStatementStatus Status(int code, string prefix, bool store = false)
        {
            var type = new EPGUStatementStatusType { Name = "Статус " + code, Code = code, PrefixCode = prefix };
            Store(type);
            // StatusCode holds the type's Id, not its code, which is why the type is stored first.
            // Note and AdditionalNote are the texts the refusal and suspension tests look for.
            var status = new EPGUStatementStatus { Object_Id = PguId, StatusCode = type.Id, StatusChangeDate = DateTime.Now, Note = "Нет ПТС", AdditionalNote = "Обратитесь лично" };
            if (store)
            {
                Store(status);
            }
            return status;
        }

        private static EPGUStatementView View()
        {
            // Uses a new unit of work and an untracked read, so the view reflects what is in the
            // database.
            return new EPGUStatementViewDAO(new UnitOfWork()).GetByPguId(PguId);
        }

        private static IEPGUStatementWithDecision Reload(IEPGUStatement s)
        {
            // Find on a fresh context returns the row as stored, looked up by the statement's
            // runtime type, not the instance the test still holds.
            return (IEPGUStatementWithDecision)new UnitOfWork().Context.Find(s.GetType(), s.Id);
        }

        private static List<EPGUPhotocopy> Photocopies()
        {
            // Ordered by Id, so the test that compares ids gets them in storage order.
            return new UnitOfWork().Context.Set<EPGUPhotocopy>().OrderBy(x => x.Id).ToList();
        }

        private static string Text(long? photocopyId)
        {
            // Throws unless exactly one photocopy has this id, so a null id fails here too.
            return Encoding.UTF8.GetString(Photocopies().Single(x => x.Id == photocopyId).Image);
        }

        private string Printed()
        {
            // Throws unless the print directory holds exactly one file.
            return File.ReadAllText(Directory.GetFiles(printDir).Single());
        }

        [Fact]
        public void PositiveAttractionDecisionIsStoredAndLinkedToTheStatement()
        {
            // Code 1075 with prefix C is expected to store only a positive decision for an
            // attraction statement.
            var s = Statement(11);
            new EPGUPrintStatementStatusRegion77().PrintAnswer(View(), Status(1075, "C"));

            var stored = Reload(s);
            Assert.Null(stored.NegativeDecision_Id);
            var text = Text(stored.PositiveDecision_Id);
            Assert.Contains("Решение о государственной регистрации аттракциона", text);
            Assert.Contains("Петров Петр", text);
            Assert.Contains("RB-1", text);
            Assert.Contains("Москва,ул. Тверская, 1", text);
            // The photocopy's ObjectType is the statement class name followed by PositiveDecision.
            Assert.Equal("EPGUAttractionStatementPositiveDecision", Photocopies().Single().ObjectType);
        }

        /// <summary>
        /// Each row gives the status code and prefix and the titles expected in the positive and
        /// the negative decision; null means that decision must not be stored.
        /// </summary>
        [Theory]
        [InlineData(1075, "C", "Решение о предоставлении услуги", null)]
        [InlineData(1086, "C", "Решение о частичном предоставлении услуги", "Решение об отказе в предоставлении услуги (регистрация)")]
        [InlineData(1030, "C", null, "Решение об отказе в приеме документов (регистрация)")]
        [InlineData(1030, "X", null, "Решение об отказе в предоставлении услуги (регистрация)")]
        public void StatusTypePicksTheDecisions(int code, string prefix, string positive, string negative)
        {
            // Only the first car has an operation, and the second must never appear in a decision.
            var s = Statement(1, null, new EPGURegistrationCar { CarName = "Трактор", Mark = "МТЗ", Grz = "1234АА77", Operation_Id = 5 },
                new EPGURegistrationCar { CarName = "Прицеп", Mark = "2ПТС", Grz = "5678АА77" });
            new EPGUPrintStatementStatusRegion77().PrintAnswer(View(), Status(code, prefix));

            var stored = Reload(s);
            // The stored ids must match the row exactly, so no extra decision may be linked.
            Assert.Equal(positive != null, stored.PositiveDecision_Id.HasValue);
            Assert.Equal(negative != null, stored.NegativeDecision_Id.HasValue);
            if (positive != null)
            {
                var text = Text(stored.PositiveDecision_Id);
                Assert.Contains(positive, text);
                Assert.Contains("Паспорт 4500 123456, выдан 01.02.2010", text);
                // The car line is printed only for code 1086, in the form name, mark, plate.
                Assert.Equal(code == 1086, text.Contains("- Трактор МТЗ 1234АА77"));
                Assert.DoesNotContain("Прицеп", text);
            }
            if (negative != null)
            {
                var text = Text(stored.NegativeDecision_Id);
                Assert.Contains(negative, text);
                // The partial refusal is printed without the cause.
                Assert.Equal(code != 1086, text.Contains("Нет ПТС"));
                // Dates print day first (ru-RU), whatever the machine's culture.
                Assert.Equal(prefix == "C" && code == 1030, text.Contains("Дата заявления: 15.07.2026 10:30:00"));
            }
        }

        [Fact]
        public void PartialCheckupDecisionListsTheCarsThatPassed()
        {
            var s = Statement(2);
            // A second car with CheckupResultConst 1 is stored for the statement. Only that car is
            // listed in the partial decision, while GetCarsStatement with false lists the car
            // without a result.
            Store(new EPGUCheckupCar { EPGUCarCheckupStatement_Id = s.Id, CarName = "Погрузчик", Mark = "Амкодор", Grz = "9999АА77", CheckupResultConst = 1 });
            new EPGUPrintStatementStatusRegion77().PrintAnswer(View(), Status(1086, "C"));

            var text = Text(Reload(s).PositiveDecision_Id);
            Assert.Contains("- Погрузчик Амкодор 9999АА77", text);
            Assert.DoesNotContain("Трактор", text);
            Assert.Equal("- Трактор МТЗ 1234АА77", EPGUPrintStatementStatusRegion77.GetCarsStatement(PguId, false));
        }

        [Fact]
        public void LegalEntityDecisionNamesTheOrganisationNotItsRepresentative()
        {
            // Built in memory and never stored: the static method prints from the object handed to
            // it. IsPhysical false selects the organisation's name even though a representative's
            // first name is set.
            var legal = new EPGUCarRegistrationStatement { IsPhysical = false, JuridicalName = "ООО Ромашка", PhysicalFirstname = "Петр" };
            var text = Encoding.UTF8.GetString(EPGUPrintStatementStatusRegion77.PrintAnswerNegativeCar(legal, Status(1030, "X"), null));
            Assert.Contains("ООО Ромашка", text);
        }

        [Theory]
        [InlineData(2, "(технический осмотр)")]
        [InlineData(4, "(удостоверение)")]
        [InlineData(11, "(аттракционы)")]
        public void RefusalToAcceptDocumentsUsesTheTemplateOfTheGroup(long group, string title)
        {
            // The group decides which refusal template is used, which shows in the title suffix.
            var s = Statement(group);
            new EPGUPrintStatementStatusRegion77().PrintAnswer(View(), Status(1030, "C"));

            Assert.Contains("Решение об отказе в приеме документов " + title, Text(Reload(s).NegativeDecision_Id));
        }

        [Fact]
        public void RepeatCallsPrintNoDecisionTwiceAndOtherGroupsPrintNothing()
        {
            var s = Statement(1);
            // One printer instance is reused to show that repeated calls do not add photocopies.
            var print = new EPGUPrintStatementStatusRegion77();
            print.PrintAnswer(View(), Status(1075, "C"));
            print.PrintAnswer(View(), Status(1075, "C"));
            // After a positive decision, a refusal-to-accept status adds nothing, so one photocopy
            // remains.
            print.PrintAnswer(View(), Status(1030, "C"));
            Assert.Single(Photocopies());

            // A partial status adds only the missing refusal.
            print.PrintAnswer(View(), Status(1086, "C"));
            print.PrintAnswer(View(), Status(1086, "C"));
            var stored = Reload(s);
            // Exactly the two linked decisions exist, positive first, so the second partial status
            // printed nothing.
            Assert.Equal(new[] { stored.PositiveDecision_Id.Value, stored.NegativeDecision_Id.Value }, Photocopies().Select(x => x.Id));

            // A view of group 7 leaves the photocopy count unchanged.
            print.PrintAnswer(new EPGUStatementView { PguId = PguId, ServiceGroup = 7 }, Status(1075, "C"));
            Assert.Equal(2, Photocopies().Count);
        }

        [Fact]
        public void DecisionIsSignedIntoPdfOnce()
        {
            var s = Statement(4);
            // Stored, unlike in most tests, before the InPDF calls use it.
            var status = Status(1030, "X", true);
            var print = new EPGUPrintStatementStatusRegion77();
            print.PrintAnswer(View(), status);
            var htmlId = Reload(s).NegativeDecision_Id.Value;

            // Signing stores a new PDF photocopy, relinks the decision to it and records the HTML
            // one in ReplacedPhotocopy_Id.
            var pdf = print.PrintAnswerInPDF(status, sign).Single();
            Assert.Equal("pdf", pdf.Type);
            // A PDF file starts with the bytes %PDF.
            Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf.Image, 0, 4));
            Assert.NotEqual(htmlId, pdf.Id);
            Assert.Equal(pdf.Id, Reload(s).NegativeDecision_Id);
            Assert.Equal(htmlId, Photocopies().Single(x => x.Id == pdf.Id).ReplacedPhotocopy_Id);

            // Already a PDF: returned as it is.
            var again = print.PrintAnswerInPDF(status, sign).Single();
            Assert.Equal(pdf.Id, again.Id);
            Assert.Equal(pdf.Image, again.Image);
            // The HTML photocopy is kept, so two rows exist after both calls.
            Assert.Equal(2, Photocopies().Count);
        }

        [Fact]
        public void SuspensionDecisionIsStoredAndSignedIntoPdf()
        {
            var s = Statement(11);
            var status = Status(1030, "X", true);
            var print = new EPGUPrintStatementStatusRegion77();
            // The suspension decision is found as the only photocopy, with an ObjectType built
            // from the statement class name and the suspension type const.
            print.PrintDecisionAboutSuspension(s, 11, "Паспорт", status);

            var html = Photocopies().Single();
            Assert.Equal("EPGUAttractionStatement" + EPGUPhotocopyTypeConsts.DecisionAboutSuspension, html.ObjectType);
            Assert.Contains("Решение о приостановлении предоставления услуги", Text(html.Id));
            Assert.Contains("<br/>Обратитесь лично", Text(html.Id));

            var pdf = print.PrintDecisionAboutSuspensionInPDF(status, sign).Single();
            Assert.Equal("pdf", pdf.Type);
            Assert.Equal(html.Id, pdf.ReplacedPhotocopy_Id);
            // GetBytesDocumentAnswer returns the image of a photocopy by id. The next id is
            // expected to be free, since the PDF is the last row stored, so it gives null.
            Assert.Equal(pdf.Image, print.GetBytesDocumentAnswer(pdf.Id));
            Assert.Null(print.GetBytesDocumentAnswer(pdf.Id + 1));
        }

        [Fact]
        public void CheckupActAndElectronicSvrAreSignedIntoPdf()
        {
            var checkup = (EPGUCarCheckupStatement)Statement(2);
            var car = checkup.EPGUCheckupCar.Single();
            // The act is saved as an HTML photocopy of the checkup car, under the ObjectType that
            // the lookup below uses.
            EPGUPhotocopySaveFileBLL.SaveActEpguCarCheckup(Encoding.UTF8.GetBytes("<p>Акт ТО</p>"), checkup.EPGUCheckupCar, car.Grz);
            var print = new EPGUPrintStatementStatusRegion77();
            Assert.Equal("html", print.GetBytesDocumentFilesObject(car.Id, "EPGUCarCheckupStatementCheckupAct").Type);

            var act = print.PrintActCheckupInPDF(new EPGUStatementStatus { Object_Id = PguId }, sign).Single();
            Assert.Equal("pdf", act.Type);
            // After signing, the same lookup by car returns the PDF.
            Assert.Equal(act.Id, print.GetBytesDocumentFilesObject(car.Id, "EPGUCarCheckupStatementCheckupAct").Id);
            // A checkup statement has no electronic SVR, so the signing call returns an empty
            // list.
            Assert.Empty(print.PrintSvrElectronicInPDF(new EPGUStatementStatus { Object_Id = PguId }, sign));
        }

        [Fact]
        public void ElectronicSvrIsSignedIntoPdf()
        {
            var s = (EPGUCarRegistrationStatement)Statement(1, null, new EPGURegistrationCar { CarName = "Трактор", Operation_Id = 8 });
            // The SVR is saved for the registration car whose Operation_Id equals the CarView's
            // Id.
            EPGUPhotocopySaveFileBLL.SaveEpguSvrElectronic(Encoding.UTF8.GetBytes("<p>СВР</p>"), s.EPGURegistrationCar, new CarView { Id = 8, SvrSerie = "7", SvrNumber = 12 });

            var svr = new EPGUPrintStatementStatusRegion77().PrintSvrElectronicInPDF(new EPGUStatementStatus { Object_Id = PguId }, sign).Single();
            Assert.Equal("pdf", svr.Type);
            // The signed PDF is tied to the registration car, not to the statement.
            Assert.Equal(s.EPGURegistrationCar.Single().Id, svr.Object_Id);
        }

        [Theory]
        [InlineData(false, "Уведомление об отказе в предоставлении услуги (регистрация)")]
        [InlineData(true, "Уведомление об отказе в приеме документов (регистрация)")]
        public void Region50RegistrationRefusalIsWritten(bool receivingDocuments, string title)
        {
            Statement(1);
            // receivingDocuments picks between the refusal of the service and the refusal to
            // accept documents.
            new EPGUPrintStatementStatusRegion50BLL().PrintAnswerRegistration(Status(1030, "C"), Current.Inspector, receivingDocuments);

            var text = Printed();
            Assert.Contains(title, text);
            Assert.Contains("Петров Петр", text);
            Assert.Contains("Нет ПТС", text);
            // The inspector's initials and surname, and the current month's name, are expected in
            // the notice.
            Assert.Contains("И.И. Иванов", text);
            Assert.Contains(IS.DaldeNia.Platform.Common.DateHelper.GetStringMonth(DateTime.Now.Month), text);
        }

        [Fact]
        public void Region50CertificateRefusalCarriesBothPhones()
        {
            Statement(4);
            // The notice prints the applicant's address with the applicant's phone, and then the
            // inspectorate's phone.
            new EPGUPrintStatementStatusRegion50BLL().PrintAnswerCertificate(Status(1030, "C"), Current.Inspector, Current.Inspectorate, true);

            var text = Printed();
            Assert.Contains("Уведомление об отказе в приеме документов (удостоверение)", text);
            Assert.Contains("Москва,Тверская, тел. 911", text);
            Assert.Contains(", тел. 495-1", text);
        }

        /// <summary>
        /// With no operation type, the refusal is printed with box 6 ticked. Operation type 95
        /// prints the result notice with box 3 ticked, or box 2 when suspension is true.
        /// </summary>
        [Theory]
        [InlineData(null, null, 6)]
        [InlineData(95L, false, 3)]
        [InlineData(95L, true, 2)]
        public void Region50AttractionNoticesTickOneBox(long? operationType, bool? suspension, int box)
        {
            var s = (EPGUAttractionStatement)Statement(11);
            var print = new EPGUPrintStatementStatusRegion50BLL();
            if (operationType == null)
            {
                // A null operation type routes to the attraction refusal instead of the result
                // notice.
                print.PrintAnswerAttraction(Status(1030, "X"), Current.Inspector);
            }
            else
            {
                print.Print50NoticeOfServiceResult(s, Status(1075, "C"), Current.Inspector, operationType, suspension);
            }

            var text = Printed();
            Assert.Contains(operationType == null ? "Уведомление об отказе в предоставлении услуги (аттракционы)" : "Уведомление о результате оказания услуги", text);
            Assert.Contains("Колесо", text);
            // An unticked box prints the character of the entity the caller hands, not the entity's text.
            var boxes = Regex.Matches(text, "<span class=\"box\">(.*?)</span>").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
            // Exactly six boxes are expected, with only the given one ticked with x.
            Assert.Equal(Enumerable.Range(1, 6).Select(i => i == box ? "x" : "¨"), boxes);
        }

        [Fact]
        public void Region50SuspensionAndDeregistrationNoticesAreWritten()
        {
            var attraction = (EPGUAttractionStatement)Statement(11);
            // Never stored and given its own PguId, so this notice is printed from the object
            // passed in.
            var registration = new EPGUCarRegistrationStatement { PguId = "200", IsPhysical = false, JuridicalName = "ООО Ромашка" };
            var status = Status(1030, "X");
            var print = new EPGUPrintStatementStatusRegion50BLL();
            print.Print50NoticeOfServiceSuspensionNotifications(attraction, status, Current.Inspector);
            print.Print50NoticeOfServiceSuspensionRegistration(registration, status, Current.Inspector);
            print.Print50NoticeOfServiceDeregistrationResult(attraction, status, Current.Inspector);

            // Three notices are expected as separate files, so all of them are read instead of
            // using Printed().
            var texts = Directory.GetFiles(printDir).Select(File.ReadAllText).ToList();
            Assert.Contains(texts, t => t.Contains("Уведомление о приостановлении оказания услуги (аттракционы)") && t.Contains("Колесо"));
            Assert.Contains(texts, t => t.Contains("Уведомление о приостановлении оказания услуги (регистрация)") && t.Contains("ООО Ромашка"));
            Assert.Contains(texts, t => t.Contains("Уведомление о прекращении регистрации аттракциона") && t.Contains("W-7"));
        }

        [Fact]
        public void ReestrDocumentMapsCarsWithAnOperation()
        {
            // Stores a person and a registration operation of that person; only the first
            // statement car points at the operation.
            var person = new Person { Number = 555 };
            Store(person);
            var operation = new CarOperation { Person_Id = person.Id, SvrSerie = "77", SvrNumber = 1 };
            Store(operation);
            Statement(1, null, new EPGURegistrationCar { CarName = "Трактор", Operation_Id = operation.Id }, new EPGURegistrationCar { CarName = "Прицеп" });

            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUCarRegistrationStatementBLL(Current.UserRights, uow);
                // The map pairs each car that has an operation with that operation, and
                // personNumber comes out from the operation's person.
                var map = bll.PreparePrintReestrDocumentCarRegistr(bll.GetByPguId(PguId), out var personNumber);

                var pair = map.Single();
                Assert.Equal("Трактор", pair.Key.CarName);
                Assert.Equal(operation.Id, pair.Value.Id);
                Assert.Equal("77", pair.Value.SvrSerie);
                Assert.Equal(555, personNumber);
            }
        }

        [Fact]
        public void ReestrDocumentOfDeregistrationIsBuiltFromTheCarViewAndTransitPlates()
        {
            var person = new Person { Number = 556 };
            var car = new Car();
            var deregistration = new CarDeregistrationOperation { Car = car };
            // The transit issuance hangs off the deregistration operation. The CarView row ties
            // the car to the person, with a current PSM series but no number.
            Store(person, car, deregistration, new TransitIssuance { CarDeregistrationOperation = deregistration, TransitSerie = "ТТ", TransitNumber = "1234", TransitCode = "77" });
            Store(new CarView { Car_Id = car.Id, Person_Id = person.Id, SvrSerie = "50", SvrNumber = 9, PsmSerie = "ВЕ", DiscardPsmSerie = "СА", DiscardPsmNumber = 777 });
            // Service code CarDeregistration makes the car's Operation_Id refer to the
            // deregistration operation.
            Statement(1, "CarDeregistration", new EPGURegistrationCar { CarName = "Трактор", Operation_Id = deregistration.Id });

            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUCarRegistrationStatementBLL(Current.UserRights, uow);
                var operation = bll.PreparePrintReestrDocumentCarRegistr(bll.GetByPguId(PguId), out var personNumber).Single().Value;

                Assert.Equal("50", operation.SvrSerie);
                // The current PSM has no number, so both parts come from the discarded one.
                Assert.Equal("СА", operation.PsmSerie);
                Assert.Equal(777, operation.PsmNumber);
                // The plate fields come from the transit issuance's series, number and code.
                Assert.Equal("ТТ 1234 77", $"{operation.GrzSerie} {operation.GrzNumber} {operation.GrzCode}");
                Assert.Equal(556, personNumber);
            }
        }

        [Fact]
        public void ElectronicSvrAndCheckupActAreFoundByTheirCar()
        {
            var registration = (EPGUCarRegistrationStatement)Statement(1, null, new EPGURegistrationCar { CarName = "Трактор", Operation_Id = 8 });
            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUCarRegistrationStatementBLL(Current.UserRights, uow);
                // Nothing is saved yet, so no electronic SVR exists for operation 8.
                Assert.False(bll.IsExistSvrElectronic(PguId, 8));
                EPGUPhotocopySaveFileBLL.SaveEpguSvrElectronic(new byte[] { 1 }, registration.EPGURegistrationCar, new CarView { Id = 8, SvrSerie = "7" });
                Assert.True(bll.IsExistSvrElectronic(PguId, 8));
                Assert.False(bll.IsExistSvrElectronic(PguId, 9));
                // A blank PguId finds nothing.
                Assert.False(bll.IsExistSvrElectronic(" ", 8));
            }

            // A checkup statement is stored under the same PguId.
            var checkupCar = ((EPGUCarCheckupStatement)Statement(2)).EPGUCheckupCar.Single();
            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUCarCheckupStatementBLL(Current.UserRights, uow);
                Assert.Equal("Трактор", bll.GetEPGUCheckupCars(PguId).Single().CarName);
                // An empty PguId gives null, not an empty list.
                Assert.Null(bll.GetEPGUCheckupCars(""));
                // Before the act is saved, the lookup fails even with the right work number.
                Assert.False(bll.IsExistActCheckup(PguId, "нет", "W1"));
                EPGUPhotocopySaveFileBLL.SaveEPGUFile(new byte[] { 1 }, checkupCar.Id, "EPGUCarCheckupStatementCheckupAct");
                // A matching work number finds the act even when the plate does not match, and a
                // matching plate finds it with no work number.
                Assert.True(bll.IsExistActCheckup(PguId, "нет", "W1"));
                Assert.True(bll.IsExistActCheckup(PguId, "1234АА77", null));
                // No plate and another work number: no car of the statement is meant.
                Assert.False(bll.IsExistActCheckup(PguId, null, "W2"));
            }
        }
    }
}
