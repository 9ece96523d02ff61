// Stand-in of braratroFront's plugin API: what a cash register gives back to the front.
using System.Collections.Generic;
using Resto.Front.Api.Data.Device.Settings;

namespace Resto.Front.Api.Data.Device.Results
{
    public sealed class CashRegisterVatData
    {
        public CashRegisterVatData(string taxId, bool isTaxable, bool isCalculated, decimal taxPercent, string taxName)
        {
            TaxId = taxId;
            IsTaxable = isTaxable;
            IsCalculated = isCalculated;
            TaxPercent = taxPercent;
            TaxName = taxName;
        }

        public string TaxId { get; }
        public bool IsTaxable { get; }
        public bool IsCalculated { get; }
        public decimal TaxPercent { get; }
        public string TaxName { get; }
        public bool HaveTaxableSum { get; set; }
        public decimal TaxableSum { get; set; }
        public bool HaveTaxAmount { get; set; }
        public decimal TaxAmount { get; set; }
    }

    public sealed class CashRegisterResult
    {
        public CashRegisterResult(decimal? cashSum, decimal? totalIncomeSum, int? session, string serialNumber, int? documentNumber, int? saleNumber, int? billNumber, string rtcDateTime)
        {
            CashSum = cashSum;
            TotalIncomeSum = totalIncomeSum;
            Session = session;
            SerialNumber = serialNumber;
            DocumentNumber = documentNumber;
            SaleNumber = saleNumber;
            BillNumber = billNumber;
            RtcDateTime = rtcDateTime;
        }

        public decimal? CashSum { get; }
        public decimal? TotalIncomeSum { get; }
        public int? Session { get; }
        public string SerialNumber { get; }
        public int? DocumentNumber { get; }
        public int? SaleNumber { get; }
        public int? BillNumber { get; }
        public string RtcDateTime { get; }
        public bool Success { get; set; }
        public string Message { get; set; }
        public List<CashRegisterVatData> DailyVatTotalizers { get; set; }
        public List<CashRegisterVatData> ChequeVatTotalizers { get; set; }
    }

    public sealed class Document
    {
        public List<string> Lines { get; } = new List<string>();
    }

    public sealed class DirectIoResult
    {
        public string Message { get; set; }
        public Document Document { get; } = new Document();
    }

    public sealed class CashRegisterDriverParameters
    {
        public int Font0Width { get; set; }
        public int Font1Width { get; set; }
        public int Font2Width { get; set; }
        public bool CanPrintText { get; set; }
        public bool CanPrintBarcode { get; set; }
        public bool CanPrintLogo { get; set; }
        public bool CanPrintQRCode { get; set; }
        public bool CanUseFontSizes { get; set; }
        public bool ZeroCashOnClose { get; set; }
        public bool SupportsPayInAfterSessionClose { get; set; }
        public bool IsCancellationSupported { get; set; }
        public bool IsBillTaskSupported { get; set; }
        public bool IsRegisterStatusSupported { get; set; }
        public bool NeedToCheckBillNumber { get; set; }
        public bool PrintDatailedChequeWithPrepay { get; set; }
        public bool PrintNonFiscalPrepayCheque { get; set; }
    }

    public sealed class CheckFfd12MarkingResult
    {
        public bool IsOnlineValidationError { get; set; }
        public string OnlineValidationErrorDescription { get; set; }
        public int? ItemProcessCode { get; set; }
        public int? ItemStatusCode { get; set; }
        public int? LocalValidateResult { get; set; }
        public int? OnlineValidateResult { get; set; }
        public int? MarkingCodeType { get; set; }
        public int? MarkingParseResult { get; set; }
    }

    public enum CashRegisterStatusField
    {
        SessionStatus = 1,
        RegisterDateTime = 2,
        OfdBufferedDocuments = 3
    }

    public sealed class CashRegisterStatus
    {
        public int? ErrorCode { get; set; }
        public string ExtendedStatus { get; set; }
        public string StatusBarInfo { get; set; }
        public int? SessionStatus { get; set; }
        public bool HaveRegisterDateTime { get; set; }
        public System.DateTime? RegisterDateTime { get; set; }
        public bool? FiscalStorage { get; set; }
        public int? FnResponseCode { get; set; }
        public bool? OfflineMode { get; set; }
        public bool? RestaurantMode { get; set; }
        public bool? IsOfdConnected { get; set; }
        public int? OfdBufferedDocuments { get; set; }
        public int? OfdResponseCode { get; set; }
        public string OfdChequeDateTime { get; set; }
        public double? OfdChequeSum { get; set; }
        public string OfdDocumentNumber { get; set; }
        public string OfdKkmRegistrationNumber { get; set; }
        public string OfdOrgName { get; set; }
        public string OfdSalesAddress { get; set; }
        public string OfdTaxpayerIdNumber { get; set; }
        public string OfdUrl { get; set; }
    }

    public sealed class SupportedCommand
    {
    }

    public sealed class QueryInfoResult
    {
        /// <summary>
        /// This stub drops both arguments and keeps neither the supported commands nor the
        /// direct-IO flag, while the library's result holds both.
        /// </summary>
        public QueryInfoResult(List<SupportedCommand> supportedCommands, bool isDirectIoSupported)
        {
        }

        public List<FiscalRegisterPaymentType> PaymentTypesInfo { get; set; }
        public List<FiscalRegisterTaxItem> TaxesInfo { get; set; }
    }
}
