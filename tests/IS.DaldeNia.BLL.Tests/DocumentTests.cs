/*
 * Tests the EPGU document layer against a test database. The tests cover saving generated files as
 * photocopy rows, reading and replacing them through EPGUPhotocopyBLL, finding decisions and car
 * documents by a statement's PguId, finding person numbers by requisites, and building
 * request-info answers as HTML and then as a signed PDF. Each test seeds rows with Store and the
 * Owner and AttractionStatement helpers, calls the BLL, then reads the results back through
 * Photocopy, Text or PdfText. Those helpers open their own short UnitOfWork, so the assertions see
 * what the BLL committed. Tests that build EPGUPhotocopyBLL pass it Current.UserRights and a
 * UnitOfWork(false); the static save methods and EPGURequestInfoBLL are called without one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using IS.DaldeNia.BLL.EPGU;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;

namespace IS.DaldeNia.BLL.Tests
{
    public class DocumentTests : TestDb
    {
        /// <summary>
        /// Computed once when the class loads. The attraction test uses it both to seed a row and
        /// to build the expected date text, so both sides use the same day.
        /// </summary>
        private static readonly DateTime Yesterday = DateTime.Today.AddDays(-1);

        /// <summary>
        /// Loads one photocopy by Id in a fresh unit of work. Single throws when no row matches, so
        /// a wrong Id fails here rather than at a later assertion.
        /// </summary>
        private static EPGUPhotocopy Photocopy(long id)
        {
            using (var uow = new UnitOfWork())
            {
                return uow.Context.Set<EPGUPhotocopy>().Single(x => x.Id == id);
            }
        }

        /// <summary>
        /// Decodes the stored Image bytes as UTF-8, which fits both the HTML answers and the files
        /// saved from UTF-8 test strings.
        /// </summary>
        private static string Text(long photocopyId)
        {
            return Encoding.UTF8.GetString(Photocopy(photocopyId).Image);
        }

        /// <summary>
        /// Text of a PDF, one line per text operator, read back through the fonts' ToUnicode maps.
        /// </summary>
        private static string PdfText(byte[] pdf)
        {
            var lines = new List<string>();
            // The document is opened from memory. Each page builds its own glyph map, because
            // fonts are resources of the page.
            foreach (var page in PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.Modify).Pages)
            {
                var map = new Dictionary<int, char>();
                var fonts = page.Resources.Elements.GetDictionary("/Font");
                foreach (var key in fonts.Elements.Keys)
                {
                    // Reads each font's ToUnicode CMap stream in unfiltered form as ASCII text.
                    var cmap = Encoding.ASCII.GetString(fonts.Elements.GetDictionary(key).Elements.GetDictionary("/ToUnicode").Stream.UnfilteredValue);
                    // Only range entries of the form <start><end><dest> with exactly four
                    // uppercase hex digits each are picked up; single-glyph entries and lowercase
                    // hex are not matched.
                    foreach (Match m in Regex.Matches(cmap, "<([0-9A-F]{4})><([0-9A-F]{4})><([0-9A-F]{4})>"))
                    {
                        for (int glyph = Convert.ToInt32(m.Groups[1].Value, 16); glyph <= Convert.ToInt32(m.Groups[2].Value, 16); glyph++)
                        {
                            // Each glyph in a range maps to dest plus its offset from start. For
                            // example, <0010><0012><0410> maps 0x10, 0x11 and 0x12 to U+0410,
                            // U+0411 and U+0412.
                            map[glyph] = (char)(Convert.ToInt32(m.Groups[3].Value, 16) + glyph - Convert.ToInt32(m.Groups[1].Value, 16));
                        }
                    }
                }
                // Only Tj operators are collected, and each one becomes one output line; TJ arrays
                // and other text-showing operators are ignored.
                foreach (var op in ContentReader.ReadContent(page).OfType<COperator>().Where(x => x.OpCode.Name == "Tj"))
                {
                    var glyphs = ((CString)op.Operands[0]).Value;
                    // Every two chars of the operand form one big-endian glyph id, so 0x00
                    // followed by 0x11 gives glyph 0x0011, which is then looked up in the map. An
                    // odd trailing byte is dropped by the integer division, and an unmapped glyph
                    // throws KeyNotFoundException.
                    lines.Add(new string(Enumerable.Range(0, glyphs.Length / 2).Select(i => map[(glyphs[2 * i] << 8) | glyphs[2 * i + 1]]).ToArray()));
                }
            }
            // Lines from all pages are joined in page order with a single newline, so assertions
            // can match text within one line only.
            return string.Join("\n", lines);
        }

        /// <summary>
        /// Every owner shares the same first name and birth date. Tests steer the search by varying
        /// the surname, inspectorate, INN and document. IdentityDocumentType is set to 21 only when
        /// a document number is given, which is the same type the search calls pass.
        /// </summary>
        private static long Owner(long number, long? inspectorateId, string surname = "Петров", string inn = null, string document = null)
        {
            var person = new Person { Number = number };
            Store(person, new PersonView
            {
                Number = number, Surname = surname, Firstname = "Петр", BirthDate = new DateTime(1980, 2, 1),
                IdentityDocumentType = document == null ? null : 21, IdentityDocumentNumber = document, Inn = inn, Inspectorate_Id = inspectorateId
            });
            // Returns the database Id of the person, which the attraction and car views link to;
            // the Number is what the search methods return.
            return person.Id;
        }

        /// <summary>
        /// The applicant appears twice: as a physical person with name, birth date and address, and
        /// as an empowered juridical person with INN and address. The arbitration value decides
        /// which one the answer prints. The INN equals the one given to Owner in the manager test.
        /// </summary>
        private static EPGUAttractionStatement AttractionStatement(int? arbitration)
        {
            var statement = new EPGUAttractionStatement
            {
                PguId = "A-1", ServiceCode = "AttractionRequestInfo", IsPhysical = true, IsArbitrationManager = arbitration,
                PhysicalSurname = "Петров", PhysicalFirstname = "Петр", PhysicalMiddlename = "Петрович", PhysicalBirthDate = new DateTime(1980, 2, 1),
                PhysicalAddressString = "Москва, ул. Мира, 1", DebtorType = "ЮРИДИЧЕСКОЕ ЛИЦО",
                EmpoweredJuridicalName = "ООО \"Управляющий\"", EmpoweredJuridicalInn = "7700000001", EmpoweredJuridicalAddressString = "Тверь"
            };
            Store(statement);
            return statement;
        }

        [Fact]
        public void SaveEPGUFileStoresANewPhotocopyAndRefusesAMissingFile()
        {
            // The first save has no replaced photocopy. The test expects markup bytes to be stored
            // with type html, and the bytes starting with %PDF below to be stored as pdf.
            var html = EPGUPhotocopySaveFileBLL.SaveEPGUFile(Encoding.UTF8.GetBytes("<p>решение</p>"), 7, "EPGUCarCheckupStatementNegativeDecision", null, "P-7", "Решение");
            var stored = Photocopy(html.Id);
            Assert.Equal(("<p>решение</p>", 7L, "EPGUCarCheckupStatementNegativeDecision", "P-7", "Решение", "html", (long?)null),
                (Encoding.UTF8.GetString(stored.Image), stored.Object_Id, stored.ObjectType, stored.PguId, stored.Name, stored.Type, stored.ReplacedPhotocopy_Id));

            // Passing html.Id as the replaced id links the new row back to the earlier one through
            // ReplacedPhotocopy_Id.
            var pdf = EPGUPhotocopySaveFileBLL.SaveEPGUFile(Encoding.ASCII.GetBytes("%PDF-1.7 ..."), 7, "EPGUCarCheckupStatementNegativeDecision", html.Id, "P-7");
            Assert.Equal(("pdf", (long?)html.Id), (Photocopy(pdf.Id).Type, Photocopy(pdf.Id).ReplacedPhotocopy_Id));

            // Null content must fail. Both the outer message and the inner message are matched
            // exactly; ThrowsAny accepts any exception type.
            var error = Assert.ThrowsAny<Exception>(() => EPGUPhotocopySaveFileBLL.SaveEPGUFile(null, 7, "EPGUCarCheckupStatementNegativeDecision"));
            Assert.Equal(("Ошибка при сохранение файла!", "Файл не был сформирован!"), (error.Message, error.InnerException.Message));
        }

        [Fact]
        public void ActAndElectronicSvrAreStoredForTheMatchingCar()
        {
            // Only the car whose Grz equals the plate passed to SaveActEpguCarCheckup should
            // receive the act.
            var checkupCars = new List<EPGUCheckupCar>
            {
                new EPGUCheckupCar { Id = 31, CarName = "Трактор", Grz = "11 АА 77" },
                new EPGUCheckupCar { Id = 32, CarName = "Погрузчик", Grz = "22 ВВ 77" }
            };
            EPGUPhotocopySaveFileBLL.SaveActEpguCarCheckup(Encoding.UTF8.GetBytes("акт"), checkupCars, "22 ВВ 77");
            var registrationCars = new List<EPGURegistrationCar>
            {
                new EPGURegistrationCar { Id = 41, CarName = "Экскаватор", Operation_Id = 500 },
                new EPGURegistrationCar { Id = 42, CarName = "Бульдозер", Operation_Id = 501 }
            };
            // CarView.Id 501 is matched against Operation_Id, so car 42 receives the SVR. The
            // expected name pads the series to two digits and the number to six: "7" becomes "07",
            // and 1234 becomes "001234".
            EPGUPhotocopySaveFileBLL.SaveEpguSvrElectronic(Encoding.UTF8.GetBytes("свр"), registrationCars, new CarView { Id = 501, SvrSerie = "7", SvrNumber = 1234 });

            using (var uow = new UnitOfWork())
            {
                // Ordering by Id puts the act, saved first, before the SVR. Exactly two rows are
                // expected, so each save must store exactly one photocopy.
                var rows = uow.Context.Set<EPGUPhotocopy>().OrderBy(x => x.Id).ToList()
                    .Select(x => (x.Object_Id, x.ObjectType, x.Name, Encoding.UTF8.GetString(x.Image))).ToList();
                Assert.Equal(new[]
                {
                    ((long?)32, "EPGUCarCheckupStatementCheckupAct", "Погрузчик ГРЗ 22 ВВ 77", "акт"),
                    ((long?)42, "EPGUCarRegistrationStatementSvrElectronic", "Бульдозер СВР 07 001234", "свр")
                }, rows);
            }
        }

        [Fact]
        public void PhotocopyBLLReadsAndReplacesFiles()
        {
            // Two files for object 5 and one for object 6 share the same object type, so the
            // lookups must filter by object id as well as by type.
            var first = EPGUPhotocopySaveFileBLL.SaveEPGUFile(Encoding.UTF8.GetBytes("1"), 5, "EPGUAttractionStatementRequestInfo");
            var second = EPGUPhotocopySaveFileBLL.SaveEPGUFile(Encoding.UTF8.GetBytes("2"), 5, "EPGUAttractionStatementRequestInfo");
            EPGUPhotocopySaveFileBLL.SaveEPGUFile(Encoding.UTF8.GetBytes("3"), 6, "EPGUAttractionStatementRequestInfo");
            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUPhotocopyBLL(Current.UserRights, uow);
                // The list holds only object 5's files, newest first. GetFilesByObjectId returns
                // the newest single file, and null for a type that has none.
                Assert.Equal(new[] { second.Id, first.Id }, bll.GetByObjectTypeAndId("EPGUAttractionStatementRequestInfo", 5).Select(x => x.Id));
                Assert.Equal(second.Id, bll.GetFilesByObjectId(5, "EPGUAttractionStatementRequestInfo").Id);
                Assert.Null(bll.GetFilesByObjectId(5, "EPGUAttractionStatementCheckupAct"));

                // The signed bytes overwrite the first row rather than adding a row. The check
                // after the block reads that same Id through a new unit of work and expects its
                // type to have changed to pdf.
                bll.SaveChangePhotocopy(first.Id, Encoding.ASCII.GetBytes("%PDF-signed"));
            }
            Assert.Equal(("%PDF-signed", "pdf"), (Text(first.Id), Photocopy(first.Id).Type));
        }

        /// <summary>
        /// Each service group is paired with the statement class whose decision is looked up. Group
        /// 5, with an education licence statement, expects no result even though a decision file is
        /// stored for it.
        /// </summary>
        [Theory]
        [InlineData(11L, "EPGUAttractionStatement")]
        [InlineData(4L, "EPGUCertificateIssueStatement")]
        [InlineData(2L, "EPGUCarCheckupStatement")]
        [InlineData(1L, "EPGUCarRegistrationStatement")]
        [InlineData(5L, null)]
        public void DecisionAboutSuspensionIsFoundByTheServiceGroupOfTheStatement(long serviceGroup, string objectName)
        {
            // The service type links the statement's ServiceCode to its ServiceGroup, which the
            // lookup uses to choose the statement class.
            Store(new EPGUServiceType { ServiceCode = "Code" + serviceGroup, ServiceGroup = serviceGroup, RegionCode = 77 });
            Platform.Core.Data.DomainObject statement = serviceGroup switch
            {
                11L => new EPGUAttractionStatement { PguId = "S-1", ServiceCode = "Code11" },
                4L => new EPGUCertificateIssueStatement { PguId = "S-1", ServiceCode = "Code4" },
                2L => new EPGUCarCheckupStatement { PguId = "S-1", ServiceCode = "Code2" },
                1L => new EPGUCarRegistrationStatement { PguId = "S-1", ServiceCode = "Code1" },
                _ => new EPGUEducationLicenseStatement { PguId = "S-1", ServiceCode = "Code5" }
            };
            Store(statement);
            var id = statement.Id;
            // The object type is the statement class name followed by the DecisionAboutSuspension
            // constant. Two files are saved, so the lookup must return the newer one.
            EPGUPhotocopySaveFileBLL.SaveEPGUFile(Encoding.UTF8.GetBytes("старое"), id, (objectName ?? "EPGUEducationLicenseStatement") + EPGUPhotocopyTypeConsts.DecisionAboutSuspension);
            var newest = EPGUPhotocopySaveFileBLL.SaveEPGUFile(Encoding.UTF8.GetBytes("новое"), id, (objectName ?? "EPGUEducationLicenseStatement") + EPGUPhotocopyTypeConsts.DecisionAboutSuspension);

            using (var uow = new UnitOfWork(false))
            {
                var found = new EPGUPhotocopyBLL(Current.UserRights, uow).GetDecisionAboutSuspensionPhotocopy("S-1");
                Assert.Equal(objectName == null ? (long?)null : newest.Id, found?.Id);
            }
        }

        [Fact]
        public void CarDocumentsAreListedOnlyForTheirServices()
        {
            // Two registration codes sit in group 1 and one checkup code in group 2.
            Store(new EPGUServiceType { ServiceCode = "CarRegistrationMain", ServiceGroup = 1, RegionCode = 77 },
                new EPGUServiceType { ServiceCode = "CarCheckup", ServiceGroup = 2, RegionCode = 77 },
                new EPGUServiceType { ServiceCode = "CarRegistrationDeregistration", ServiceGroup = 1, RegionCode = 77 });
            var registration = new EPGUCarRegistrationStatement
            {
                PguId = "R-1", ServiceCode = "CarRegistrationMain",
                EPGURegistrationCar = new List<EPGURegistrationCar> { new EPGURegistrationCar { CarName = "А" }, new EPGURegistrationCar { CarName = "Б" } }
            };
            var checkup = new EPGUCarCheckupStatement
            {
                PguId = "C-1", ServiceCode = "CarCheckup",
                EPGUCheckupCar = new List<EPGUCheckupCar> { new EPGUCheckupCar { CarName = "В" }, new EPGUCheckupCar { CarName = "Г" } }
            };
            // R-2 is in the same group as R-1 but has a deregistration code and no cars.
            Store(registration, checkup, new EPGUCarRegistrationStatement { PguId = "R-2", ServiceCode = "CarRegistrationDeregistration" });
            // The SVR is attached to the second registration car and the act to the first checkup
            // car, so the lookups must reach the files through the statement's cars.
            var svr = EPGUPhotocopySaveFileBLL.SaveEPGUFile(Encoding.UTF8.GetBytes("свр"), registration.EPGURegistrationCar.Last().Id, "EPGUCarRegistrationStatementSvrElectronic");
            var act = EPGUPhotocopySaveFileBLL.SaveEPGUFile(Encoding.UTF8.GetBytes("акт"), checkup.EPGUCheckupCar.First().Id, "EPGUCarCheckupStatementCheckupAct");

            using (var uow = new UnitOfWork(false))
            {
                var bll = new EPGUPhotocopyBLL(Current.UserRights, uow);
                Assert.Equal(new[] { svr.Id }, bll.GetSvrElectronicPhotocopy("R-1").Select(x => x.Id));
                // A statement with no matching file yields null, not an empty list.
                Assert.Null(bll.GetSvrElectronicPhotocopy("R-2"));
                Assert.Equal(new[] { act.Id }, bll.GetActCheckupPhotocopy("C-1").Select(x => x.Id));
                // An act lookup by a registration PguId also yields null.
                Assert.Null(bll.GetActCheckupPhotocopy("R-1"));
            }
        }

        [Fact]
        public void PersonNumberIsFoundInTheWrittenSearchOrder()
        {
            // Owners 1 and 3 belong to another inspectorate. Owners 3 and 4 share a document
            // number but have different surnames.
            var current = Current.Inspectorate_Id.Value;
            var other = current + 100;
            var bll = new EPGURequestInfoBLL();
            Owner(1, other);
            Owner(2, current);
            Owner(3, other, "Сидоров", document: "4510 123456");
            Owner(4, current, "Козлов", document: "4510 123456");
            // Physical: the name search of the current inspectorate wins over other inspectorates and over documents.
            Assert.Equal(2L, bll.FoundPersonNumberByRequisites(true, "Петр", "Петров", new DateTime(1980, 2, 1), 21, "4510 123456", null, current));
            // No name match here: other inspectorates by name, documents of the current inspectorate still after them.
            Assert.Equal(1L, bll.FoundPersonNumberByRequisites(true, "Петр", "Петров", new DateTime(1980, 2, 1), 21, "4510 123456", null, other + 1));
            // Names differ: the document in the signed-in inspectorate, then (another one signed in) in all inspectorates.
            Assert.Equal(4L, bll.FoundPersonNumberByRequisites(true, "Иван", "Иванов", null, 21, "4510 123456", null, current));
            // From here on a different user is signed in, and the same call returns owner 3
            // instead of 4.
            SignIn(true, "002");
            Assert.Equal(3L, bll.FoundPersonNumberByRequisites(true, "Иван", "Иванов", null, 21, "4510 123456", null, current));
            // Without a document type, the search by document number finds nobody.
            Assert.Null(bll.FoundPersonNumberByRequisites(true, "Иван", "Иванов", null, null, "4510 123456", null, current));

            // Owners 5 and 6 share the INN; owner 5 is stored first and belongs to the other
            // inspectorate.
            Owner(5, other, "ООО", inn: "7700000001");
            Owner(6, current, "ООО", inn: "7700000001");
            // Juridical: the owner of the current inspectorate wins over the first stored one of another.
            Assert.Equal(6L, bll.FoundPersonNumberByRequisites(false, null, null, null, null, null, "7700000001", current));
            // A juridical search with an empty INN returns null, even though the name matches
            // owner 2.
            Assert.Null(bll.FoundPersonNumberByRequisites(false, "Петр", "Петров", null, null, null, "", current));
        }

        [Fact]
        public void AttractionAnswerListsTheDebtorsAttractionsRegisteredBeforeToday()
        {
            // Owner 10 is in the current inspectorate, and its surname, first name and birth date
            // match the statement's physical applicant.
            var personId = Owner(10, Current.Inspectorate_Id);
            // Three attractions: one already deregistered, one registered yesterday and one
            // registered today. Only those registered before today may appear.
            Store(new AttractionView { Person_Id = personId, IssuedGRZ = "АТ 0001", IssueYear = 2015, AttractionMark = "Колесо", RegistrationDate = new DateTime(2020, 5, 4), DeregistrationDate = new DateTime(2023, 1, 2) },
                new AttractionView { Person_Id = personId, IssuedGRZ = "АТ 0002", AttractionMark = "Карусель", RegistrationDate = Yesterday },
                new AttractionView { Person_Id = personId, IssuedGRZ = "АТ 0003", AttractionMark = "Горка", RegistrationDate = DateTime.Today });
            // With the Debtor type, the applicant printed is the physical person.
            var statement = AttractionStatement((int)ArbitrationTypes.Debtor);

            // Returns the Id of the stored answer photocopy, which is then read back as HTML text.
            var id = new EPGURequestInfoBLL().CreateRequestInfoAttraction(statement.Id, "A-1", Current.Inspectorate_Id.Value, Current.Inspector);

            var stored = Photocopy(id);
            Assert.Equal((statement.Id, "EPGUAttractionStatementRequestInfo", "A-1", "html"), (stored.Object_Id.Value, stored.ObjectType, stored.PguId, stored.Type));
            var text = Text(id);
            Assert.Contains("<title>Сведения о зарегистрированных аттракционах</title>", text);
            Assert.Contains("Заявитель: Петров Петр Петрович д.р. 01.02.1980</p>\n<p>Адрес: Москва, ул. Мира, 1</p>", text);
            // The "as of" date is the day before the test runs.
            Assert.Contains("Сведения по состоянию на: " + $"{DateTime.Now.AddDays(-1):dd.MM.yyyy}", text);
            Assert.Contains("Должность: Инспектор</p>\n<p>Инспектор: И.И. Иванов</p>", text);
            // A missing IssueYear and a missing DeregistrationDate render as empty cells. Dates
            // use dd.MM.yyyy, and rows follow in registration order.
            Assert.Contains("<tr><td>АТ 0001</td><td>2015</td><td>Колесо</td><td>04.05.2020</td><td>02.01.2023</td></tr>" +
                "<tr><td>АТ 0002</td><td></td><td>Карусель</td><td>" + $"{Yesterday:dd.MM.yyyy}" + "</td><td></td></tr>", text);
            Assert.DoesNotContain("АТ 0003", text);
        }

        [Theory]
        [InlineData((int)ArbitrationTypes.Empowered, "Сведения об отсутствии зарегистрированных аттракционов")]
        [InlineData((int)ArbitrationTypes.EmpoweredPrintForm, "Сведения о зарегистрированных аттракционах")]
        public void AttractionAnswerOfAnArbitrationManagerShowsTheManager(int arbitration, string title)
        {
            // The debtor (by name) holds an attraction; the manager (by INN) holds none.
            var personId = Owner(10, Current.Inspectorate_Id);
            // The debtor, found by name, holds one attraction.
            Store(new AttractionView { Person_Id = personId, IssuedGRZ = "АТ 0001", RegistrationDate = new DateTime(2020, 5, 4) });
            // The manager, found by INN, holds none.
            Owner(11, Current.Inspectorate_Id, "ООО", inn: "7700000001");
            // Empowered expects the absence title. EmpoweredPrintForm keeps the presence title
            // while still printing no rows.
            var statement = AttractionStatement(arbitration);

            var text = Text(new EPGURequestInfoBLL().CreateRequestInfoAttraction(statement.Id, "A-1", Current.Inspectorate_Id.Value, Current.Inspector));

            Assert.Contains("<title>" + title + "</title>", text);
            // The quotes in the juridical name are HTML-encoded in the output.
            Assert.Contains("Заявитель: ООО &quot;Управляющий&quot; ИНН 7700000001</p>", text);
            Assert.Contains("Адрес: Тверь</p>", text);
            Assert.DoesNotContain("<td>", text);
            // No leftover template braces may remain after filling in the answer.
            Assert.DoesNotContain("{", text);
        }

        [Fact]
        public void CarAnswerIsStoredFoundAgainAndSignedAsPdf()
        {
            // A juridical owner whose INN matches the withCars applicant.
            var personId = Owner(20, Current.Inspectorate_Id, "ООО", inn: "7700000002");
            Store(new CarView { Person_Id = personId, IssuedGrz = "77 ТТ 1234", Mark = "МТЗ", CarName = "Трактор", WorkNumber = "W-1", IssueYear = 2010, PersonName = "ООО Поле", RegistrationDate = new DateTime(2019, 3, 2) },
                new CarView { Person_Id = personId, IssuedGrz = "77 ТТ 5678", RegistrationDate = DateTime.Today });
            var withCars = new EPGUCarRegistrationStatement { PguId = "C-1", ServiceCode = "CarRequestInfo", IsPhysical = false, JuridicalName = "ООО Поле", JuridicalInn = "7700000002", JuridicalAddressString = "Клин" };
            // An arbitration manager with a physical debtor; the applicant printed is the
            // empowered person.
            var withoutCars = new EPGUCarRegistrationStatement
            {
                PguId = "C-2", ServiceCode = "CarRequestInfo", IsArbitrationManager = true, DebtorType = "ФИЗИЧЕСКОЕ ЛИЦО",
                EmpoweredSurname = "Орлов", EmpoweredFirstname = "Олег", EmpoweredBirthDate = new DateTime(1975, 6, 7), EmpoweredAddressString = "Тула"
            };
            // C-3 has a different service code and never gets an answer.
            Store(withCars, withoutCars, new EPGUCarRegistrationStatement { PguId = "C-3", ServiceCode = "CarRegistrationMain" });
            var bll = new EPGURequestInfoBLL();

            var id = bll.CreateRequestInfoCarRegistration(withCars.Id, "C-1", Current.Inspectorate_Id.Value, Current.Inspector);
            var text = Text(id);
            Assert.Contains("Заявитель: ООО Поле ИНН 7700000002</p>", text);
            Assert.Contains("<tr><td>77 ТТ 1234</td><td>МТЗ</td><td>Трактор</td><td>W-1</td><td>2010</td><td>ООО Поле</td><td>02.03.2019</td><td></td></tr>\n", text);
            Assert.DoesNotContain("77 ТТ 5678", text);

            var emptyText = Text(bll.CreateRequestInfoCarRegistration(withoutCars.Id, "C-2", Current.Inspectorate_Id.Value, Current.Inspector));
            Assert.Contains("<title>Сведения об отсутствии зарегистрированных транспортных средств</title>", emptyText);
            Assert.Contains("Заявитель: Орлов Олег д.р. 07.06.1975</p>", emptyText);

            // Looks up the answer by PguId and expects the HTML photocopy created above; C-3 has
            // none, so the lookup yields null.
            var found = bll.GetEPGUPhotocopyRequestInfo("C-1", Current.UserRights);
            Assert.Equal(id, found.Id);
            Assert.Null(bll.GetEPGUPhotocopyRequestInfo("C-3", Current.UserRights));

            // Renders the stored answer into a PDF with a sign field on the first page. Afterwards
            // the request-info lookup returns a new pdf row that replaces the HTML one.
            var pdf = bll.PrintRequestInfoToPDF("C-1", found, new SignField { Page = 0, X = 300, Y = 600 }, Current.Inspector);
            Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            var pdfText = PdfText(pdf);
            Assert.Contains("Заявитель: ООО Поле ИНН 7700000002", pdfText);
            Assert.Contains("77 ТТ 1234", pdfText);
            // The signer line is taken from the inspector passed to PrintRequestInfoToPDF.
            Assert.Contains("Подписант: Иванов Иван Иванович", pdfText);
            var signed = bll.GetEPGUPhotocopyRequestInfo("C-1", Current.UserRights);
            Assert.Equal(("pdf", (long?)id, "C-1"), (signed.Type, signed.ReplacedPhotocopy_Id, signed.PguId));
            // The stored image must equal the returned PDF bytes exactly.
            Assert.Equal(pdf, signed.Image);
        }
    }
}
