/*
 * Builds the SqlCommand that logs a payment gateway transaction. PGTransLog takes thirty-two
 * string fields and wraps each one as a VarChar parameter named after it. It then passes the
 * array, together with a stored procedure name, to the inherited CreateCommand. The command is
 * returned without being run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace QuadeLor
{
    /// <summary>
    /// Relies on CreateParameter and CreateCommand inherited from CommandFactoryBase, and adds only
    /// this one static builder.
    /// </summary>
    class ShoppingCartCommandFactory : CommandFactoryBase
    {
       /// <summary>
       /// Every argument is a string, including amounts, dates and the discount value, so any
       /// formatting must happen before the call. The arguments are positional: swapping two of
       /// them at a call site still compiles, but writes each value into the other's parameter.
       /// </summary>
       internal static SqlCommand PGTransLog(string MerchantID, string CustomerID, string TxnReferenceNo, string BankReferenceNo, string TxnAmount, string BankID, string BankMerchantID, string TxnType, string CurrencyName, string ItemCode, string SecurityType, string SecurityID, string SecurityPassword, string TxnDate, string AuthStatus, string SettlementType, string AdditionalInfo1, string AdditionalInfo2, string AdditionalInfo3, string AdditionalInfo4, string AdditionalInfo5, string AdditionalInfo6, string AdditionalInfo7, string ErrorStatus, string ErrorDescription, string CheckSum, string CheckSumNew, string msg, string status_message, string billing_email, string discount_value, string mer_amount)
        {

           

            // Each null argument is replaced by DBNull.Value because a SqlParameter whose Value is
            // a CLR null counts as not supplied rather than as SQL NULL. The (object) cast gives
            // both branches of each conditional the same type. For example, a null
            // ErrorDescription reaches the procedure as NULL instead of leaving @ErrorDescription
            // out.
            SqlParameter[] parameters = new SqlParameter[]
                                    {
                                        CreateParameter("@MerchantID", SqlDbType.VarChar, (MerchantID == null) ? DBNull.Value : (object)MerchantID),
                                        CreateParameter("@CustomerID", SqlDbType.VarChar, (CustomerID == null) ? DBNull.Value : (object)CustomerID),
                                        CreateParameter("@TxnReferenceNo", SqlDbType.VarChar, (TxnReferenceNo == null) ? DBNull.Value : (object)TxnReferenceNo),
                                        CreateParameter("@BankReferenceNo", SqlDbType.VarChar, (BankReferenceNo == null) ? DBNull.Value : (object)BankReferenceNo),
                                        CreateParameter("@TxnAmount", SqlDbType.VarChar, (TxnAmount == null) ? DBNull.Value : (object)TxnAmount),
                                        CreateParameter("@BankID", SqlDbType.VarChar, (BankID == null) ? DBNull.Value : (object)BankID),
                                        CreateParameter("@BankMerchantID", SqlDbType.VarChar, (BankMerchantID == null) ? DBNull.Value : (object)BankMerchantID),
                                        CreateParameter("@TxnType", SqlDbType.VarChar, (TxnType == null) ? DBNull.Value : (object)TxnType),
                                        CreateParameter("@CurrencyName", SqlDbType.VarChar, (CurrencyName == null) ? DBNull.Value : (object)CurrencyName),
                                        CreateParameter("@ItemCode", SqlDbType.VarChar, (ItemCode == null) ? DBNull.Value : (object)ItemCode),
                                        CreateParameter("@SecurityType", SqlDbType.VarChar, (SecurityType == null) ? DBNull.Value : (object)SecurityType),
                                        CreateParameter("@SecurityID", SqlDbType.VarChar, (SecurityID == null) ? DBNull.Value : (object)SecurityID),
                                        CreateParameter("@SecurityPassword", SqlDbType.VarChar, (SecurityPassword == null) ? DBNull.Value : (object)SecurityPassword),
                                        CreateParameter("@TxnDate", SqlDbType.VarChar, (TxnDate == null) ? DBNull.Value : (object)TxnDate),
                                        CreateParameter("@AuthStatus", SqlDbType.VarChar, (AuthStatus == null) ? DBNull.Value : (object)AuthStatus),
                                        CreateParameter("@SettlementType", SqlDbType.VarChar, (SettlementType == null) ? DBNull.Value : (object)SettlementType),
                                        CreateParameter("@AdditionalInfo1", SqlDbType.VarChar, (AdditionalInfo1 == null) ? DBNull.Value : (object)AdditionalInfo1),
                                        CreateParameter("@AdditionalInfo2", SqlDbType.VarChar, (AdditionalInfo2 == null) ? DBNull.Value : (object)AdditionalInfo2),
                                        CreateParameter("@AdditionalInfo3", SqlDbType.VarChar, (AdditionalInfo3 == null) ? DBNull.Value : (object)AdditionalInfo3),
                                        CreateParameter("@AdditionalInfo4", SqlDbType.VarChar, (AdditionalInfo4 == null) ? DBNull.Value : (object)AdditionalInfo4),
                                        CreateParameter("@AdditionalInfo5", SqlDbType.VarChar, (AdditionalInfo5 == null) ? DBNull.Value : (object)AdditionalInfo5),
                                        CreateParameter("@AdditionalInfo6", SqlDbType.VarChar, (AdditionalInfo6 == null) ? DBNull.Value : (object)AdditionalInfo6),
                                        CreateParameter("@AdditionalInfo7", SqlDbType.VarChar, (AdditionalInfo7 == null) ? DBNull.Value : (object)AdditionalInfo7),
                                        CreateParameter("@ErrorStatus", SqlDbType.VarChar, (ErrorStatus == null) ? DBNull.Value : (object)ErrorStatus),
                                        CreateParameter("@ErrorDescription", SqlDbType.VarChar, (ErrorDescription == null) ? DBNull.Value : (object)ErrorDescription),
                                        CreateParameter("@CheckSum", SqlDbType.VarChar, (CheckSum == null) ? DBNull.Value : (object)CheckSum),
                                        CreateParameter("@CheckSumNew", SqlDbType.VarChar, (CheckSumNew == null) ? DBNull.Value : (object)CheckSumNew),
                                         CreateParameter("@msg", SqlDbType.VarChar, (msg == null) ? DBNull.Value : (object)msg),
                                        CreateParameter("@status_message", SqlDbType.VarChar, (status_message == null) ? DBNull.Value : (object)status_message),
                                        CreateParameter("@billing_email", SqlDbType.VarChar, (billing_email == null) ? DBNull.Value : (object)billing_email),
                                        CreateParameter("@discount_value", SqlDbType.VarChar, (discount_value == null) ? DBNull.Value : (object)discount_value),
                                        CreateParameter("@mer_amount", SqlDbType.VarChar, (mer_amount == null) ? DBNull.Value : (object)mer_amount)
                                   };
            // Unlike the StoresCommandFactory builder with the same signature, this one targets a
            // different stored procedure and sends no @IpAddress parameter. Switching a caller
            // between the two changes both the procedure called and the parameters sent.
            return CreateCommand("Usp_SS__FLP_PGTransLog", parameters);
        }
    }
}
