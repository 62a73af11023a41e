/*
 * Checks the item factories against real SqlDataReader rows. Each test loads SqlServerStandIn's
 * Results with a DataTable under a procedure name, runs a command through Run and compares the
 * mapped items. Every table ends with an all-DBNull row, which pins that the factories give 0 for
 * a NULL int and null for a NULL string. xUnit builds a new instance, and so a new server on its
 * own port, for each test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Stubs;
using Xunit;

namespace QuadeLor.Tests
{
    /// <summary>
    /// The item factories, mapping the rows of a SqlDataReader over a connection to the SQL Server stand-in.
    /// </summary>
    public class ItemFactoryTests : IDisposable
    {
        /// <summary>
        /// The server listens on a free loopback port, so its ConnectionString differs from one
        /// instance to the next.
        /// </summary>
        readonly SqlServerStandIn server = new SqlServerStandIn();

        /// <summary>
        /// names and types pair by index, so types needs at least as many entries as names. Each
        /// row's values go to the columns in order.
        /// </summary>
        static DataTable Table(string[] names, Type[] types, params object[][] rows)
        {
            DataTable table = new DataTable();
            for (int i = 0; i < names.Length; i++)
                table.Columns.Add(names[i], types[i]);
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        /// <summary>
        /// Runs the command on a connection of its own, as a shop page does, and maps every row.
        /// </summary>
        List<T> Run<T>(SqlCommand command, Func<SqlDataReader, T> map)
        {
            // Run gives each command a new connection, which is closed when Run returns. The
            // reader is read to its end first, so every item is mapped while its row is current.
            using (SqlConnection connection = new SqlConnection(server.ConnectionString))
            {
                command.Connection = connection;
                connection.Open();
                List<T> items = new List<T>();
                using (SqlDataReader reader = command.ExecuteReader())
                    while (reader.Read())
                        items.Add(map(reader));
                return items;
            }
        }

        public void Dispose()
        {
            HttpContext.Current = null;
        }

        [Fact]
        public void DropdownRowsGiveValueAndText()
        {
            // The second row is all NULL and maps to (0, null).
            server.Results["usp_ss_GetZones"] = Table(new[] { "Value", "Text" }, new[] { typeof(int), typeof(string) },
                new object[] { 7, "North" }, new object[] { DBNull.Value, DBNull.Value });

            List<Dropdown_Output> items = Run(new SqlCommand("usp_ss_GetZones") { CommandType = CommandType.StoredProcedure }, CommonItemObjectFactory.GetDropdownItemFactory);

            Assert.Equal(new[] { (7, "North"), (0, (string)null) }, items.Select(i => (i.Value, i.Text)));
        }

        [Fact]
        public void StoreLogResultRowsGiveResultAndStatus()
        {
            server.Results["usp_ss_CRPGTransLog"] = Table(new[] { "Result" }, new[] { typeof(string) },
                new object[] { "Logged" }, new object[] { DBNull.Value });
            // A current request is needed before StoreLog is built, because that factory reads the
            // request's address.
            CommandFactoryTests.StartRequest();

            // Both factories read the Result column of the same row, so each row yields one value
            // twice, for example ("Logged", "Logged").
            var items = Run(CommandFactoryTests.StoreLog(), r => (CommonItemObjectFactory.Result_Output_ItemFactory(r).Result, CommonItemObjectFactory.StatusItemFactory(r).Result));

            Assert.Equal(new[] { ("Logged", "Logged"), ((string)null, (string)null) }, items);
        }

        [Fact]
        public void CartLogRowsGiveTheProcessedOrder()
        {
            // The key matches CartLog's procedure name. The all-DBNull row checks that both int
            // fields come back 0 and every string field comes back null.
            server.Results["Usp_SS__FLP_PGTransLog"] = Table(
                new[] { "Status", "Msg", "BillID", "OrderNo", "OrderType", "BalPmtAmt", "MemberID" },
                new[] { typeof(string), typeof(string), typeof(int), typeof(string), typeof(int), typeof(string), typeof(string) },
                new object[] { "1", "Paid", 41, "ORD-41", 2, "0.00", "M-9" },
                new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value });

            List<PGProcessOrderResult> items = Run(CommandFactoryTests.CartLog(), ShoppingCartItemObjectFactory.PaymentGatewayOrder_ItemFactory);

            Assert.Equal(new[] { ("1", "Paid", 41, "ORD-41", 2, "0.00", "M-9"), (null, null, 0, null, 0, null, null) },
                items.Select(i => (i.Status, i.Msg, i.BillID, i.OrderNo, i.OrderType, i.BalPmtAmt, i.MemberID)));
        }
    }
}
