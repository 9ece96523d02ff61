// Stand-in of braratroFront's plugin API: the cash register the front drives and the factory that makes it.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Settings;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.UI;

namespace Resto.Front.Api.Devices
{
    public interface ICashRegisterFactory
    {
        string CodeName { get; }
        DeviceSettings DefaultDeviceSettings { get; }
        ICashRegister Create(Guid deviceId, CashRegisterSettings settings);
    }

    public interface ICashRegister
    {
        Guid DeviceId { get; }
        string DeviceName { get; }
        void Start();
        void Stop();
        void Setup(DeviceSettings newSettings);
        void RemoveDevice();
        DeviceInfo GetDeviceInfo();
        QueryInfoResult GetQueryInfo();
        void CustomerDisplayIdle(TimeSpan timeToIdle);
        void CustomerDisplayText(CustomerDisplayTextTask task);
        DirectIoResult DirectIo(CommandExecute execute);
        CashRegisterResult DoBillCheque(BillTask billTask, IViewManager viewManager);
        CashRegisterResult DoCheque(ChequeTask chequeTask, IViewManager viewManager);
        void DoCorrection(CorrectionTask task, IViewManager viewManager);
        void DoOpenSession(IUser cashier, IViewManager viewManager);
        CashRegisterResult DoPayIn(decimal sum, IUser cashier, IViewManager viewManager);
        CashRegisterResult DoPayOut(decimal sum, IUser cashier, IViewManager viewManager);
        CashRegisterResult DoXReport(IUser cashier, IViewManager viewManager);
        CashRegisterResult DoZReport(ICafeSession cafeSession, IUser cashier, bool printEklzReport, IViewManager viewManager);
        CashRegisterResult GetCashRegisterData();
        CashRegisterDriverParameters GetCashRegisterDriverParameters();
        CashRegisterStatus GetCashRegisterStatus(IReadOnlyCollection<CashRegisterStatusField> statusFields);
        bool IsDrawerOpened();
        void OpenDrawer(IUser cashier, IViewManager viewManager);
        void PrintText(string text);
        CheckFfd12MarkingResult CheckFfd12Marking(CheckFfd12MarkingTask task);
    }
}
