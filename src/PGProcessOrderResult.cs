namespace QuadeLor
{
    /// <summary>
    /// The row returned after a payment-gateway order is processed.
    /// </summary>
    public class PGProcessOrderResult
    {
        public string Status { get; set; }
        public string Msg { get; set; }
        public int BillID { get; set; }
        public string OrderNo { get; set; }
        public int OrderType { get; set; }
        public string BalPmtAmt { get; set; }
        public string MemberID { get; set; }

    }
}
