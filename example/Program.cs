/*
 * Runs three separate units of work in a fixed order. The first stores an inspector with its
 * inspectorate and puts them into Current. The second saves a statement through the BLL and
 * records a status for it. The third reads both back by PguId. The later blocks rely on Current
 * being set first and on the statement being saved before it is looked up.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.BLL.EPGU;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

// A caller as the web application is one: it signs the inspector in, saves a car registration statement with its
// cars, gives it a status and reads it back through the statements view.
using (var uow = new UnitOfWork(false))
{
    var inspector = new Inspector
    {
        FullName = "Петров Пётр Петрович",
        Inspectorate = new Inspectorate { Code = "077", Name = "Инспекция Гостехнадзора", IsMain = true }
    };
    uow.Context.Add(inspector);
    // Saving here gives the inspector its Id before it is placed in Current for the later units of
    // work.
    uow.SaveChanges();
    Current.Inspector = inspector;
    Current.Inspectorate = inspector.Inspectorate;
    Current.UserRights = new List<UserRights>();
}

// Ticks make the PguId different on every run, so repeated runs do not collide with a statement
// saved earlier.
var pguId = "EX-" + DateTime.Now.Ticks;
using (var uow = new UnitOfWork(false))
{
    var statement = new EPGUCarRegistrationStatement
    {
        PguId = pguId, ServiceCode = "CarRegistration", Inspectorate = "077", StatementDate = DateTime.Now,
        EPGURegistrationCar = new List<EPGURegistrationCar>
        {
            new EPGURegistrationCar { CarName = "Трактор", Mark = "МТЗ-82", Operation_Id = 1 },
            new EPGURegistrationCar { CarName = "Погрузчик", Mark = "Амкодор" }
        }
    };
    var id = new EPGUCarRegistrationStatementBLL(Current.UserRights, uow).Save(statement).Id;

    var type = new EPGUStatementStatusType { Name = "Заявление принято", Code = 2 };
    uow.Context.Add(type);
    // The type is saved first so that type.Id is assigned before it is used as StatusCode below.
    uow.SaveChanges();
    // The status is tied to the statement by PguId through Object_Id, not by the numeric statement
    // Id returned by Save.
    new EPGUStatementStatusDAO(uow).Add(new EPGUStatementStatus { Object_Id = pguId, StatusCode = type.Id, StatusChangeDate = DateTime.Now });
    uow.SaveChanges();
    Console.WriteLine($"Saved statement {pguId} with id {id}");
}

using (var uow = new UnitOfWork(false))
{
    var saved = new EPGUCarRegistrationStatementBLL(Current.UserRights, uow).GetByPguId(pguId);
    foreach (var car in saved.EPGURegistrationCar)
    {
        Console.WriteLine($"Car: {car.CarName} {car.Mark}");
    }
    var viewBLL = new EPGUStatementViewBLL(Current.UserRights, uow);
    var view = viewBLL.GetByPguId(pguId);
    Console.WriteLine($"View: status '{view.StatusName}', has operation: {view.HasOperation}");
    Console.WriteLine($"Can change status: {viewBLL.CanChangeStatus(pguId, 77)}");
}
