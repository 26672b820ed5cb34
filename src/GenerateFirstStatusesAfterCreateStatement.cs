using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;



namespace IS.DaldeNia.BLL.EPGU
{
    //Базовый класс для Action после создания заявления
    public  abstract class BaseGenerateFirstStatusesAfterCreateStatement
    {
        //Генерация действий над  заявлением после создания заявления на услугу Аттестация эксперта
        public abstract List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementAttraction(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id);

        //Генерация действий над  заявлением после создания заявления на услугу Контрольный осмотр
        public abstract List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementCarCheckup(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id);

        //Генерация действий над  заявлением после создания заявления на услугу Постановка на учет
        public abstract List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementCarRegistration(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id);

        //Генерация действий над  заявлением после создания заявления на услугу Выдача свидетельства
        public abstract List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementCertificateIssue(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id);

        //Генерация действий над  заявлением после создания заявления на услугу Образовательная лицензия
        public abstract List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementEducationLicense(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id);

        //Генерация действий над  заявлением после создания заявления на услугу Выдача бланков изготовителю
        public abstract List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementIssueBlankToManufacturer(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id);

        //Генерация действий над  заявлением после создания заявления на услугу Претензионная комиссия
        public abstract List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementPretentionComission(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id);

        //Генерация действий над  заявлением после создания заявления на услугу Техничесая экспертиза
        public abstract List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementTechnicalEstimation(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id);

        //Генерация действий над  заявлением после создания заявления на услугу Выдача временного свидетельства
        public abstract List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementTempCertificateIssue(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id);

        //Генерация действий над заявлением после создания заяления на другие услуги, кроме тех услуг, по которым описаны свои ровила для генерации действий после создания заявления
        public abstract List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatement(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id);

        //Установка первоначальных значений(лэйблов) для ввода и проверки корректности специального значения (в основном для даты со временем) и
        //возвращение минимально доступной даты(максимальная заданная на данной услуге и минимально возможная для даты оформления заявления)
        public abstract DateTime? GetLimitSpecialDateAndLabel(long serviceGroupId, DateTime? statementDate, out string firstPartOfLabel, out string secondPartOfLabel);
        //Доп. действия с ОСНОВНОЙ датой после ввода(например подсчет Конечного срока заявления)
        public abstract void ActionsWithSpecialDate(long serviceGroupId, long statementId, string statementPguId, string statementServiceCode, byte currentRegionCode, long? currentInspector_Id, DateTime specialDate);
        //Получение порядкового номера источника действия при ОБЯЗАТЕЛЬНОМ ВВОДЕ С КЛАВИАТУРЫ специального значения (специального значения) 
        public abstract int? GetOrderNumberForEnterSpecialDate(long serviceGroupId);
    }

    //Класс по умолчанию
    public  class DefaultGenerateFirstStatusesAfterCreateStatement : BaseGenerateFirstStatusesAfterCreateStatement
    {
        //Генерация действий над  заявлением после создания заявления на услугу Аттестация эксперта
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementAttraction(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id)
        {
            // Returns a new empty list instead of null, so callers can iterate or add statuses
            // without a null check. An empty list means no first statuses are created for this
            // service.
            return new List<EPGUStatementStatus>();
        }

        //Генерация действий над  заявлением после создания заявления на услугу Контрольный осмотр
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementCarCheckup(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id)
        {
            // Same as the other service types: a fresh empty list, so one caller's additions never
            // leak into another caller's list.
            return new List<EPGUStatementStatus>();
        }

        //Генерация действий над  заявлением после создания заявления на услугу Постановка на учет
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementCarRegistration(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id)
        {
            // Empty by default. A subclass overrides this to create first statuses for this
            // service.
            return new List<EPGUStatementStatus>();
        }

        //Генерация действий над  заявлением после создания заявления на услугу Выдача свидетельства
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementCertificateIssue(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id)
        {
            // Empty by default. The result is never null.
            return new List<EPGUStatementStatus>();
        }

        //Генерация действий над  заявлением после создания заявления на услугу Образовательная лицензия
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementEducationLicense(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id)
        {
            // Empty by default. The result is never null.
            return new List<EPGUStatementStatus>();
        }

        //Генерация действий над  заявлением после создания заявления на услугу Выдача бланков изготовителю
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementIssueBlankToManufacturer(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id)
        {
            // Empty by default. The result is never null.
            return new List<EPGUStatementStatus>();
        }

        //Генерация действий над  заявлением после создания заявления на услугу Претензионная комиссия
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementPretentionComission(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id)
        {
            // Empty by default. The result is never null.
            return new List<EPGUStatementStatus>();
        }

        //Генерация действий над  заявлением после создания заявления на услугу Техничесая экспертиза
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementTechnicalEstimation(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelSpecialDate, byte currentRegionCode, long? currentInspector_Id)
        {
            // Empty by default. The result is never null.
            return new List<EPGUStatementStatus>();
        }

        //Генерация действий над  заявлением после создания заявления на услугу Выдача временного свидетельства
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatementTempCertificateIssue(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelInspectionDate, byte currentRegionCode, long? currentInspector_Id)
        {
            // The parameter here is named modelInspectionDate where the base uses
            // modelSpecialDate. C# overrides match by position, so callers passing named arguments
            // must use the base method's names.
            return new List<EPGUStatementStatus>();
        }

        //Генерация действий над заявлением после создания заяления на другие услуги, кроме тех услуг, по которым описаны свои ровила для генерации действий после создания заявления
        public override List<EPGUStatementStatus> GenerateFirstStatusesAfterCreateStatement(DateTime? dateTimeCreateViewModel, string modelPguId, string modelServiceCode, DateTime? modelInspectionDate, byte currentRegionCode, long? currentInspector_Id)
        {
            // Fallback for service types with no method of their own. Like the others, it returns
            // an empty list, never null.
            return new List<EPGUStatementStatus>();
        }

        //Установка первоначальных значений(лэйблов) для ввода и проверки корректности специального значения (в основном для даты со временем) и
        //возвращение минимально доступной даты(максимальная заданная на данной услуге и минимально возможная для заявления)
        public override DateTime? GetLimitSpecialDateAndLabel(long serviceGroupId, DateTime? statementDate, out string firstPartOfLabel,
            out string secondPartOfLabel)
        {
            // Out parameters must be assigned before returning. Null labels mean there is no text
            // for entering the special value.
            firstPartOfLabel = null;
            secondPartOfLabel = null;
            // Null means no lower limit on the special date, so callers must handle a null result
            // instead of assuming a date.
            return null;
        }
        //Доп. действия с ОСНОВНОЙ датой после ввода
        public override void ActionsWithSpecialDate(long serviceGroupId, long statementId, string statementPguId, string statementServiceCode, byte currentRegionCode, long? currentInspector_Id, DateTime specialDate)
        {
        }
        //Получение порядкового номера источника действия при ОБЯЗАТЕЛЬНОМ ВВОДЕ С КЛАВИАТУРЫ специального значения 
        public override int? GetOrderNumberForEnterSpecialDate(long serviceGroupId)
        {
            // Null means no action source is tied to mandatory keyboard entry of the special
            // value. Callers must handle null.
            return null;
        }
    }
}
