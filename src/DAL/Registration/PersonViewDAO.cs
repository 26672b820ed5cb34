/*
 * Looks up owners in PersonView by name and birth date, by identity document or by INN, in one
 * inspectorate or in all of them. Every list is ordered by Id, so results come back in a stable
 * order. The name search builds its filter once in ByFIOAndBirthdate, and the public methods add
 * the inspectorate condition and the ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Registration
{
    /// <summary>
    /// Поиск владельцев по реквизитам; имена сравниваются без учета регистра, пустые middlename и birthDate не
    /// ограничивают поиск.
    /// </summary>
    public class PersonViewDAO : AbstractDAO<PersonView>
    {
        public PersonViewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        public List<PersonView> GetPersonByFIOAndBirthdate(string firstname, string surname, DateTime? birthDate, string middlename, long inspectorateId)
        {
            return ByFIOAndBirthdate(firstname, surname, birthDate, middlename).Where(x => x.Inspectorate_Id == inspectorateId).OrderBy(x => x.Id).ToList();
        }

        public List<PersonView> GetPersonByFIOAndBirthdateAllInspectorates(string firstname, string surname, DateTime? birthDate, string middlename)
        {
            return ByFIOAndBirthdate(firstname, surname, birthDate, middlename).OrderBy(x => x.Id).ToList();
        }

        public List<PersonView> GetPersonByIdentityDocument(int identityDocumentType, string identityDocumentNumber, long? inspectorateId)
        {
            // A null inspectorateId is compared as a value, so it matches only people with no
            // inspectorate.
            return Set.Where(x => x.IdentityDocumentType == identityDocumentType && x.IdentityDocumentNumber == identityDocumentNumber && x.Inspectorate_Id == inspectorateId)
                .OrderBy(x => x.Id).ToList();
        }

        public List<PersonView> GetPersonByIdentityDocumentAllInspectorates(int identityDocumentType, string identityDocumentNumber)
        {
            return Set.Where(x => x.IdentityDocumentType == identityDocumentType && x.IdentityDocumentNumber == identityDocumentNumber).OrderBy(x => x.Id).ToList();
        }

        public List<PersonView> GetPersonByINN(string inn, long inspectorateId)
        {
            return Set.Where(x => x.Inn == inn && x.Inspectorate_Id == inspectorateId).OrderBy(x => x.Id).ToList();
        }

        public List<PersonView> GetPersonByINNAllInspectorates(string inn)
        {
            return Set.Where(x => x.Inn == inn).OrderBy(x => x.Id).ToList();
        }

        private IQueryable<PersonView> ByFIOAndBirthdate(string firstname, string surname, DateTime? birthDate, string middlename)
        {
            // ToUpper on both sides makes the comparison case-insensitive inside the query,
            // whatever the column's collation.
            var query = Set.Where(x => x.Firstname.ToUpper() == firstname.ToUpper() && x.Surname.ToUpper() == surname.ToUpper());
            if (birthDate.HasValue)
            {
                // Only the day part of birthDate is used, so a value carrying a time of day still
                // matches the stored date.
                query = query.Where(x => x.BirthDate == birthDate.Value.Date);
            }
            // A null or empty middlename adds no condition, so people with any middle name, or
            // none, match.
            if (!string.IsNullOrEmpty(middlename))
            {
                query = query.Where(x => x.Middlename.ToUpper() == middlename.ToUpper());
            }
            return query;
        }
    }
}
