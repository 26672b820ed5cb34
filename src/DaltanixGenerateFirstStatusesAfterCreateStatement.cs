/*
 * Builds the first status history records for a newly created portal statement, and later records
 * a date specific to each service group. GenerateFirstStatusesAfterCreateStatement finds the
 * service type by code and region and hands off by ServiceGroup to one of nine builders. Each
 * builder reads the status types for numbers 0, 1 and 2, plus 3 to 5 when a special date is given,
 * and spreads their StatusChangeDate values between the creation time and now in proportion to
 * each type's DurationTime. The builders only return new EPGUStatementStatus objects without
 * saving them. ActionsWithSpecialDate instead writes the date onto the stored statement, adds one
 * status and calls SaveChanges. GetLimitSpecialDateAndLabel and GetOrderNumberForEnterSpecialDate
 * give, per service group, a working-day deadline with two label parts and the status number tied
 * to the special date.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.BLL;
using System;
using System.Collections.Generic;
using System.Transactions;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Supplies per-service-group behaviour for the members it overrides from the base class: nine
    /// status builders, a dispatcher that picks one by ServiceGroup, a deadline helper, a writer
    /// for the later-entered special date and a lookup of its status number. The class declares no
    /// fields, so each call works only from its arguments and the DAO lookups it makes.
    /// </summary>
    public class DaltanixGenerateFirstStatusesAfterCreateStatement : BaseGenerateFirstStatusesAfterCreateStatement
    {
        /// <summary>
        /// Takes no arguments and sets nothing, since the class keeps no state of its own.
        /// </summary>
        public DaltanixGenerateFirstStatusesAfterCreateStatement()
        {
        }

        /// <summary>
        /// Returns three statuses for types 0, 1 and 2, or four when modelSpecialDate is set,
        /// adding type 3. All of them carry modelPguId and currentInspector_Id. The special date's
        /// value is never stored here; only its presence changes which statuses are built and how
        /// the elapsed time is divided. Type 0 sits at the creation time, the middle statuses sit
        /// at proportional offsets inside the elapsed interval, and the last one takes the current
        /// time.
        /// </summary>
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementAttraction(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id)
        {
            // Stays empty and is returned as is when dateTimeCreateViewModel is null.
            List<EPGUStatementStatus> statementStatusesToSave = new List<EPGUStatementStatus>();

            // The unit of work serves only the status type lookups and is disposed before the list
            // is returned; no status is handed to a DAO and SaveChanges is not called, so
            // persisting the list is left to the caller.
            using (var uow = new UnitOfWork())
            {
                // Without a creation time there is no start point for the timeline, so no status
                // is built and the empty list falls through to the return.
                if (dateTimeCreateViewModel.HasValue)
                {
                    // Both DAOs share the single unit of work opened above.
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    // Types 0, 1 and 2 are fetched for the service type found by modelServiceCode
                    // and currentRegionCode, and the service type is looked up again for each call
                    // with the same arguments. Later lines read DurationTime.Value and Id from
                    // these three. All three must therefore be found, and types 0 and 1 must have
                    // a DurationTime, or the Nullable Value access throws
                    // InvalidOperationException.
                    EPGUStatementStatusType statementStatusTypeReceivedByPgu = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 0);           //Получена порталом
                    EPGUStatementStatusType statementStatusTypeGonnaProcessedInRegion = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 1);    //Направлена в регион
                    EPGUStatementStatusType statementStatusTypeSwitchedToTALTATORService = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 2);
                    // Stays null unless modelSpecialDate has a value. Only in that case is type 3
                    // fetched and its Id read further down.
                    EPGUStatementStatusType statementStatusTypeNeedCorrectDateRevisionNumbers = null;                                                                                                           //Отметьте дату завершения сверки номеров

                    // Measured against the local clock, the same clock that supplies the
                    // DateTime.Now timestamps set below.
                    TimeSpan timeAfterRecievedFromPgu = DateTime.Now - dateTimeCreateViewModel.Value;
                    // This is the whole number of elapsed seconds, with milliseconds dropped. For
                    // example, 1 day, 2 hours and 3 minutes comes to 86400 + 7200 + 180 = 93780.
                    Int64 secondsAfterRecievedFromPgu = timeAfterRecievedFromPgu.Seconds + timeAfterRecievedFromPgu.Minutes * 60 + timeAfterRecievedFromPgu.Hours * 3600 + timeAfterRecievedFromPgu.Days * 86400;

                    // This is the split without a special date. Types 0 and 1 each weigh their
                    // DurationTime in minutes, converted to seconds, and the type 1 status is
                    // offset by type 0's share of the elapsed seconds. Example: 3600 s elapsed,
                    // type 0 at 10 min (600) and type 1 at 20 min (1200) give 3600*600/1800 = 1200
                    // s. Integer division truncates, so a fractional second is dropped.
                    Int64 secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60));
                    // Stays 0 when there is no special date, which sends the type 2 status to
                    // DateTime.Now below instead of an offset.
                    Int64 secondsFromCreateStatementToLastStatus = 0;

                    // These three are assigned once each, after the offsets are settled, and then
                    // added to the list in this order.
                    EPGUStatementStatus lastStatusInFistGroup;
                    EPGUStatementStatus firstStatusInSecodnGroup;
                    EPGUStatementStatus lastStatusInSecondGroup;

                    // With a special date, type 3 closes the timeline, so the elapsed time is
                    // split over three weights instead of two and both offsets are recomputed.
                    if (modelSpecialDate.HasValue)
                    {
                        // Type 3 is fetched only here, so its lookup result matters only when a
                        // special date is given.
                        statementStatusTypeNeedCorrectDateRevisionNumbers = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 3);

                        // Type 2 weighs DurationTime*60 when its DurationPeriodType is 1 and
                        // DurationTime*3600 otherwise; types 0 and 1 are always taken as minutes.
                        // Example: 3600 s elapsed, type 0 at 10 min (600), type 1 at 20 min
                        // (1200), and type 2 at 1 with period type 2 (3600). The total is 5400,
                        // and this offset is 3600*600/5400 = 400 s.
                        secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60) + (statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60));
                        // With the same numbers this is 3600*1800/5400 = 1200 s, the point where
                        // the weights of types 0 and 1 end. The type 2 status is placed there, and
                        // the type 3 status then takes the current time.
                        secondsFromCreateStatementToLastStatus = (secondsAfterRecievedFromPgu * ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60))) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60) + (statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60));
                    }

                    // Type 0 keeps the creation time exactly, with no offset.
                    lastStatusInFistGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = dateTimeCreateViewModel,
                        StatusCode = statementStatusTypeReceivedByPgu.Id,
                    };

                    // An offset of 0 can come from less than one second elapsed or from a type 0
                    // DurationTime of 0, and would give type 1 the same time as type 0. Adding 100
                    // ms keeps it strictly later.
                    firstStatusInSecodnGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToFirstStatus == 0 ? dateTimeCreateViewModel.Value.AddMilliseconds(100) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToFirstStatus),
                        StatusCode = statementStatusTypeGonnaProcessedInRegion.Id
                    };

                    // There are three cases. A nonzero offset places it at creation plus that many
                    // seconds. An offset of 0 without a special date, the normal path when no
                    // special date is given, uses the current time. An offset of 0 with a special
                    // date uses creation plus 200 ms, after the 100 ms fallback of type 1.
                    lastStatusInSecondGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToLastStatus == 0 ? !modelSpecialDate.HasValue ? DateTime.Now : dateTimeCreateViewModel.Value.AddMilliseconds(200) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToLastStatus),
                        StatusCode = statementStatusTypeSwitchedToTALTATORService.Id
                    };

                    // The list order follows the timeline: type 0, then type 1, then type 2, then
                    // type 3 when present.
                    statementStatusesToSave.Add(lastStatusInFistGroup);
                    statementStatusesToSave.Add(firstStatusInSecodnGroup);
                    statementStatusesToSave.Add(lastStatusInSecondGroup);

                    // Same condition as the block that fetched type 3, so
                    // statementStatusTypeNeedCorrectDateRevisionNumbers is set whenever it is read
                    // here.
                    if (modelSpecialDate.HasValue)
                    {
                        // Takes the current time, which is not before any seconds-based offset,
                        // because every offset is a share of at most the whole elapsed time
                        // measured earlier.
                        EPGUStatementStatus needCorrectDateRevisionNumbersLastStatusInSecondGroup = new EPGUStatementStatus
                        {
                            Inspector = currentInspector_Id,
                            Object_Id = modelPguId,
                            StatusChangeDate = DateTime.Now,
                            StatusCode = statementStatusTypeNeedCorrectDateRevisionNumbers.Id,
                        };

                        statementStatusesToSave.Add(needCorrectDateRevisionNumbersLastStatusInSecondGroup);
                    }
                }
            }
            // Empty when no creation time was given; otherwise three statuses, or four with a
            // special date.
            return statementStatusesToSave;
        }

        /// <summary>
        /// Builds the same three or four statuses as the Attraction builder, with the same weights,
        /// offsets and millisecond fallbacks. The extra status built for a special date is type 3,
        /// held in statementStatusTypeNeedCorrectDateCheckup. The dispatcher sends ServiceGroup 2
        /// here.
        /// </summary>
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementCarCheckup(DateTime? dateTimeCreateViewModel, 
                                                                                                     string modelPguId, 
                                                                                                     string modelServiceCode,
                                                                                                     DateTime? modelSpecialDate, 
                                                                                                     byte currentRegionCode, 
                                                                                                     long? currentInspector_Id)
        {
            // Returned empty when dateTimeCreateViewModel is null.
            List<EPGUStatementStatus> statementStatusesToSave = new List<EPGUStatementStatus>();

            using (var uow = new UnitOfWork())
            {
                // A null creation time skips every lookup, so the unit of work opens and closes
                // without any query.
                if (dateTimeCreateViewModel.HasValue)
                {
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    // As in the other builders, types 0, 1 and 2 must all be found for this
                    // service code and region; each lookup repeats the service type query.
                    EPGUStatementStatusType statementStatusTypeReceivedByPgu = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 0);           //Получена порталом
                    EPGUStatementStatusType statementStatusTypeGonnaProcessedInRegion = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 1);    //Направлена в регион
                    EPGUStatementStatusType statementStatusTypeSwitchedToTALTATORService = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 2);
                    EPGUStatementStatusType statementStatusTypeNeedCorrectDateCheckup = null;                                                                                                                   //Отметьте дату проведения осмотра

                    TimeSpan timeAfterRecievedFromPgu = DateTime.Now - dateTimeCreateViewModel.Value;
                    // Only the whole-second parts of the TimeSpan are summed: 2 minutes 5.9
                    // seconds gives 5 + 120 = 125.
                    Int64 secondsAfterRecievedFromPgu = timeAfterRecievedFromPgu.Seconds + timeAfterRecievedFromPgu.Minutes * 60 + timeAfterRecievedFromPgu.Hours * 3600 + timeAfterRecievedFromPgu.Days * 86400;

                    // Example: 125 s elapsed, type 0 at 5 min (300) and type 1 at 5 min (300) give
                    // 125*300/600 = 62 s, since 62.5 is truncated.
                    Int64 secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60));
                    Int64 secondsFromCreateStatementToLastStatus = 0;

                    EPGUStatementStatus lastStatusInFistGroup;
                    EPGUStatementStatus firstStatusInSecodnGroup;
                    EPGUStatementStatus lastStatusInSecondGroup;


                    // The special date only switches the split and adds type 3; the date value
                    // itself is not read in this method.
                    if (modelSpecialDate.HasValue)
                    {
                        statementStatusTypeNeedCorrectDateCheckup = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 3);

                        // When type 2 has DurationPeriodType 1 its weight is in minutes. Example:
                        // 125 s elapsed and weights 300, 300 and 2 min (120) give a total of 720
                        // and an offset of 125*300/720 = 52 s.
                        secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60) + (statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60));
                        // With the same numbers this is 125*600/720 = 104 s, so type 1 sits at +52
                        // s and type 2 at +104 s.
                        secondsFromCreateStatementToLastStatus = (secondsAfterRecievedFromPgu * ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60))) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60) + (statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60));
                    }

                    lastStatusInFistGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = dateTimeCreateViewModel,
                        StatusCode = statementStatusTypeReceivedByPgu.Id,
                    };

                    firstStatusInSecodnGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToFirstStatus == 0 ? dateTimeCreateViewModel.Value.AddMilliseconds(100) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToFirstStatus),
                        StatusCode = statementStatusTypeGonnaProcessedInRegion.Id
                    };

                    // When the offset is nonzero, type 2 is placed at creation plus that offset,
                    // between type 1 and the type 3 status set to the current time.
                    lastStatusInSecondGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToLastStatus == 0 ? !modelSpecialDate.HasValue ? DateTime.Now : dateTimeCreateViewModel.Value.AddMilliseconds(200) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToLastStatus),
                        StatusCode = statementStatusTypeSwitchedToTALTATORService.Id
                    };
                    
                    statementStatusesToSave.Add(lastStatusInFistGroup);
                    statementStatusesToSave.Add(firstStatusInSecodnGroup);
                    statementStatusesToSave.Add(lastStatusInSecondGroup);

                    // Adds the type 3 status last, so the list ends with the most recent entry.
                    if(modelSpecialDate.HasValue)
                    {
                        EPGUStatementStatus needCorrectDateCheckupLastStatusInSecondGroup = new EPGUStatementStatus
                        {
                            Inspector = currentInspector_Id,
                            Object_Id = modelPguId,
                            StatusChangeDate = DateTime.Now,
                            StatusCode = statementStatusTypeNeedCorrectDateCheckup.Id,
                        };

                        statementStatusesToSave.Add(needCorrectDateCheckupLastStatusInSecondGroup);
                    }
                }
            }

            return statementStatusesToSave;
        }

        /// <summary>
        /// Same construction as the Attraction builder: three statuses for types 0 to 2, plus type
        /// 3 at the current time when modelSpecialDate is set. The dispatcher sends ServiceGroup 1
        /// here.
        /// </summary>
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementCarRegistration(DateTime? dateTimeCreateViewModel, 
                                                                                                           string modelPguId, 
                                                                                                           string modelServiceCode,
                                                                                                           DateTime? modelSpecialDate, 
                                                                                                           byte currentRegionCode, 
                                                                                                           long? currentInspector_Id)
        {
            List<EPGUStatementStatus> statementStatusesToSave = new List<EPGUStatementStatus>();

            using (var uow = new UnitOfWork())
            {
                // Returns the empty list for a null creation time.
                if (dateTimeCreateViewModel.HasValue)
                {
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    // The same three lookups as the other builders, each keyed by the service type
                    // for modelServiceCode and currentRegionCode.
                    EPGUStatementStatusType statementStatusTypeReceivedByPgu = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 0);           //Получена порталом
                    EPGUStatementStatusType statementStatusTypeGonnaProcessedInRegion = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 1);    //Направлена в регион
                    EPGUStatementStatusType statementStatusTypeSwitchedToTALTATORService = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 2);
                    EPGUStatementStatusType statementStatusTypeNeedCorrectDateRevisionNumbers = null;                                                                                                           //Отметьте дату завершения сверки номеров

                    TimeSpan timeAfterRecievedFromPgu = DateTime.Now - dateTimeCreateViewModel.Value;
                    // Whole elapsed seconds.
                    Int64 secondsAfterRecievedFromPgu = timeAfterRecievedFromPgu.Seconds + timeAfterRecievedFromPgu.Minutes * 60 + timeAfterRecievedFromPgu.Hours * 3600 + timeAfterRecievedFromPgu.Days * 86400;

                    // If type 0 has a DurationTime of 0, this offset is 0 whatever the elapsed
                    // time. The type 1 status then falls back to creation plus 100 ms rather than
                    // sharing type 0's time.
                    Int64 secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60));
                    Int64 secondsFromCreateStatementToLastStatus = 0;

                    EPGUStatementStatus lastStatusInFistGroup;
                    EPGUStatementStatus firstStatusInSecodnGroup;
                    EPGUStatementStatus lastStatusInSecondGroup;

                    // Only in this branch is type 3 read, and it adds a third weight to the split.
                    if (modelSpecialDate.HasValue)
                    {
                        statementStatusTypeNeedCorrectDateRevisionNumbers = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 3);

                        secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60) + (statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60));
                        // Example: 7200 s elapsed, type 0 at 30 min (1800), type 1 at 30 min
                        // (1800) and type 2 at 2 hours (7200) give a total of 10800. This offset
                        // is 7200*3600/10800 = 2400 s, and the type 1 offset is 7200*1800/10800 =
                        // 1200 s.
                        secondsFromCreateStatementToLastStatus = (secondsAfterRecievedFromPgu * ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60))) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60) + (statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60));
                    }

                    lastStatusInFistGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = dateTimeCreateViewModel,
                        StatusCode = statementStatusTypeReceivedByPgu.Id,
                    };

                    firstStatusInSecodnGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToFirstStatus == 0 ? dateTimeCreateViewModel.Value.AddMilliseconds(100) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToFirstStatus),
                        StatusCode = statementStatusTypeGonnaProcessedInRegion.Id
                    };

                    // A 0 offset here uses the current time when there is no special date and
                    // creation plus 200 ms when there is one.
                    lastStatusInSecondGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToLastStatus == 0 ? !modelSpecialDate.HasValue ? DateTime.Now : dateTimeCreateViewModel.Value.AddMilliseconds(200) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToLastStatus),
                        StatusCode = statementStatusTypeSwitchedToTALTATORService.Id
                    };

                    statementStatusesToSave.Add(lastStatusInFistGroup);
                    statementStatusesToSave.Add(firstStatusInSecodnGroup);
                    statementStatusesToSave.Add(lastStatusInSecondGroup);


                    // The type 3 status closes the list at the current time.
                    if (modelSpecialDate.HasValue)
                    {
                        EPGUStatementStatus needCorrectDateRevisionNumbersLastStatusInSecondGroup = new EPGUStatementStatus
                        {
                            Inspector = currentInspector_Id,
                            Object_Id = modelPguId,
                            StatusChangeDate = DateTime.Now,
                            StatusCode = statementStatusTypeNeedCorrectDateRevisionNumbers.Id,
                        };

                        statementStatusesToSave.Add(needCorrectDateRevisionNumbersLastStatusInSecondGroup);
                    }
                }
            }

            return statementStatusesToSave;
        }

        /// <summary>
        /// Same construction as the Attraction builder, with type 3 added at the current time when
        /// modelSpecialDate is set. The dispatcher sends ServiceGroup 4 here, the group for which
        /// GetLimitSpecialDateAndLabel returns no deadline and GetOrderNumberForEnterSpecialDate
        /// returns null.
        /// </summary>
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementCertificateIssue(DateTime? dateTimeCreateViewModel, 
                                                                                                            string modelPguId, 
                                                                                                            string modelServiceCode,
                                                                                                            DateTime? modelSpecialDate, 
                                                                                                            byte currentRegionCode, 
                                                                                                            long? currentInspector_Id)
        {
            List<EPGUStatementStatus> statementStatusesToSave = new List<EPGUStatementStatus>();

            using (var uow = new UnitOfWork())
            {
                // A null creation time yields the empty list.
                if (dateTimeCreateViewModel.HasValue)
                {
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    // Types 0, 1 and 2 are fetched the same way as in the other builders.
                    EPGUStatementStatusType statementStatusTypeReceivedByPgu = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 0);           //Получена порталом
                    EPGUStatementStatusType statementStatusTypeGonnaProcessedInRegion = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 1);    //Направлена в регион
                    EPGUStatementStatusType statementStatusTypeSwitchedToTALTATORService = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 2);
                    EPGUStatementStatusType statementStatusTypeNeedCorrectDateRevisionNumbers = null;                                                                                                           //Отметьте дату завершения сверки номеров

                    TimeSpan timeAfterRecievedFromPgu = DateTime.Now - dateTimeCreateViewModel.Value;
                    Int64 secondsAfterRecievedFromPgu = timeAfterRecievedFromPgu.Seconds + timeAfterRecievedFromPgu.Minutes * 60 + timeAfterRecievedFromPgu.Hours * 3600 + timeAfterRecievedFromPgu.Days * 86400;

                    // The first split uses only the weights of types 0 and 1; type 2 joins the
                    // denominator only when a special date is given.
                    Int64 secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60));
                    Int64 secondsFromCreateStatementToLastStatus = 0;

                    EPGUStatementStatus lastStatusInFistGroup;
                    EPGUStatementStatus firstStatusInSecodnGroup;
                    EPGUStatementStatus lastStatusInSecondGroup;

                    // Fetches type 3 and recomputes both offsets over three weights.
                    if (modelSpecialDate.HasValue)
                    {
                        statementStatusTypeNeedCorrectDateRevisionNumbers = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 3);

                        secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60) + (statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60));
                        // Because the numerator holds the weights of types 0 and 1 and the
                        // denominator adds type 2, this offset is never larger than the elapsed
                        // seconds. For the same reason the type 1 offset computed above is never
                        // larger than this one.
                        secondsFromCreateStatementToLastStatus = (secondsAfterRecievedFromPgu * ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60))) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60) + (statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60));
                    }

                    lastStatusInFistGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = dateTimeCreateViewModel,
                        StatusCode = statementStatusTypeReceivedByPgu.Id,
                    };

                    firstStatusInSecodnGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToFirstStatus == 0 ? dateTimeCreateViewModel.Value.AddMilliseconds(100) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToFirstStatus),
                        StatusCode = statementStatusTypeGonnaProcessedInRegion.Id
                    };

                    // The current time applies only when the offset is 0 and no special date was
                    // given.
                    lastStatusInSecondGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToLastStatus == 0 ? !modelSpecialDate.HasValue ? DateTime.Now : dateTimeCreateViewModel.Value.AddMilliseconds(200) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToLastStatus),
                        StatusCode = statementStatusTypeSwitchedToTALTATORService.Id
                    };

                    statementStatusesToSave.Add(lastStatusInFistGroup);
                    statementStatusesToSave.Add(firstStatusInSecodnGroup);
                    statementStatusesToSave.Add(lastStatusInSecondGroup);

                    // With a special date, the list gets a fourth status of type 3 dated now.
                    if (modelSpecialDate.HasValue)
                    {
                        EPGUStatementStatus needCorrectDateRevisionNumbersLastStatusInSecondGroup = new EPGUStatementStatus
                        {
                            Inspector = currentInspector_Id,
                            Object_Id = modelPguId,
                            StatusChangeDate = DateTime.Now,
                            StatusCode = statementStatusTypeNeedCorrectDateRevisionNumbers.Id,
                        };

                        statementStatusesToSave.Add(needCorrectDateRevisionNumbersLastStatusInSecondGroup);
                    }
                }
            }

            return statementStatusesToSave;
        }

        /// <summary>
        /// Builds three statuses without a special date, just like the other builders. With a
        /// special date it builds six: types 0 to 4 placed at cumulative proportional offsets
        /// across the elapsed time, then type 5 at the current time. The weight of type 4 is part
        /// of the total but of no numerator, so the span from the type 4 status to now stands for
        /// type 4's duration. The dispatcher sends ServiceGroup 7 here, and for this group the
        /// special date status number is 5.
        /// </summary>
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementEducationLicense(DateTime? dateTimeCreateViewModel, 
                                                                                                           string modelPguId, 
                                                                                                           string modelServiceCode,
                                                                                                           DateTime? modelSpecialDate, 
                                                                                                           byte currentRegionCode, 
                                                                                                           long? currentInspector_Id)
        {
            // Returned empty when dateTimeCreateViewModel is null.
            List<EPGUStatementStatus> statementStatusesToSave = new List<EPGUStatementStatus>();

            using (var uow = new UnitOfWork())
            {
                // All lookups and offsets need a creation time, so nothing is built without one.
                if (dateTimeCreateViewModel.HasValue)
                {
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    EPGUStatementStatusType statementStatusTypeReceivedByPgu = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 0);           //Получена порталом
                    EPGUStatementStatusType statementStatusTypeGonnaProcessedInRegion = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 1);    //Направлена в регион
                    EPGUStatementStatusType statementStatusTypeSwitchedToTALTATORService = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 2);
                    // Types 3, 4 and 5 all stay null unless a special date is given; each is read
                    // only inside the matching branches below.
                    EPGUStatementStatusType statementStatusTypeNeedCorrectDateRevisionNumbers = null;                                                                                                           //Отметьте дату завершения сверки номеров
                    EPGUStatementStatusType statementStatusTypeNeedCorrectDateInspectorVisitStatement = null;                                                                                                   //Отметьте планируемую дату обучения в образовательной организации
                    EPGUStatementStatusType statementStatusTypeNeedSetEducationalOrganizationRegistry = null;                                                                                                   //Заполните данные реестра образовательного учреждения

                    TimeSpan timeAfterRecievedFromPgu = DateTime.Now - dateTimeCreateViewModel.Value;
                    Int64 secondsAfterRecievedFromPgu = timeAfterRecievedFromPgu.Seconds + timeAfterRecievedFromPgu.Minutes * 60 + timeAfterRecievedFromPgu.Hours * 3600 + timeAfterRecievedFromPgu.Days * 86400;

                    // The weights of the first two steps are their DurationTime in minutes. Both
                    // must be non-null, and their sum must not be 0.
                    Int64 secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60));
                    // These three offsets stay 0 without a special date. Only the last one affects
                    // a status in that case, sending type 2 to the current time.
                    Int64 secondsFromCreateStatementToLastStatus = 0;
                    Int64 secondsFromCreateStatementToRevisionNumbersStatus = 0;
                    Int64 secondsFromCreateStatementToInspectorVisitStatus = 0;

                    EPGUStatementStatus lastStatusInFistGroup;
                    EPGUStatementStatus firstStatusInSecodnGroup;
                    EPGUStatementStatus lastStatusInSecondGroup;

                    // With a special date, four weights share the elapsed time instead of two.
                    if (modelSpecialDate.HasValue)
                    {
                        // Types 3, 4 and 5 come from the same service type lookup as types 0 to 2.
                        // Types 3 and 4 must have a DurationTime; type 5 needs only an Id.
                        statementStatusTypeNeedCorrectDateRevisionNumbers = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 3);
                        statementStatusTypeNeedCorrectDateInspectorVisitStatement = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 4);
                        statementStatusTypeNeedSetEducationalOrganizationRegistry = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 5);

                        // The weight of the first group, in seconds, built from the
                        // DurationTime in minutes of both first steps.
                        Int32 firstGroupDuration = (statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60);
                        // Types 2, 3 and 4 each count DurationTime in minutes when
                        // DurationPeriodType is 1 and in hours otherwise. Type 5 gets no weight
                        // because its status takes the current time.
                        Int32 switchedToTALTATORServiceDuration = statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60;
                        Int32 revisionNumbersDuration = statementStatusTypeNeedCorrectDateRevisionNumbers.DurationPeriodType != 1 ? statementStatusTypeNeedCorrectDateRevisionNumbers.DurationTime.Value * 3600 : statementStatusTypeNeedCorrectDateRevisionNumbers.DurationTime.Value * 60;
                        Int32 inspectorVisitDuration = statementStatusTypeNeedCorrectDateInspectorVisitStatement.DurationPeriodType != 1 ? statementStatusTypeNeedCorrectDateInspectorVisitStatement.DurationTime.Value * 3600 : statementStatusTypeNeedCorrectDateInspectorVisitStatement.DurationTime.Value * 60;
                        // Also the denominator of every offset below, so it must not be 0 when a
                        // special date is given.
                        Int32 totalDuration = firstGroupDuration + switchedToTALTATORServiceDuration + revisionNumbersDuration + inspectorVisitDuration;

                        // Example: 10000 s elapsed, with first-group weights 600 and 1200, step 2 at
                        // 3600, step 3 at 3600 and step 4 at 3600. The total is 12600, and this
                        // offset is 10000*600/12600 = 476 s.
                        secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / totalDuration;
                        // With the same numbers, this is 10000*1800/12600 = 1428 s.
                        secondsFromCreateStatementToLastStatus = (secondsAfterRecievedFromPgu * firstGroupDuration) / totalDuration;
                        // With the same numbers, this is 10000*5400/12600 = 4285 s.
                        secondsFromCreateStatementToRevisionNumbersStatus = (secondsAfterRecievedFromPgu * (firstGroupDuration + switchedToTALTATORServiceDuration)) / totalDuration;
                        // With the same numbers, this is 10000*9000/12600 = 7142 s.
                        secondsFromCreateStatementToInspectorVisitStatus = (secondsAfterRecievedFromPgu * (firstGroupDuration + switchedToTALTATORServiceDuration + revisionNumbersDuration)) / totalDuration;
                    }

                    lastStatusInFistGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = dateTimeCreateViewModel,
                        StatusCode = statementStatusTypeReceivedByPgu.Id,
                    };

                    // Type 1 sits at the end of type 0's weight; the 100 ms fallback keeps it
                    // after type 0 when the offset truncates to 0.
                    firstStatusInSecodnGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToFirstStatus == 0 ? dateTimeCreateViewModel.Value.AddMilliseconds(100) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToFirstStatus),
                        StatusCode = statementStatusTypeGonnaProcessedInRegion.Id
                    };

                    // With a special date, type 2 sits where the first group's weight ends, 1428 s
                    // in the worked example above, or at creation plus 200 ms when that offset is
                    // 0.
                    lastStatusInSecondGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToLastStatus == 0 ? !modelSpecialDate.HasValue ? DateTime.Now : dateTimeCreateViewModel.Value.AddMilliseconds(200) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToLastStatus),
                        StatusCode = statementStatusTypeSwitchedToTALTATORService.Id
                    };

                    statementStatusesToSave.Add(lastStatusInFistGroup);
                    statementStatusesToSave.Add(firstStatusInSecodnGroup);
                    statementStatusesToSave.Add(lastStatusInSecondGroup);

                    if (modelSpecialDate.HasValue)
                    {
                        // Type 3 sits where type 2's weight ends. Its 300 ms fallback keeps it
                        // after the 100 ms and 200 ms fallbacks when several offsets truncate to
                        // 0, for example with under one second elapsed.
                        EPGUStatementStatus needCorrectDateRevisionNumbersStatus = new EPGUStatementStatus
                        {
                            Inspector = currentInspector_Id,
                            Object_Id = modelPguId,
                            StatusChangeDate = secondsFromCreateStatementToRevisionNumbersStatus == 0 ? dateTimeCreateViewModel.Value.AddMilliseconds(300) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToRevisionNumbersStatus),
                            StatusCode = statementStatusTypeNeedCorrectDateRevisionNumbers.Id,
                        };
                        

                        // Type 4 sits where type 3's weight ends, with a 400 ms fallback that
                        // continues the same ordering.
                        EPGUStatementStatus NeedCorrectDateInspectorVisitStatement = new EPGUStatementStatus
                        {
                            Inspector = currentInspector_Id,
                            Object_Id = modelPguId,
                            StatusChangeDate = secondsFromCreateStatementToInspectorVisitStatus == 0 ? dateTimeCreateViewModel.Value.AddMilliseconds(400) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToInspectorVisitStatus),
                            StatusCode = statementStatusTypeNeedCorrectDateInspectorVisitStatement.Id,
                        };
                        
                        // Type 5 takes the current time, after every seconds-based offset, and
                        // closes the timeline.
                        EPGUStatementStatus NeedSetEducationalOrganizationRegistry = new EPGUStatementStatus
                        {
                            Inspector = currentInspector_Id,
                            Object_Id = modelPguId,
                            StatusChangeDate = DateTime.Now,
                            StatusCode = statementStatusTypeNeedSetEducationalOrganizationRegistry.Id,
                        };

                        // Appended in timeline order after types 0 to 2, so with a special date
                        // the list holds six statuses, from type 0 to type 5.
                        statementStatusesToSave.Add(needCorrectDateRevisionNumbersStatus);
                        statementStatusesToSave.Add(NeedCorrectDateInspectorVisitStatement);
                        statementStatusesToSave.Add(NeedSetEducationalOrganizationRegistry);

                    }
                }
            }

            return statementStatusesToSave;
        }

        /// <summary>
        /// Builds exactly three statuses whenever a creation time is given. Type 0 is at creation,
        /// type 1 at its proportional offset and type 2 at the current time. modelSpecialDate is
        /// not read. The dispatcher sends ServiceGroup 10 here.
        /// </summary>
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementIssueBlankToManufacturer(DateTime? dateTimeCreateViewModel, 
                                                                                                                   string modelPguId, 
                                                                                                                   string modelServiceCode,
                                                                                                                   DateTime? modelSpecialDate, 
                                                                                                                   byte currentRegionCode, 
                                                                                                                   long? currentInspector_Id)
        {
            List<EPGUStatementStatus> statementStatusesToSave = new List<EPGUStatementStatus>();

            using (var uow = new UnitOfWork())
            {
                // Returns the empty list for a null creation time.
                if (dateTimeCreateViewModel.HasValue)
                {
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    EPGUStatementStatusType statementStatusTypeReceivedByPgu = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 0);           //Получена порталом
                    EPGUStatementStatusType statementStatusTypeGonnaProcessedInRegion = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 1);    //Направлена в регион
                    // Only types 0, 1 and 2 are fetched, since this builder never adds a later
                    // status.
                    EPGUStatementStatusType statementStatusTypeSwitchedToTALTATORService = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 2);
                    
                    TimeSpan timeAfterRecievedFromPgu = DateTime.Now - dateTimeCreateViewModel.Value;
                    Int64 secondsAfterRecievedFromPgu = timeAfterRecievedFromPgu.Seconds + timeAfterRecievedFromPgu.Minutes * 60 + timeAfterRecievedFromPgu.Hours * 3600 + timeAfterRecievedFromPgu.Days * 86400;

                    // Example: 600 s elapsed, type 0 at 1 min (60) and type 1 at 9 min (540) give
                    // 600*60/600 = 60 s.
                    Int64 secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60));

                    EPGUStatementStatus lastStatusInFistGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = dateTimeCreateViewModel,
                        StatusCode = statementStatusTypeReceivedByPgu.Id,
                    };

                    EPGUStatementStatus firstStatusInSecodnGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToFirstStatus == 0 ? dateTimeCreateViewModel.Value.AddMilliseconds(100) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToFirstStatus),
                        StatusCode = statementStatusTypeGonnaProcessedInRegion.Id
                    };

                    // Type 2 always takes the current time here, with no offset computed for it.
                    EPGUStatementStatus lastStatusInSecondGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = DateTime.Now,
                        StatusCode = statementStatusTypeSwitchedToTALTATORService.Id
                    };

                    // The list holds type 0, type 1 and type 2 in that order.
                    statementStatusesToSave.Add(lastStatusInFistGroup);
                    statementStatusesToSave.Add(firstStatusInSecodnGroup);
                    statementStatusesToSave.Add(lastStatusInSecondGroup);
                }
            }

            return statementStatusesToSave;
        }

        /// <summary>
        /// Same construction as the Attraction builder, with type 3, held in
        /// statementStatusTypeNeedCorrectDateComission, added at the current time when
        /// modelSpecialDate is set. The dispatcher sends ServiceGroup 9 here.
        /// </summary>
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementPretentionComission(DateTime? dateTimeCreateViewModel, 
                                                                                                              string modelPguId, 
                                                                                                              string modelServiceCode,
                                                                                                              DateTime? modelSpecialDate,
                                                                                                              byte currentRegionCode, 
                                                                                                              long? currentInspector_Id)
        {
            List<EPGUStatementStatus> statementStatusesToSave = new List<EPGUStatementStatus>();

            using (var uow = new UnitOfWork())
            {
                // A null creation time leaves the list empty.
                if (dateTimeCreateViewModel.HasValue)
                {
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    // Types 0, 1 and 2 must be found for this service code and region, as in the
                    // other builders.
                    EPGUStatementStatusType statementStatusTypeReceivedByPgu = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 0);           //Получена порталом
                    EPGUStatementStatusType statementStatusTypeGonnaProcessedInRegion = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 1);    //Направлена в регион
                    EPGUStatementStatusType statementStatusTypeSwitchedToTALTATORService = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 2);
                    EPGUStatementStatusType statementStatusTypeNeedCorrectDateComission = null;                                                                                                                //Отметьте дату проведения комиссии

                    TimeSpan timeAfterRecievedFromPgu = DateTime.Now - dateTimeCreateViewModel.Value;
                    Int64 secondsAfterRecievedFromPgu = timeAfterRecievedFromPgu.Seconds + timeAfterRecievedFromPgu.Minutes * 60 + timeAfterRecievedFromPgu.Hours * 3600 + timeAfterRecievedFromPgu.Days * 86400;

                    // Two-weight split used when no special date is given.
                    Int64 secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60));
                    Int64 secondsFromCreateStatementToLastStatus = 0;

                    EPGUStatementStatus lastStatusInFistGroup;
                    EPGUStatementStatus firstStatusInSecodnGroup;
                    EPGUStatementStatus lastStatusInSecondGroup;

                    // Fetches type 3 and spreads the elapsed time over the weights of types 0, 1
                    // and 2.
                    if (modelSpecialDate.HasValue)
                    {
                        statementStatusTypeNeedCorrectDateComission = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 3);

                        secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60) + (statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60));
                        // Example: 1000 s elapsed, type 0 at 10 min (600), type 1 at 10 min (600)
                        // and type 2 at 1 with period type 1 (60) give a total of 1260. This
                        // offset is 1000*1200/1260 = 952 s, and the type 1 offset is 1000*600/1260
                        // = 476 s.
                        secondsFromCreateStatementToLastStatus = (secondsAfterRecievedFromPgu * ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60))) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60) + (statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60));
                    }

                    lastStatusInFistGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = dateTimeCreateViewModel,
                        StatusCode = statementStatusTypeReceivedByPgu.Id,
                    };

                    firstStatusInSecodnGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToFirstStatus == 0 ? dateTimeCreateViewModel.Value.AddMilliseconds(100) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToFirstStatus),
                        StatusCode = statementStatusTypeGonnaProcessedInRegion.Id
                    };

                    // A 0 offset means the current time without a special date and creation plus
                    // 200 ms with one.
                    lastStatusInSecondGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToLastStatus == 0 ? !modelSpecialDate.HasValue ? DateTime.Now : dateTimeCreateViewModel.Value.AddMilliseconds(200) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToLastStatus),
                        StatusCode = statementStatusTypeSwitchedToTALTATORService.Id
                    };

                    statementStatusesToSave.Add(lastStatusInFistGroup);
                    statementStatusesToSave.Add(firstStatusInSecodnGroup);
                    statementStatusesToSave.Add(lastStatusInSecondGroup);

                    if (modelSpecialDate.HasValue)
                    {
                        // Despite its variable name, this status carries the type 3 Id fetched
                        // into statementStatusTypeNeedCorrectDateComission, dated now.
                        EPGUStatementStatus needCorrectDateRevisionNumbersLastStatusInSecondGroup = new EPGUStatementStatus
                        {
                            Inspector = currentInspector_Id,
                            Object_Id = modelPguId,
                            StatusChangeDate = DateTime.Now,
                            StatusCode = statementStatusTypeNeedCorrectDateComission.Id,
                        };

                        statementStatusesToSave.Add(needCorrectDateRevisionNumbersLastStatusInSecondGroup);
                    }
                }
            }

            return statementStatusesToSave;
        }

        /// <summary>
        /// Same construction as the Attraction builder, with type 3, held in
        /// statementStatusTypeNeedCorrectDateEstimation, added at the current time when
        /// modelSpecialDate is set. The dispatcher sends ServiceGroup 8 here.
        /// </summary>
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementTechnicalEstimation(DateTime? dateTimeCreateViewModel, 
                                                                                                              string modelPguId,
                                                                                                              string modelServiceCode,
                                                                                                              DateTime? modelSpecialDate, 
                                                                                                              byte currentRegionCode, 
                                                                                                              long? currentInspector_Id)
        {
            List<EPGUStatementStatus> statementStatusesToSave = new List<EPGUStatementStatus>();

            using (var uow = new UnitOfWork())
            {
                // Nothing is built without a creation time.
                if (dateTimeCreateViewModel.HasValue)
                {
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    EPGUStatementStatusType statementStatusTypeReceivedByPgu = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 0);           //Получена порталом
                    EPGUStatementStatusType statementStatusTypeGonnaProcessedInRegion = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 1);    //Направлена в регион
                    EPGUStatementStatusType statementStatusTypeSwitchedToTALTATORService = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 2);
                    EPGUStatementStatusType statementStatusTypeNeedCorrectDateEstimation = null;                                                                                                                //Отметьте дату проведения оценки

                    TimeSpan timeAfterRecievedFromPgu = DateTime.Now - dateTimeCreateViewModel.Value;
                    Int64 secondsAfterRecievedFromPgu = timeAfterRecievedFromPgu.Seconds + timeAfterRecievedFromPgu.Minutes * 60 + timeAfterRecievedFromPgu.Hours * 3600 + timeAfterRecievedFromPgu.Days * 86400;

                    // The weights of types 0 and 1 are their DurationTime minutes converted to
                    // seconds.
                    Int64 secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60));
                    Int64 secondsFromCreateStatementToLastStatus = 0;

                    EPGUStatementStatus lastStatusInFistGroup;
                    EPGUStatementStatus firstStatusInSecodnGroup;
                    EPGUStatementStatus lastStatusInSecondGroup;

                    // The presence of a special date adds type 2 to the denominator and type 3 to
                    // the list.
                    if (modelSpecialDate.HasValue)
                    {
                        statementStatusTypeNeedCorrectDateEstimation = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 3);

                        secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60) + (statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60));
                        // The type 2 status lands where the weights of types 0 and 1 end, within
                        // the elapsed interval.
                        secondsFromCreateStatementToLastStatus = (secondsAfterRecievedFromPgu * ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60))) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60) + (statementStatusTypeSwitchedToTALTATORService.DurationPeriodType != 1 ? statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 3600 : statementStatusTypeSwitchedToTALTATORService.DurationTime.Value * 60));
                    }

                    lastStatusInFistGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = dateTimeCreateViewModel,
                        StatusCode = statementStatusTypeReceivedByPgu.Id,
                    };

                    firstStatusInSecodnGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToFirstStatus == 0 ? dateTimeCreateViewModel.Value.AddMilliseconds(100) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToFirstStatus),
                        StatusCode = statementStatusTypeGonnaProcessedInRegion.Id
                    };

                    // The type 2 date follows the same three-case rule as the other builders.
                    lastStatusInSecondGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToLastStatus == 0 ? !modelSpecialDate.HasValue ? DateTime.Now : dateTimeCreateViewModel.Value.AddMilliseconds(200) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToLastStatus),
                        StatusCode = statementStatusTypeSwitchedToTALTATORService.Id
                    };

                    statementStatusesToSave.Add(lastStatusInFistGroup);
                    statementStatusesToSave.Add(firstStatusInSecodnGroup);
                    statementStatusesToSave.Add(lastStatusInSecondGroup);

                    // Adds type 3 dated now when a special date was given.
                    if (modelSpecialDate.HasValue)
                    {
                        EPGUStatementStatus needCorrectDateRevisionNumbersLastStatusInSecondGroup = new EPGUStatementStatus
                        {
                            Inspector = currentInspector_Id,
                            Object_Id = modelPguId,
                            StatusChangeDate = DateTime.Now,
                            StatusCode = statementStatusTypeNeedCorrectDateEstimation.Id,
                        };

                        statementStatusesToSave.Add(needCorrectDateRevisionNumbersLastStatusInSecondGroup);
                    }
                }
            }

            return statementStatusesToSave;
        }

        /// <summary>
        /// Builds exactly three statuses whenever a creation time is given, like the builder for
        /// ServiceGroup 10: type 2 takes the current time and modelSpecialDate is not read. The
        /// dispatcher sends ServiceGroup 6 here.
        /// </summary>
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementTempCertificateIssue(DateTime? dateTimeCreateViewModel, 
                                                                                                               string modelPguId,
                                                                                                               string modelServiceCode,
                                                                                                               DateTime? modelSpecialDate, 
                                                                                                               byte currentRegionCode, 
                                                                                                               long? currentInspector_Id)
        {
            List<EPGUStatementStatus> statementStatusesToSave = new List<EPGUStatementStatus>();

            using (var uow = new UnitOfWork())
            {
                // A null creation time returns the empty list.
                if (dateTimeCreateViewModel.HasValue)
                {
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    EPGUStatementStatusType statementStatusTypeReceivedByPgu = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 0);           //Получена порталом
                    EPGUStatementStatusType statementStatusTypeGonnaProcessedInRegion = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 1);    //Направлена в регион
                    EPGUStatementStatusType statementStatusTypeSwitchedToTALTATORService = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode).Id, 2);

                    TimeSpan timeAfterRecievedFromPgu = DateTime.Now - dateTimeCreateViewModel.Value;
                    Int64 secondsAfterRecievedFromPgu = timeAfterRecievedFromPgu.Seconds + timeAfterRecievedFromPgu.Minutes * 60 + timeAfterRecievedFromPgu.Hours * 3600 + timeAfterRecievedFromPgu.Days * 86400;

                    // Two-weight split of the elapsed time between types 0 and 1; type 2 needs no
                    // offset here.
                    Int64 secondsFromCreateStatementToFirstStatus = (secondsAfterRecievedFromPgu * statementStatusTypeReceivedByPgu.DurationTime.Value * 60) / ((statementStatusTypeReceivedByPgu.DurationTime.Value * 60) + (statementStatusTypeGonnaProcessedInRegion.DurationTime.Value * 60));
                   
                    EPGUStatementStatus lastStatusInFistGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = dateTimeCreateViewModel,
                        StatusCode = statementStatusTypeReceivedByPgu.Id,
                    };

                    EPGUStatementStatus firstStatusInSecodnGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = secondsFromCreateStatementToFirstStatus == 0 ? dateTimeCreateViewModel.Value.AddMilliseconds(100) : dateTimeCreateViewModel.Value.AddSeconds(secondsFromCreateStatementToFirstStatus),
                        StatusCode = statementStatusTypeGonnaProcessedInRegion.Id
                    };

                    // Type 2 is dated now unconditionally.
                    EPGUStatementStatus lastStatusInSecondGroup = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = modelPguId,
                        StatusChangeDate = DateTime.Now,
                        StatusCode = statementStatusTypeSwitchedToTALTATORService.Id
                    };

                    // The list is in timeline order: type 0, type 1, type 2.
                    statementStatusesToSave.Add(lastStatusInFistGroup);
                    statementStatusesToSave.Add(firstStatusInSecodnGroup);
                    statementStatusesToSave.Add(lastStatusInSecondGroup);
                }
            }

            return statementStatusesToSave;
        }

        /// <summary>
        /// Looks up the service type for modelServiceCode and currentRegionCode and passes every
        /// argument to the builder for its ServiceGroup. modelInspectionDate becomes the builder's
        /// modelSpecialDate. The mapping is 11 Attraction, 2 CarCheckup, 1 CarRegistration, 4
        /// CertificateIssue, 10 IssueBlankToManufacturer, 7 EducationLicense, 8
        /// TechnicalEstimation, 9 PretentionComission and 6 TempCertificateIssue. Any other group
        /// gets an empty list.
        /// </summary>
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatement(DateTime? dateTimeCreateViewModel, 
                                                                                            string modelPguId,
                                                                                            string modelServiceCode,
                                                                                            DateTime? modelInspectionDate,
                                                                                            byte currentRegionCode, 
                                                                                            long? currentInspector_Id)
        {
            // This unit of work is used only for the service type lookup. The chosen builder opens
            // its own while this one is still open, and this one is disposed once the builder has
            // returned.
            using (var uow = new UnitOfWork())
            {
                EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);
                // The service type must be found, since its ServiceGroup is read without a null
                // check.
                EPGUServiceType serviceTypeOfModel = serviceTypeDAO.GetByServiceCode(modelServiceCode, currentRegionCode);

                // Each branch returns the builder's list directly, so at most one builder runs per
                // call.
                if (serviceTypeOfModel.ServiceGroup == 11L)     //и дальше по всем группам сервисов
                {
                    return GenerateFirstStatusesAfterCreateStatementAttraction(dateTimeCreateViewModel, modelPguId, modelServiceCode, modelInspectionDate, currentRegionCode, currentInspector_Id);
                }
                else if (serviceTypeOfModel.ServiceGroup == 2L)
                {
                    return GenerateFirstStatusesAfterCreateStatementCarCheckup(dateTimeCreateViewModel, modelPguId, modelServiceCode, modelInspectionDate, currentRegionCode, currentInspector_Id);
                }
                else if (serviceTypeOfModel.ServiceGroup == 1L)
                {
                    return GenerateFirstStatusesAfterCreateStatementCarRegistration(dateTimeCreateViewModel, modelPguId, modelServiceCode, modelInspectionDate, currentRegionCode, currentInspector_Id);
                }
                else if (serviceTypeOfModel.ServiceGroup == 4L)
                {
                    return GenerateFirstStatusesAfterCreateStatementCertificateIssue(dateTimeCreateViewModel, modelPguId, modelServiceCode, modelInspectionDate, currentRegionCode, currentInspector_Id);
                }
                else if (serviceTypeOfModel.ServiceGroup == 10L)
                {
                    return GenerateFirstStatusesAfterCreateStatementIssueBlankToManufacturer(dateTimeCreateViewModel, modelPguId, modelServiceCode, modelInspectionDate, currentRegionCode, currentInspector_Id);
                }
                else if (serviceTypeOfModel.ServiceGroup == 7L)
                {
                    return GenerateFirstStatusesAfterCreateStatementEducationLicense(dateTimeCreateViewModel, modelPguId, modelServiceCode, modelInspectionDate, currentRegionCode, currentInspector_Id);
                }
                else if (serviceTypeOfModel.ServiceGroup == 8L)
                {
                    return GenerateFirstStatusesAfterCreateStatementTechnicalEstimation(dateTimeCreateViewModel, modelPguId, modelServiceCode, modelInspectionDate, currentRegionCode, currentInspector_Id);
                }
                else if (serviceTypeOfModel.ServiceGroup == 9L)
                {
                    return GenerateFirstStatusesAfterCreateStatementPretentionComission(dateTimeCreateViewModel, modelPguId, modelServiceCode, modelInspectionDate, currentRegionCode, currentInspector_Id);
                }
                else if (serviceTypeOfModel.ServiceGroup == 6L)
                {
                    return GenerateFirstStatusesAfterCreateStatementTempCertificateIssue(dateTimeCreateViewModel, modelPguId, modelServiceCode, modelInspectionDate, currentRegionCode, currentInspector_Id);
                }

            }

            // Reached only for a ServiceGroup matched by none of the branches; an empty list then
            // means no first statuses are created.
            return new List<EPGUStatementStatus>();
        }


        /// <summary>
        /// Returns a deadline for entering the special date, plus two label parts through the out
        /// parameters, according to the service group. Groups 11 and 1 allow 5 working days, 2
        /// allows 7, 7 allows 29, and 8 and 9 allow 10. Groups 4 and 10 and every other value,
        /// including 6, return null with both labels null. statementDate.Value is read only in the
        /// branches with a working-day count, so a null statementDate throws
        /// InvalidOperationException there but is accepted elsewhere.
        /// </summary>
        public override DateTime? GetLimitSpecialDateAndLabel(long serviceGroupId, DateTime? statementDate, out string firstPartOfLabel, out string secondPartOfLabel)
        {

            if (serviceGroupId == 11)
            {
                // Groups 11 and 1 return identical label parts and the same 5-day count.
                firstPartOfLabel = "Введите дату проведения";
                secondPartOfLabel = "сверки номеров узлов и агрегатов";
                Int32 workingDays = 5;

                // Example: a statement dated Friday at 14:00 with 5 working days ends on the
                // following Friday at 23:59:59.
                return AddWorkDaysToEndOfDate(statementDate.Value, workingDays);
            }
            else if (serviceGroupId == 2)
            {
                firstPartOfLabel = "Введите дату проведения";
                secondPartOfLabel = "технического осмотра машины";
                Int32 workingDays = 7;

                // Example: a statement dated Wednesday with 7 working days ends on the Friday of
                // the next week, nine days later, at 23:59:59.
                return AddWorkDaysToEndOfDate(statementDate.Value, workingDays);
            }
            else if (serviceGroupId == 1)
            {
                firstPartOfLabel = "Введите дату проведения";
                secondPartOfLabel = "сверки номеров узлов и агрегатов";
                Int32 workingDays = 5;

                return AddWorkDaysToEndOfDate(statementDate.Value, workingDays);
            }
            else if (serviceGroupId == 4)
            {
                // Both out parameters must be assigned on every path, so the groups without a
                // deadline set them to null explicitly.
                firstPartOfLabel = null;
                secondPartOfLabel = null;

                return null;
            }
            else if (serviceGroupId == 10)
            {
                firstPartOfLabel = null;
                secondPartOfLabel = null;

                return null;
            }
            else if (serviceGroupId == 7)
            {
                firstPartOfLabel = "Введите дату обследования";
                secondPartOfLabel = "образовательного учреждения";
                Int32 workingDays = 29;

                // Example: a statement dated Monday with 29 working days counts Tuesday to Friday
                // as 4, then five full weeks as 25, and ends on the Friday 39 days later at
                // 23:59:59.
                return AddWorkDaysToEndOfDate(statementDate.Value, workingDays);
            }
            else if (serviceGroupId == 8)
            {
                firstPartOfLabel = "Введите дату проведения";
                secondPartOfLabel = "оценки тех. состояния";
                Int32 workingDays = 10;

                // Groups 8 and 9 both allow 10 working days, two full weeks: a Monday statement
                // ends on the Monday 14 days later at 23:59:59.
                return AddWorkDaysToEndOfDate(statementDate.Value, workingDays);
            }
            else if (serviceGroupId == 9)
            {
                firstPartOfLabel = "Введите дату проведения";
                secondPartOfLabel = "комиссии по рассмотрению";
                Int32 workingDays = 10;

                return AddWorkDaysToEndOfDate(statementDate.Value, workingDays);
            }
            else
            {
                // Any group not listed, including 6, gets no deadline and no labels.
                firstPartOfLabel = null;
                secondPartOfLabel = null;

                return null;
            }

        }
        /// <summary>
        /// Counts working days forward from the end of the statement day and returns the end of the
        /// last counted day. Example: Friday with 2 days gives the following Tuesday at 23:59:59.
        /// With 0 days the loop does not run and the result is the statement day at 23:59:59. Every
        /// caller in this class passes a positive count.
        /// </summary>
        private DateTime AddWorkDaysToEndOfDate(DateTime statementDate, Int32 workingDays)
        {
            // Sets the time to 23:59:59 whatever the statement's time of day, so the deadline
            // falls at the very end of a day. This constructor yields an unspecified DateTimeKind
            // and drops any fraction of a second.
            DateTime dateTo = new DateTime(statementDate.Year, statementDate.Month, statementDate.Day, 23, 59, 59);

            // Each pass moves one calendar day forward and counts it only if it is a weekday, so
            // the loop stops on the day that uses up the last working day.
            while (workingDays != 0)
            {
                dateTo = dateTo.AddDays(1);
                // Only Saturday and Sunday are skipped and public holidays are not considered. A
                // statement dated on a weekend starts counting from the next Monday.
                if (dateTo.DayOfWeek != DayOfWeek.Saturday && dateTo.DayOfWeek != DayOfWeek.Sunday)
                {
                    --workingDays;
                }
            }

            return dateTo;
        }

        /// <summary>
        /// Records a special date entered after creation. For groups 11, 2, 1, 7, 8 and 9 it loads
        /// the stored statement by statementId, sets its group-specific date field and adds one
        /// status dated now, then saves. Groups 11, 2, 1, 8 and 9 add type 3 and group 7 adds type
        /// 5, matching GetOrderNumberForEnterSpecialDate. Groups 4 and 10 and any other value, 6
        /// included, change nothing and save nothing.
        /// </summary>
        public override void ActionsWithSpecialDate(Int64 serviceGroupId, Int64 statementId, string statementPguId, string statementServiceCode, byte currentRegionCode, long? currentInspector_Id, DateTime specialDate)
        {
            if (serviceGroupId == 11L)     //и дальше по всем группам сервисов
            {

                // The statement, the lookups and the new status all go through this one unit of
                // work, and its single SaveChanges call below covers both the date change and the
                // added status.
                using (var uow = new UnitOfWork())
                {
                    EPGUAttractionStatementDAO attractionStatementDAO = new EPGUAttractionStatementDAO(uow);
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);


                    // GetById must return a statement, since its property is set without a null
                    // check.
                    EPGUAttractionStatement attractionStatement = attractionStatementDAO.GetById(statementId);

                    // Attraction statements keep the special date in DateRevisionNumbers, the same
                    // property that car registration statements use.
                    attractionStatement.DateRevisionNumbers = specialDate;

                    // The status type is resolved from statementServiceCode and currentRegionCode,
                    // not from serviceGroupId, so the two must belong together.
                    var statementStatusType = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(statementServiceCode, currentRegionCode).Id, 3);

                    EPGUStatementStatus increaseStatementStatus = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = statementPguId,
                        StatusChangeDate = DateTime.Now,
                        StatusCode = statementStatusType.Id,
                    };

                    EPGUStatementStatusDAO statementStatusDAO = new EPGUStatementStatusDAO(uow);
                    statementStatusDAO.Add(increaseStatementStatus);

                    // Without this call neither the new date nor the added status is written; it
                    // runs once, after both changes are made.
                    uow.SaveChanges();
                }

            }
            else if (serviceGroupId == 2L)
            {
                using (var uow = new UnitOfWork())
                {
                    EPGUCarCheckupStatementDAO carCheckupStatementDAO = new EPGUCarCheckupStatementDAO(uow);
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    // Loads the car checkup statement by statementId; it must exist.
                    EPGUCarCheckupStatement carCheckupStatement = carCheckupStatementDAO.GetById(statementId);

                    // Car checkup statements keep the special date in CheckupDate.
                    carCheckupStatement.CheckupDate = specialDate;

                    var statementStatusType = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(statementServiceCode, currentRegionCode).Id, 3);

                    EPGUStatementStatus needCorrectDateCheckupAfterEnteredDateCheckupStatement = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = statementPguId,
                        StatusChangeDate = DateTime.Now,
                        StatusCode = statementStatusType.Id,
                    };

                    EPGUStatementStatusDAO statementStatusDAO = new EPGUStatementStatusDAO(uow);
                    statementStatusDAO.Add(needCorrectDateCheckupAfterEnteredDateCheckupStatement);

                    // Saves the checkup date and the type 3 status together.
                    uow.SaveChanges();
                }
            }
            else if (serviceGroupId == 1L)
            {

                using (var uow = new UnitOfWork())
                {
                    EPGUCarRegistrationStatementDAO carRegistrationStatementDAO = new EPGUCarRegistrationStatementDAO(uow);
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    // Loads the car registration statement by statementId; it must exist.
                    EPGUCarRegistrationStatement carRegistrationStatement = carRegistrationStatementDAO.GetById(statementId);

                    carRegistrationStatement.DateRevisionNumbers = specialDate;

                    var statementStatusType = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(statementServiceCode, currentRegionCode).Id, 3);

                    EPGUStatementStatus increaseStatementStatus = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = statementPguId,
                        StatusChangeDate = DateTime.Now,
                        StatusCode = statementStatusType.Id,
                    };

                    EPGUStatementStatusDAO statementStatusDAO = new EPGUStatementStatusDAO(uow);
                    statementStatusDAO.Add(increaseStatementStatus);

                    // Saves DateRevisionNumbers and the type 3 status together.
                    uow.SaveChanges();
                }

            }
            else if (serviceGroupId == 4L)
            {

            }
            else if (serviceGroupId == 10L)
            {

            }
            else if (serviceGroupId == 7L)
            {
                // Group 7 works on an EPGUEducationLicenseStatement and stores the date in
                // InspectionDate.
                using (var uow = new UnitOfWork())
                {
                    EPGUEducationLicenseStatementDAO statementDAO = new EPGUEducationLicenseStatementDAO(uow);
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    EPGUEducationLicenseStatement statement = statementDAO.GetById(statementId);

                    statement.InspectionDate = specialDate;

                    // Number 5 rather than 3: for this group the status tied to the special date
                    // is type 5, the same number GetOrderNumberForEnterSpecialDate returns for
                    // group 7.
                    var statementStatusType = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(statementServiceCode, currentRegionCode).Id, 5);

                    EPGUStatementStatus needSetEducationalOrganizationRegistry = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = statementPguId,
                        StatusChangeDate = DateTime.Now,
                        StatusCode = statementStatusType.Id,
                    };

                    EPGUStatementStatusDAO statementStatusDAO = new EPGUStatementStatusDAO(uow);
                    statementStatusDAO.Add(needSetEducationalOrganizationRegistry);

                    // Saves InspectionDate and the type 5 status together.
                    uow.SaveChanges();
                }
            }
            else if (serviceGroupId == 8L)
            {
                // Group 8 loads an EPGUTechnicalEstimation by statementId and stores the date in
                // EstimationDate.
                using (var uow = new UnitOfWork())
                {
                    EPGUTechnicalEstimationDAO estimationDAO = new EPGUTechnicalEstimationDAO(uow);
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    EPGUTechnicalEstimation estimation = estimationDAO.GetById(statementId);

                    estimation.EstimationDate = specialDate;

                    var statementStatusType = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(statementServiceCode, currentRegionCode).Id, 3);

                    EPGUStatementStatus needCorrectDateEstimationAfterEnteredDateEstimationStatement = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = statementPguId,
                        StatusChangeDate = DateTime.Now,
                        StatusCode = statementStatusType.Id,
                    };

                    EPGUStatementStatusDAO statementStatusDAO = new EPGUStatementStatusDAO(uow);
                    statementStatusDAO.Add(needCorrectDateEstimationAfterEnteredDateEstimationStatement);

                    // Saves EstimationDate and the type 3 status together.
                    uow.SaveChanges();
                }
            }
            else if (serviceGroupId == 9L)
            {
                // Group 9 loads an EPGUPretentionComission by statementId and stores the date in
                // ComissionDate.
                using (var uow = new UnitOfWork())
                {
                    EPGUPretentionComissionDAO pretentionComissionDAO = new EPGUPretentionComissionDAO(uow);
                    EPGUStatementStatusTypeDAO statementStatusTypeDAO = new EPGUStatementStatusTypeDAO(uow);
                    EPGUServiceTypeDAO serviceTypeDAO = new EPGUServiceTypeDAO(uow);

                    EPGUPretentionComission pretentionComission = pretentionComissionDAO.GetById(statementId);

                    pretentionComission.ComissionDate = specialDate;

                    var statementStatusType = statementStatusTypeDAO.GetOneByServiceTypeAfterNumber(serviceTypeDAO.GetByServiceCode(statementServiceCode, currentRegionCode).Id, 3);

                    EPGUStatementStatus needCorrectDateComissionAfterEnteredDateComission = new EPGUStatementStatus
                    {
                        Inspector = currentInspector_Id,
                        Object_Id = statementPguId,
                        StatusChangeDate = DateTime.Now,
                        StatusCode = statementStatusType.Id,
                    };

                    EPGUStatementStatusDAO statementStatusDAO = new EPGUStatementStatusDAO(uow);
                    statementStatusDAO.Add(needCorrectDateComissionAfterEnteredDateComission);

                    // Saves ComissionDate and the type 3 status together.
                    uow.SaveChanges();
                }
            }
            else
            {

            }
        }

        /// <summary>
        /// Returns the status number tied to entering the special date for a service group. It is 3
        /// for groups 11, 2, 1, 8, 9 and 6 and 5 for group 7, the same number
        /// ActionsWithSpecialDate writes for groups 11, 2, 1, 8, 9 and 7. Groups 4 and 10 and every
        /// other value return null.
        /// </summary>
        public override int? GetOrderNumberForEnterSpecialDate(long serviceGroupId)
        {
            if (serviceGroupId == 11L)     //и дальше по всем группам сервисов
            {

                // 3 is the number ActionsWithSpecialDate passes to the status type lookup for this
                // group.
                return 3;


            }
            else if (serviceGroupId == 2L)
            {
                return 3;

            }
            else if (serviceGroupId == 1L)
            {
                return 3;

            }
            else if (serviceGroupId == 4L)
            {
                return null;

            }
            else if (serviceGroupId == 10L)
            {
                return null;

            }
            else if (serviceGroupId == 7L)
            {
                // Group 7 is the only group given 5, because its builder and
                // ActionsWithSpecialDate both use type 5 for the special date step.
                return 5;
            }
            else if (serviceGroupId == 8L)
            {
                return 3;
            }
            else if (serviceGroupId == 9L)
            {
                return 3;
            }
            else if (serviceGroupId == 6L)
            {
                // Group 6 is also given 3.
                return 3;
            }
            else
            {
                // A null result means the group has no special date step.
                return null;
            }
        }
    }

}
