/*
 * Turns the current row of a SqlDataReader into a PGProcessOrderResult. Each of seven named
 * columns is copied, with database NULL mapped to null for strings and 0 for integers. A missing
 * column throws IndexOutOfRangeException, and a column of another SQL type throws
 * InvalidCastException from the direct casts.
 */
using System;
using System.Data.SqlClient;
using System.Web;
namespace QuadeLor
{
    /// <summary>
    /// This Class file act as a Factory to create objects for other classes files
    /// </summary>
    public class ShoppingCartItemObjectFactory
    {
               
        internal static PGProcessOrderResult PaymentGatewayOrder_ItemFactory(SqlDataReader reader)
        {
            PGProcessOrderResult item = new PGProcessOrderResult();
           
            if (Convert.IsDBNull(reader["Status"]))
                item.Status = null;
            else
                item.Status = (string)reader["Status"];
            if (Convert.IsDBNull(reader["Msg"]))
                item.Msg = null;
            else
                item.Msg = (string)reader["Msg"];
            // A NULL BillID becomes 0, the same as a stored zero.
            if (Convert.IsDBNull(reader["BillID"]))
                item.BillID = 0;
            else
                item.BillID = (int)reader["BillID"];
            if (Convert.IsDBNull(reader["OrderNo"]))
                item.OrderNo = null;
            else
                item.OrderNo = (string)reader["OrderNo"];
            if (Convert.IsDBNull(reader["OrderType"]))
                item.OrderType = 0;
            else
                item.OrderType = (int)reader["OrderType"];
            // BalPmtAmt is read as a string, so the row must return it as character data; a
            // numeric column makes the cast throw.
            if (Convert.IsDBNull(reader["BalPmtAmt"]))
                item.BalPmtAmt = null;
            else
                item.BalPmtAmt = (string)reader["BalPmtAmt"];
            if (Convert.IsDBNull(reader["MemberID"]))
                item.MemberID = null;
            else
                item.MemberID = (string)reader["MemberID"];

            return item;
        }

       

    }


}
