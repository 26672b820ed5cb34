using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Формирование номера реестра выполненных услуг.
    /// </summary>
    public class EPGURegisterMFCDocumentsBLL
    {
        /// <summary>
        /// Опции ПГУ.
        /// </summary>
        protected IGetOption regionOptionDAO;

        /// <summary>
        /// Формирование номера реестра выполненных услуг.
        /// </summary>
        /// <param name="igetOption"></param>
        public EPGURegisterMFCDocumentsBLL(IGetOption igetOption)
        {
            // The option store is injected, so numbering reads and writes whatever source the
            // caller supplies.
            regionOptionDAO = igetOption;
        }

        /// <summary>
        /// Получает номер для EPGURegisterMFCDocuments.
        /// </summary>
        /// <returns></returns>
        public string GetNumberForRegisterMFCDocuments()
        {
            // Option 373 holds "year#number". With "Y#15", where Y is the current year, the result
            // is "16". With an earlier year, an empty value or "0", the result is "1". This call
            // only reads; the stored value does not change.
            return GetNumberForRegisterMFCDocuments(regionOptionDAO.GetOptionString(373L), DateTime.Now.Year);
        }

        /// <summary>
        /// Получает номер для реестра.
        /// </summary>
        /// <param name="optionValueInBase"></param>
        /// <param name="yearNow"></param>
        /// <returns></returns>
        private string GetNumberForRegisterMFCDocuments(string optionValueInBase, int yearNow)
        {
            // Если 0, то нужно начать с 1
            if (string.IsNullOrEmpty(optionValueInBase) || optionValueInBase.Equals("0"))
                return "1";

            // Год совпадает с нынешним, можно брать следующий по порядку номер
            if (optionValueInBase.Substring(0, optionValueInBase.IndexOf("#")).Equals(yearNow.ToString()))
                return (Convert.ToInt64(optionValueInBase.Substring(optionValueInBase.IndexOf("#") + 1)) + 1).ToString();
            else
                return "1";
        }

        /// <summary>
        /// Увеличивает номер реестра (в опциях) на 1 для использования в следующий раз.
        /// </summary>
        public void IncreaseNumberForRegisterMFCDocuments()
        {
            // The read and write are separate calls. The number returned earlier by
            // GetNumberForRegisterMFCDocuments matches what is stored here only if nothing else
            // changed option 373 in between.
            var regionOption = regionOptionDAO.Get(373L);
            string newOptionDataValue = GetNewValueNumberForRegisterMFCDocuments(regionOption, DateTime.Now.Year);
            regionOptionDAO.SetOption(373L, newOptionDataValue);
        }

        /// <summary>
        /// Формирует новое значение где год берется из настоящего момента времени, номер - из RegisterMFCDocumentNumber увеличенный на 1.
        /// </summary>
        private string GetNewValueNumberForRegisterMFCDocuments(RegionOption option, int yearNow)
        {
            // Every branch assigns a value of the form "year#number", so the option always stays
            // parseable by the getter.
            string newOptionDataValue = null;

            // Если отсутствует что-то, год ставим нынешний, а номер реестра 1
            if (string.IsNullOrEmpty(option.ValueData) || option.ValueData.Equals("0"))
                newOptionDataValue = DateTime.Now.Year.ToString() + "#" + "1";
            // Год совпадает с нынешним, увеличиваем последний номер на 1
            else if (option.ValueData.Substring(0, option.ValueData.IndexOf("#")).Equals(yearNow.ToString()))
            {
                // Example: "Y#15" becomes "Y#16". A value without "#" makes IndexOf return -1, and
                // Substring then throws.
                string incrementedOption = (Convert.ToInt64(option.ValueData.Substring(option.ValueData.IndexOf("#") + 1)) + 1).ToString();
                // This uses the current year, which equals yearNow in this branch because the
                // years were just compared.
                newOptionDataValue = DateTime.Now.Year.ToString() + "#" + incrementedOption;
            }
            // Если произошла смена года, начинаем с 1
            else
                newOptionDataValue = DateTime.Now.Year.ToString() + "#" + "1";
            return newOptionDataValue;
        }
    }
}
