/*
 * Tests the generator that back-fills a new statement's first statuses. For the region it builds
 * one status per seeded status type, from the creation time up to now, spacing the steps in
 * proportion to their durations. Seed stores a service type and its ordered status types, Generate
 * routes a service name to the matching generator method, and AssertAt checks a timestamp against
 * its share of the elapsed time. Further tests cover the deadline and labels for entering a
 * special date, the order number of the status that date sets, and storing that date on the
 * statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.BLL.EPGU;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.BLL.Tests
{
    public class FirstStatusTests : TestDb
    {
        /// <summary>
        /// Region 76 gets its own generator from the factory; any other region gets the empty
        /// default.
        /// </summary>
        private const byte Region = 76;
        private const string Code = "10000001";
        private const string PguId = "PGU-1";

        // Steps 0 and 1 last 10 and 20 minutes, every later step 1 hour.
        private static readonly (int Time, int Period)[] Chain = { (10, 1), (20, 1), (1, 2), (1, 2), (1, 2), (1, 2) };

        /// <summary>
        /// One generator serves the whole class, while each test seeds its own service type and
        /// status types.
        /// </summary>
        private readonly BaseGenerateFirstStatusesAfterCreateStatement generator = new GenerateFirstStatusesAfterCreateStatementFactory(Region).GetGenerator();

        /// <summary>
        /// Stores the service type of the code in the region and its status types (order numbers 0, 1, ...); returns their ids.
        /// </summary>
        private static long[] Seed(long group, (int Time, int Period)[] steps, int region = Region)
        {
            var service = new EPGUServiceType { ServiceCode = Code, RegionCode = region, ServiceGroup = group };
            Store(service);
            // OrderNumber follows the array index, so the returned ids line up with the order
            // numbers.
            var types = steps.Select((s, i) => new EPGUStatementStatusType
            {
                Name = "Статус " + i, EPGUServiceType_Id = service.Id, OrderNumber = i, DurationTime = s.Time, DurationPeriodType = s.Period
            }).ToArray();
            Store(types);
            return types.Select(t => t.Id).ToArray();
        }

        /// <summary>
        /// Maps a service name to its generator method; any other name, such as General, reaches
        /// the common method.
        /// </summary>
        private List<EPGUStatementStatus> Generate(string method, DateTime? created, DateTime? specialDate)
        {
            // The inspector id lands on every generated status as Inspector.
            long? inspectorId = Current.Inspector.Id;
            switch (method)
            {
                case "Attraction": return generator.GenerateFirstStatusesAfterCreateStatementAttraction(created, PguId, Code, specialDate, Region, inspectorId);
                case "CarCheckup": return generator.GenerateFirstStatusesAfterCreateStatementCarCheckup(created, PguId, Code, specialDate, Region, inspectorId);
                case "CarRegistration": return generator.GenerateFirstStatusesAfterCreateStatementCarRegistration(created, PguId, Code, specialDate, Region, inspectorId);
                case "CertificateIssue": return generator.GenerateFirstStatusesAfterCreateStatementCertificateIssue(created, PguId, Code, specialDate, Region, inspectorId);
                case "EducationLicense": return generator.GenerateFirstStatusesAfterCreateStatementEducationLicense(created, PguId, Code, specialDate, Region, inspectorId);
                case "IssueBlankToManufacturer": return generator.GenerateFirstStatusesAfterCreateStatementIssueBlankToManufacturer(created, PguId, Code, specialDate, Region, inspectorId);
                case "PretentionComission": return generator.GenerateFirstStatusesAfterCreateStatementPretentionComission(created, PguId, Code, specialDate, Region, inspectorId);
                case "TechnicalEstimation": return generator.GenerateFirstStatusesAfterCreateStatementTechnicalEstimation(created, PguId, Code, specialDate, Region, inspectorId);
                case "TempCertificateIssue": return generator.GenerateFirstStatusesAfterCreateStatementTempCertificateIssue(created, PguId, Code, specialDate, Region, inspectorId);
                default: return generator.GenerateFirstStatusesAfterCreateStatement(created, PguId, Code, specialDate, Region, inspectorId);
            }
        }

        /// <summary>
        /// The status lies at created + offset(elapsed seconds), allowing up to 2 s for the call itself.
        /// </summary>
        private static void AssertAt(DateTime created, int elapsed, Func<int, int> offset, EPGUStatementStatus status)
        {
            Assert.InRange(status.StatusChangeDate.Value, created.AddSeconds(offset(elapsed)), created.AddSeconds(offset(elapsed + 2)));
        }

        [Fact]
        public void Region76GetsItsOwnGeneratorAndOtherRegionsTheEmptyDefault()
        {
            Assert.IsType<DaltanixGenerateFirstStatusesAfterCreateStatement>(generator);

            var other = new GenerateFirstStatusesAfterCreateStatementFactory(77).GetGenerator();
            Assert.IsType<DefaultGenerateFirstStatusesAfterCreateStatement>(other);
            // The default builds no statuses and has no deadline, no labels and no special-date
            // status for any group.
            Assert.Empty(other.GenerateFirstStatusesAfterCreateStatement(DateTime.Now, PguId, Code, DateTime.Now, 77, 1));
            Assert.Null(other.GetLimitSpecialDateAndLabel(11, DateTime.Now, out var first, out var second));
            Assert.Null(first);
            Assert.Null(second);
            Assert.Null(other.GetOrderNumberForEnterSpecialDate(11));
        }

        [Theory]
        [InlineData("Attraction", 11L, 4)]
        [InlineData("CarCheckup", 2L, 4)]
        [InlineData("CarRegistration", 1L, 4)]
        [InlineData("CertificateIssue", 4L, 4)]
        [InlineData("EducationLicense", 7L, 6)]
        [InlineData("IssueBlankToManufacturer", 10L, 3)]
        [InlineData("PretentionComission", 9L, 4)]
        [InlineData("TechnicalEstimation", 8L, 4)]
        [InlineData("TempCertificateIssue", 6L, 3)]
        [InlineData("General", 8L, 4)]
        [InlineData("General", 5L, 0)]
        public void EachServiceGetsItsChainOfStatuses(string method, long group, int withSpecialDate)
        {
            // The region 77 copy must be ignored, since the expected codes are the ids of the
            // region 76 types.
            Seed(group, Chain, 77);
            var ids = Seed(group, Chain);
            // 20 days: the elapsed seconds times the step weights pass Int32.MaxValue.
            var created = DateTime.Now.AddDays(-20);

            // No creation time yields no statuses.
            Assert.Empty(Generate(method, null, DateTime.Now));

            var before = DateTime.Now;
            var plain = Generate(method, created, null);
            var special = Generate(method, created, DateTime.Now.AddDays(3));
            var after = DateTime.Now;

            // Without a special date the chain stops after three statuses, and a count of 0 here
            // means the group has none at all.
            Assert.Equal(withSpecialDate == 0 ? 0 : 3, plain.Count);
            Assert.Equal(withSpecialDate, special.Count);
            foreach (var statuses in new[] { plain, special }.Where(s => s.Count > 0))
            {
                // StatusCode holds the id of the status type, in order-number order.
                Assert.Equal(ids.Take(statuses.Count).Cast<long?>(), statuses.Select(s => s.StatusCode));
                Assert.All(statuses, s => Assert.Equal(PguId, s.Object_Id));
                Assert.All(statuses, s => Assert.Equal(Current.Inspector.Id, s.Inspector));
                // The first status sits exactly at creation, the rest rise in order, and the last
                // lies within the calls, so it is stamped with the current time.
                Assert.Equal(created, statuses[0].StatusChangeDate);
                Assert.Equal(statuses.Select(s => s.StatusChangeDate).OrderBy(d => d), statuses.Select(s => s.StatusChangeDate));
                Assert.InRange(statuses.Last().StatusChangeDate.Value, before, after);
            }
        }

        [Fact]
        public void WithoutSpecialDateTheSecondStatusTakesItsShareOfTheFirstTwoSteps()
        {
            Seed(1, Chain);
            var created = DateTime.Now.AddSeconds(-3600);

            // Group 1 with no special date weighs only steps 0 and 1, and status 2 is stamped with
            // the current time.
            var statuses = generator.GenerateFirstStatusesAfterCreateStatementCarRegistration(created, PguId, Code, null, Region, null);

            // 10 of 10 + 20 minutes.
            AssertAt(created, 3600, e => e * 600 / 1800, statuses[1]);
            // The last status falls between the full elapsed hour and now.
            Assert.InRange(statuses[2].StatusChangeDate.Value, created.AddSeconds(3600), DateTime.Now);
        }

        [Theory]
        [InlineData(2, 3600)]
        [InlineData(1, 60)]
        public void SpecialDateSpreadsTheStatusesOverThreeStepsCountingStepTwoInHoursOrMinutes(int periodType, int stepTwoSeconds)
        {
            Seed(2, new[] { (10, 1), (20, 1), (1, periodType), (1, 2) });
            var created = DateTime.Now.AddSeconds(-3600);
            // Weights in seconds are 600 and 1200 for the two minute steps plus step two; a period
            // type of 2 makes step two an hour and 1 a minute. With hours the total is 5400, so
            // status 1 sits at 3600 * 600 / 5400 = 400 s and status 2 at 3600 * 1800 / 5400 = 1200
            // s.
            var total = 600 + 1200 + stepTwoSeconds;

            // With a special date the chain runs to status 3, which is stamped with the current
            // time.
            var statuses = generator.GenerateFirstStatusesAfterCreateStatementCarCheckup(created, PguId, Code, DateTime.Now, Region, null);

            AssertAt(created, 3600, e => e * 600 / total, statuses[1]);
            AssertAt(created, 3600, e => e * 1800 / total, statuses[2]);
            Assert.InRange(statuses[3].StatusChangeDate.Value, created.AddSeconds(3600), DateTime.Now);
        }

        [Fact]
        public void EducationLicenceWeighsTheFirstTwoStepsByTheirDurationTime()
        {
            Seed(7, new[] { (10, 1), (20, 1), (1, 2), (1, 2), (1, 2), (1, 2) });
            var created = DateTime.Now.AddSeconds(-10000);
            // Steps 0 and 1 weigh 10 and 20 minutes, steps 2-4 an hour each.
            const int total = 600 + 1200 + 3 * 3600;

            // Over 10000 elapsed seconds and a total of 12600, statuses 1 to 4 land 476, 1428,
            // 4285 and 7142 s after creation. These are the cumulative shares of 600, 1800, 5400
            // and 9000 seconds.
            var statuses = generator.GenerateFirstStatusesAfterCreateStatementEducationLicense(created, PguId, Code, DateTime.Now, Region, null);

            AssertAt(created, 10000, e => e * 600 / total, statuses[1]);
            AssertAt(created, 10000, e => e * 1800 / total, statuses[2]);
            AssertAt(created, 10000, e => e * 5400 / total, statuses[3]);
            AssertAt(created, 10000, e => e * 9000 / total, statuses[4]);
            Assert.InRange(statuses[5].StatusChangeDate.Value, created.AddSeconds(10000), DateTime.Now);
            // No status may land after the current time.
            Assert.All(statuses, s => Assert.True(s.StatusChangeDate <= DateTime.Now));
        }

        [Fact]
        public void StatementReceivedJustNowKeepsItsStatusesApartByMilliseconds()
        {
            Seed(11, Chain);
            // Created just now, so there is no elapsed time to share out.
            var created = DateTime.Now;

            var special = generator.GenerateFirstStatusesAfterCreateStatementAttraction(created, PguId, Code, DateTime.Now, Region, null);
            var plain = generator.GenerateFirstStatusesAfterCreateStatementAttraction(created, PguId, Code, null, Region, null);

            // The statuses step 100 ms apart to stay ordered. Without a special date the last one
            // need only not precede creation.
            Assert.Equal(created.AddMilliseconds(100), special[1].StatusChangeDate);
            Assert.Equal(created.AddMilliseconds(200), special[2].StatusChangeDate);
            Assert.Equal(created.AddMilliseconds(100), plain[1].StatusChangeDate);
            Assert.True(plain[2].StatusChangeDate >= created);
        }

        [Theory]
        [InlineData(11L, "Введите дату проведения", "сверки номеров узлов и агрегатов", "2024-05-24")]
        [InlineData(2L, "Введите дату проведения", "технического осмотра машины", "2024-05-28")]
        [InlineData(1L, "Введите дату проведения", "сверки номеров узлов и агрегатов", "2024-05-24")]
        [InlineData(7L, "Введите дату обследования", "образовательного учреждения", "2024-06-27")]
        [InlineData(8L, "Введите дату проведения", "оценки тех. состояния", "2024-05-31")]
        [InlineData(9L, "Введите дату проведения", "комиссии по рассмотрению", "2024-05-31")]
        [InlineData(4L, null, null, null)]
        [InlineData(10L, null, null, null)]
        [InlineData(6L, null, null, null)]
        public void DeadlineOfAFridayStatementCountsWorkingDaysToTheEndOfTheDay(long group, string first, string second, string deadline)
        {
            var friday = new DateTime(2024, 5, 17, 15, 30, 0);

            // From a Friday afternoon the deadline lies on a later day, and the label comes split
            // into two parts. Groups 4, 10 and 6 have no special date, so all three results are
            // null.
            var limit = generator.GetLimitSpecialDateAndLabel(group, friday, out var firstPart, out var secondPart);

            // Deadlines fall at 23:59:59 on the expected day.
            Assert.Equal(deadline == null ? (DateTime?)null : DateTime.Parse(deadline).AddHours(23).AddMinutes(59).AddSeconds(59), limit);
            Assert.Equal(first, firstPart);
            Assert.Equal(second, secondPart);
        }

        [Theory]
        [InlineData(11L, "DateRevisionNumbers", 3)]
        [InlineData(2L, "CheckupDate", 3)]
        [InlineData(1L, "DateRevisionNumbers", 3)]
        [InlineData(7L, "InspectionDate", 5)]
        [InlineData(8L, "EstimationDate", 3)]
        [InlineData(9L, "ComissionDate", 3)]
        public void SpecialDateIsStoredOnTheStatementTogetherWithTheNextStatus(long group, string dateProperty, int orderNumber)
        {
            // Seeded so the status type at the expected order number can be looked up in ids.
            var ids = Seed(group, Chain);
            DomainObject statement;
            switch (group)
            {
                case 11: statement = new EPGUAttractionStatement { PguId = PguId, ServiceCode = Code }; break;
                case 2: statement = new EPGUCarCheckupStatement { PguId = PguId, ServiceCode = Code }; break;
                case 1: statement = new EPGUCarRegistrationStatement { PguId = PguId, ServiceCode = Code }; break;
                case 7: statement = new EPGUEducationLicenseStatement { PguId = PguId }; break;
                case 8: statement = new EPGUTechnicalEstimation { PguId = PguId }; break;
                // Group 9 reaches the default branch.
                default: statement = new EPGUPretentionComission { PguId = PguId }; break;
            }
            Store(statement);
            var date = new DateTime(2024, 5, 20, 10, 0, 0);

            // Stores the date on the statement's own property and adds one status of the type at
            // the group's order number. Both persist without SaveChanges.
            generator.ActionsWithSpecialDate(group, statement.Id, PguId, Code, Region, Current.Inspector.Id, date);

            using (var uow = new UnitOfWork())
            {
                var stored = uow.Context.Find(statement.GetType(), statement.Id);
                // The date property is read by name through reflection because each statement type
                // uses a different one.
                Assert.Equal(date, stored.GetType().GetProperty(dateProperty).GetValue(stored));
                var status = Assert.Single(uow.Context.Set<EPGUStatementStatus>().ToList());
                Assert.Equal(ids[orderNumber], status.StatusCode);
                Assert.Equal(PguId, status.Object_Id);
                Assert.Equal(Current.Inspector.Id, status.Inspector);
            }
        }

        [Theory]
        [InlineData(11L, 3)]
        [InlineData(2L, 3)]
        [InlineData(1L, 3)]
        [InlineData(7L, 5)]
        [InlineData(8L, 3)]
        [InlineData(9L, 3)]
        [InlineData(6L, 3)]
        [InlineData(4L, null)]
        [InlineData(10L, null)]
        [InlineData(5L, null)]
        public void OrderNumberOfTheSpecialDateStatusDependsOnTheGroup(long group, int? orderNumber)
        {
            // Group 7 enters its date at step 5 and the others at step 3. Groups 4, 10 and 5 have
            // none, while group 6 has an order number even though its deadline above is null.
            Assert.Equal(orderNumber, generator.GetOrderNumberForEnterSpecialDate(group));
        }

        [Fact]
        public void GroupWithoutSpecialDateHasNoDeadlineNorDateStatus()
        {
            Seed(10, Chain);

            Assert.Null(generator.GetLimitSpecialDateAndLabel(10, DateTime.Now, out var first, out var second));
            Assert.Null(first);
            Assert.Null(second);
            Assert.Null(generator.GetOrderNumberForEnterSpecialDate(10));
            // For group 10 the special-date action stores nothing, even when given a statement id.
            generator.ActionsWithSpecialDate(10, 1, PguId, Code, Region, Current.Inspector.Id, DateTime.Now);
            // The common method still yields three statuses for group 10 and ignores the special
            // date. Generating stores nothing, as the check below finds no statuses.
            Assert.Equal(3, generator.GenerateFirstStatusesAfterCreateStatement(DateTime.Now.AddHours(-1), PguId, Code, DateTime.Now, Region, null).Count);

            using (var uow = new UnitOfWork())
            {
                Assert.Empty(uow.Context.Set<EPGUStatementStatus>().ToList());
            }
        }
    }
}
