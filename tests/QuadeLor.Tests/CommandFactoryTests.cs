/*
 * Checks the parameter lists of both log commands against one expected table. That table has 32
 * VarChar parameters in Names order, carrying v1 to v32, with the null 27th argument turned into
 * DBNull.Value; the store command must also end with @IpAddress. The store tests depend on
 * HttpContext.Current, which StartRequest sets and Dispose clears, and test parallelization is
 * turned off for the assembly.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuadeLor.Tests
{
    /// <summary>
    /// The two payment-gateway log commands, built as a shop page builds them.
    /// </summary>
    public class CommandFactoryTests : IDisposable
    {
        /// <summary>
        /// Index i names the parameter that receives argument i of PGTransLog.
        /// </summary>
        static readonly string[] Names =
        {
            "@MerchantID", "@CustomerID", "@TxnReferenceNo", "@BankReferenceNo", "@TxnAmount", "@BankID",
            "@BankMerchantID", "@TxnType", "@CurrencyName", "@ItemCode", "@SecurityType", "@SecurityID",
            "@SecurityPassword", "@TxnDate", "@AuthStatus", "@SettlementType", "@AdditionalInfo1",
            "@AdditionalInfo2", "@AdditionalInfo3", "@AdditionalInfo4", "@AdditionalInfo5", "@AdditionalInfo6",
            "@AdditionalInfo7", "@ErrorStatus", "@ErrorDescription", "@CheckSum", "@CheckSumNew", "@msg",
            "@status_message", "@billing_email", "@discount_value", "@mer_amount"
        };

        /// <summary>
        /// The cart log command for the values v1 to v32, with v27 (CheckSumNew) null.
        /// </summary>
        internal static SqlCommand CartLog()
        {
            // The 27th argument is null so the tests can check how a null value is carried.
            return ShoppingCartCommandFactory.PGTransLog("v1", "v2", "v3", "v4", "v5", "v6", "v7", "v8", "v9", "v10", "v11", "v12", "v13", "v14", "v15", "v16", "v17", "v18", "v19", "v20", "v21", "v22", "v23", "v24", "v25", "v26", null, "v28", "v29", "v30", "v31", "v32");
        }

        /// <summary>
        /// The store log command for the same values as CartLog.
        /// </summary>
        internal static SqlCommand StoreLog()
        {
            return StoresCommandFactory.PGTransLog("v1", "v2", "v3", "v4", "v5", "v6", "v7", "v8", "v9", "v10", "v11", "v12", "v13", "v14", "v15", "v16", "v17", "v18", "v19", "v20", "v21", "v22", "v23", "v24", "v25", "v26", null, "v28", "v29", "v30", "v31", "v32");
        }

        /// <summary>
        /// Does the ASP.NET host's part: a request of its own for the current thread.
        /// </summary>
        internal static void StartRequest()
        {
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", Directory.GetCurrentDirectory(), "page.aspx", "", new StringWriter()));
        }

        static (string, SqlDbType, object)[] Expected()
        {
            return Names.Select((name, i) => (name, SqlDbType.VarChar, i == 26 ? DBNull.Value : (object)("v" + (i + 1)))).ToArray();
        }

        static (string, SqlDbType, object)[] Actual(SqlCommand command)
        {
            // This reads the parameters in collection order, so the comparison checks their order
            // as well as their names, types and values.
            return command.Parameters.Cast<SqlParameter>().Select(p => (p.ParameterName, p.SqlDbType, p.Value)).ToArray();
        }

        public void Dispose()
        {
            // Clearing the context leaves no request behind for whichever test runs next.
            HttpContext.Current = null;
        }

        [Fact]
        public void CartLogCarriesAll32ValuesInOrder()
        {
            SqlCommand command = CartLog();

            Assert.Equal(CommandType.StoredProcedure, command.CommandType);
            Assert.Equal("Usp_SS__FLP_PGTransLog", command.CommandText);
            Assert.Equal(Expected(), Actual(command));
        }

        [Fact]
        public void StoreLogAddsTheRequestsAddress()
        {
            StartRequest();
            SqlCommand command = StoreLog();

            Assert.Equal(CommandType.StoredProcedure, command.CommandType);
            Assert.Equal("usp_ss_CRPGTransLog", command.CommandText);
            // The store command holds the same 32 parameters plus @IpAddress, taken from the
            // SimpleWorkerRequest set by StartRequest, which reports 127.0.0.1.
            Assert.Equal(Expected().Concat(new[] { ("@IpAddress", SqlDbType.VarChar, (object)"127.0.0.1") }), Actual(command));
        }

        [Fact]
        public void StoreLogThrowsOutsideARequest()
        {
            // With no current request, the store factory has no address to read.
            HttpContext.Current = null;

            Assert.Throws<NullReferenceException>(() => StoreLog());
        }
    }
}
