// Stand-in of braratroFront's plugin API: the tasks the front gives a cash register.
using System;
using System.Collections.Generic;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;

namespace Resto.Front.Api.Data.Device.Tasks
{
    public class CashRegisterTask
    {
        public Guid Id { get; set; }
        public Guid? CashierId { get; set; }
        public string CashierName { get; set; }
        public string CashierTaxpayerId { get; set; }
    }

    public enum ChequeSaleTransferType
    {
        FullPayment,
        Prepayment
    }

    public sealed class ChequeSaleFfd12
    {
        public int? AmountNumerator { get; set; }
        public int? AmountDenominator { get; set; }
        public bool IsFractionalAmount { get; set; }
        public string MarkingCode { get; set; }
        public int? Status { get; set; }
        public string Unit { get; set; }
    }

    public sealed class ChequeSale
    {
        public Guid ProductId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string ItemCategory { get; set; }
        public ChequeSaleTransferType TransferType { get; set; }
        public decimal Amount { get; set; }
        public decimal Price { get; set; }
        public decimal Sum { get; set; }
        public decimal Increase { get; set; }
        public decimal IncreaseSum { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountSum { get; set; }
        public string TaxId { get; set; }
        public decimal Vat { get; set; }
        public bool IsTaxable { get; set; }
        public int Section { get; set; }
        public string GuestName { get; set; }
        public string Comment { get; set; }
        public string CommodityCode { get; set; }
        public string CommodityMark { get; set; }
        public string TaricCode { get; set; }
        public string GtinCode { get; set; }
        public ChequeSaleFfd12 Ffd12 { get; set; }
    }

    public class BillTask : CashRegisterTask
    {
        public Guid? OrderId { get; set; }
        public int OrderNumber { get; set; }
        public int TableNumber { get; set; }
        public string TableNumberLocalized { get; set; }
        public bool PrintArticle { get; set; }
        public bool PrintVat { get; set; }
        public decimal IncreaseSum { get; set; }
        public decimal IncreasePercent { get; set; }
        public decimal DiscountSum { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal ResultSum { get; set; }
        public bool IsRefund { get; set; }
        public bool IsCancellation { get; set; }
        public int? CancellingSaleNumber { get; set; }
        public string TextBeforeCheque { get; set; }
        public string TextAfterCheque { get; set; }
        public List<ChequeSale> Sales { get; set; } = new List<ChequeSale>();
    }

    public sealed class ChequePayment
    {
        public string Name { get; set; }
        public decimal Sum { get; set; }
        public string PaymentRegisterId { get; set; }
        public bool IsDefaultNonCash { get; set; }
        public string Comment { get; set; }
    }

    public sealed class ChequeTask : BillTask
    {
        public int? BillNumber { get; set; }
        public DateTime? OperationTime { get; set; }
        public TaxationSystem? TaxationSystem { get; set; }
        public string SettlementPlace { get; set; }
        public string SettlementAddress { get; set; }
        public string OfdEmail { get; set; }
        public string OfdPhoneNumber { get; set; }
        public bool IsOfdElectronicChequeOnly { get; set; }
        public string CustomerName { get; set; }
        public string CustomerTin { get; set; }
        public decimal RoundSum { get; set; }
        public decimal CashPayment { get; set; }
        public decimal PrepaymentSum { get; set; }
        public decimal CreditSum { get; set; }
        public decimal ConsiderationSum { get; set; }
        public List<ChequePayment> CashPayments { get; set; } = new List<ChequePayment>();
        public List<ChequePayment> CardPayments { get; set; } = new List<ChequePayment>();
    }

    public enum CorrectionDocumentType
    {
        Income,
        Outcome
    }

    public enum CorrectionReasonEnum
    {
        Independent,
        ByOrder
    }

    public sealed class CorrectionTask : CashRegisterTask
    {
        public CorrectionDocumentType DocumentType { get; set; }
        public CorrectionReasonEnum CorrectionReason { get; set; }
        public TaxationSystem? TaxationSystem { get; set; }
        public DateTime DocumentDateTime { get; set; }
        public string DocumentNumber { get; set; }
        public string DocumentName { get; set; }
        public decimal CashSum { get; set; }
        public decimal NonCashSum { get; set; }
        public decimal PrepaymentSum { get; set; }
        public decimal CreditSum { get; set; }
        public decimal ConsiderationSum { get; set; }
        public List<CashRegisterVatData> VatSum { get; set; } = new List<CashRegisterVatData>();
    }

    public sealed class CheckFfd12MarkingTask : CashRegisterTask
    {
        public ChequeSale ChequeSale { get; set; }
    }

    public sealed class CustomerDisplayTextTask
    {
        public string TopLeft { get; set; }
        public string TopRight { get; set; }
        public string BottomLeft { get; set; }
        public string BottomRight { get; set; }
        public int MaxShowTimeMillis { get; set; }
    }

    public sealed class CommandParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public sealed class CommandExecute
    {
        public string Name { get; set; }
        public List<CommandParameter> Parameters { get; set; } = new List<CommandParameter>();
    }
}
