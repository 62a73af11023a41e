/*
 * Runs the two payment-gateway log commands and a payment-mode query against SqlServerStandIn, and
 * prints the rows each one maps to. Main splits a '|'-separated gateway response into fields and
 * loads the server's Results with one table per procedure name. The cart table is built from those
 * same fields. It then sets a current HttpContext, which the store command's factory reads, and
 * runs all three commands in turn on one open connection through Rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Stubs;

namespace QuadeLor.Example
{
    /// <summary>
    /// Plays a shop page: logs a payment gateway's response with both log commands and maps the rows that
    /// come back, over the SQL Server stand-in in stubs/ (SQL Server cannot run here).
    /// </summary>
    class Program
    {
        /// <summary>
        /// The gateway's response when none is given: MerchantID ... CheckSum, separated by '|'.
        /// </summary>
        const string Sample = "SHOPMERCH|C1001|TXN7001|BRN5501|250.00|HDF|22270726|01|INR|DIRECT|F|shopsec|NA|13-12-2026 11:30:00|0300|NA|NA|NA|NA|NA|NA|NA|NA|NA|Success|3E1F9A";

        static void Main(string[] args)
        {
            // A given message must split into at least 26 fields, because f[25] is read below; a
            // shorter one throws IndexOutOfRangeException.
            string message = args.Length > 0 ? args[0] : Sample;
            string[] f = message.Split('|');

            SqlServerStandIn server = new SqlServerStandIn();
            // The cart answer echoes the input: f[14], f[24], f[2], f[4] and f[1] are the values
            // passed as @AuthStatus, @ErrorDescription, @TxnReferenceNo, @TxnAmount and
            // @CustomerID. BillID and OrderType are fixed at 1.
            DataTable order = new DataTable();
            order.Columns.Add("Status", typeof(string));
            order.Columns.Add("Msg", typeof(string));
            order.Columns.Add("BillID", typeof(int));
            order.Columns.Add("OrderNo", typeof(string));
            order.Columns.Add("OrderType", typeof(int));
            order.Columns.Add("BalPmtAmt", typeof(string));
            order.Columns.Add("MemberID", typeof(string));
            order.Rows.Add(f[14], f[24], 1, f[2], 1, f[4], f[1]);
            // Keys must match the procedures' names. For a name it holds nothing for, the server
            // answers with error 2812, which SqlClient raises as a SqlException when the reader
            // opens.
            server.Results["Usp_SS__FLP_PGTransLog"] = order;
            DataTable result = new DataTable();
            result.Columns.Add("Result", typeof(string));
            result.Rows.Add("Logged " + f[2]);
            server.Results["usp_ss_CRPGTransLog"] = result;
            DataTable paymentModes = new DataTable();
            paymentModes.Columns.Add("Value", typeof(int));
            paymentModes.Columns.Add("Text", typeof(string));
            paymentModes.Rows.Add(1, "Net banking");
            paymentModes.Rows.Add(2, "Card");
            server.Results["usp_ss_GetPaymentModes"] = paymentModes;

            // This must come before the store command is built, because that factory takes
            // @IpAddress from the current request; this request gives 127.0.0.1.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", Directory.GetCurrentDirectory(), "page.aspx", "", new StringWriter()));

            // The 26 fields fill the first 26 parameters in order. @msg gets the whole raw
            // message, and each null is carried as DBNull.Value.
            SqlCommand cart = ShoppingCartCommandFactory.PGTransLog(f[0], f[1], f[2], f[3], f[4], f[5], f[6], f[7], f[8], f[9], f[10], f[11], f[12], f[13], f[14], f[15], f[16], f[17], f[18], f[19], f[20], f[21], f[22], f[23], f[24], f[25], null, message, null, null, null, null);
            SqlCommand store = StoresCommandFactory.PGTransLog(f[0], f[1], f[2], f[3], f[4], f[5], f[6], f[7], f[8], f[9], f[10], f[11], f[12], f[13], f[14], f[15], f[16], f[17], f[18], f[19], f[20], f[21], f[22], f[23], f[24], f[25], null, message, null, null, null, null);
            SqlCommand modes = new SqlCommand("usp_ss_GetPaymentModes") { CommandType = CommandType.StoredProcedure };

            using (SqlConnection connection = new SqlConnection(server.ConnectionString))
            {
                // One connection serves all three commands only because each Rows loop reads its
                // reader to the end and disposes it before the next command opens another.
                connection.Open();
                Print(cart, "@TxnReferenceNo", "@TxnAmount", "@AuthStatus");
                foreach (SqlDataReader row in Rows(cart, connection))
                {
                    PGProcessOrderResult item = ShoppingCartItemObjectFactory.PaymentGatewayOrder_ItemFactory(row);
                    Console.WriteLine("  PGProcessOrderResult: Status={0} Msg={1} BillID={2} OrderNo={3} OrderType={4} BalPmtAmt={5} MemberID={6}",
                        item.Status, item.Msg, item.BillID, item.OrderNo, item.OrderType, item.BalPmtAmt, item.MemberID);
                }
                // @IpAddress exists only on the store command, which has 33 parameters; the cart
                // command has 32.
                Print(store, "@TxnReferenceNo", "@TxnAmount", "@AuthStatus", "@IpAddress");
                foreach (SqlDataReader row in Rows(store, connection))
                    Console.WriteLine("  Status: Result={0}", CommonItemObjectFactory.StatusItemFactory(row).Result);
                Console.WriteLine(modes.CommandText);
                foreach (SqlDataReader row in Rows(modes, connection))
                {
                    Dropdown_Output item = CommonItemObjectFactory.GetDropdownItemFactory(row);
                    Console.WriteLine("  Dropdown_Output: Value={0} Text={1}", item.Value, item.Text);
                }
            }
        }

        /// <summary>
        /// Every name must be a parameter of the command, because the by-name indexer throws for an
        /// unknown name.
        /// </summary>
        static void Print(SqlCommand command, params string[] names)
        {
            Console.WriteLine("{0}: {1} parameters", command.CommandText, command.Parameters.Count);
            foreach (string name in names)
                Console.WriteLine("  {0} = {1}", name, command.Parameters[name].Value);
        }

        /// <summary>
        /// Runs the command on the open connection and gives the reader at each row.
        /// </summary>
        static IEnumerable<SqlDataReader> Rows(SqlCommand command, SqlConnection connection)
        {
            // Nothing runs until the foreach starts, and the reader is disposed when the loop
            // ends. Each yield returns the same reader, moved on by one row, so a row must be
            // mapped before the next iteration.
            command.Connection = connection;
            using (SqlDataReader reader = command.ExecuteReader())
                while (reader.Read())
                    yield return reader;
        }
    }
}
