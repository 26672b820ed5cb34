using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>
    /// Фотокопии ПГУ.
    /// </summary>
    public class EPGUPhotocopyDAO : AbstractDAO<EPGUPhotocopy>, IEPGUPhotocopyDAO
    {
        public EPGUPhotocopyDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Фотокопии объекта данного типа, новые первыми.
        /// </summary>
        public List<EPGUPhotocopy> GetByObjectTypeAndId(string objectType, long object_Id)
        {
            return Set.Where(x => x.ObjectType == objectType && x.Object_Id == object_Id).OrderByDescending(x => x.Id).ToList();
        }

        /// <summary>
        /// Заменяет и сохраняет файл фотокопии.
        /// </summary>
        public void SaveChangePhotocopy(long id, byte[] fileBytes)
        {
            var photocopy = Set.First(x => x.Id == id);
            photocopy.Image = fileBytes;
            photocopy.Type = GetFileType(fileBytes);
            uow.SaveChanges();
        }

        /// <summary>
        /// Последняя фотокопия объекта данного типа.
        /// </summary>
        public EPGUPhotocopy GetDecisionAboutSuspensionById(long object_Id, string objectType)
        {
            return GetFilesByObjectId(object_Id, objectType);
        }

        /// <summary>
        /// Последняя фотокопия объекта данного типа.
        /// </summary>
        public EPGUPhotocopy GetFilesByObjectId(long object_Id, string objectType)
        {
            return Set.Where(x => x.Object_Id == object_Id && x.ObjectType == objectType).OrderByDescending(x => x.Id).FirstOrDefault();
        }

        /// <summary>
        /// Фотокопия решения по Id.
        /// </summary>
        public EPGUPhotocopy GetAnswerById(long id)
        {
            return Set.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Создает и сохраняет фотокопию с файлом; photocopyId - заменяемая фотокопия.
        /// </summary>
        public EPGUPhotocopy CreatePhotocopyAnswer(byte[] byteArray, long object_Id, string objectType, long? photocopyId, string pguId, string name)
        {
            var photocopy = Create();
            photocopy.Image = byteArray;
            photocopy.Object_Id = object_Id;
            photocopy.ObjectType = objectType;
            photocopy.Type = GetFileType(byteArray);
            photocopy.PguId = pguId;
            photocopy.Name = name;
            photocopy.ReplacedPhotocopy_Id = photocopyId;
            uow.SaveChanges();
            return photocopy;
        }

        /// <summary>
        /// "pdf" для PDF-файла (начинается с %PDF), иначе "html".
        /// </summary>
        private static string GetFileType(byte[] fileBytes)
        {
            return fileBytes.Length >= 4 && fileBytes[0] == '%' && fileBytes[1] == 'P' && fileBytes[2] == 'D' && fileBytes[3] == 'F' ? "pdf" : "html";
        }
    }
}
