/*
 * Maps the current row of a SqlDataReader to small result objects, with one static method per
 * type. Each method reads named columns, turns database NULL into 0 or null, and otherwise casts
 * the value directly. A column of another SQL type therefore throws InvalidCastException. The
 * caller must have advanced the reader to a row before calling.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace QuadeLor
{
    /// <summary>
    /// This Class file act as a Factory to create objects for other classes files
    /// </summary>
    class CommonItemObjectFactory
    {


        internal static Dropdown_Output GetDropdownItemFactory(SqlDataReader reader)
        {
            Dropdown_Output item = new Dropdown_Output();

            // A NULL Value becomes 0, so a caller cannot tell it apart from a stored zero.
            if (Convert.IsDBNull(reader["Value"]))
                item.Value = 0;
            else
                item.Value = (int)reader["Value"];

            if (Convert.IsDBNull(reader["Text"]))
                item.Text = null;
            else
                item.Text = (string)reader["Text"];
            return item;
        }


        internal static Result_Output Result_Output_ItemFactory(SqlDataReader reader)
        {
            Result_Output item = new Result_Output();
            if (Convert.IsDBNull(reader["Result"]))
                item.Result = null;
            else
                item.Result = (string)reader["Result"];

            return item;
        }

        /// <summary>
        /// Reads the same Result column as Result_Output_ItemFactory, but fills a Status object.
        /// </summary>
        internal static Status StatusItemFactory(SqlDataReader reader)
        {
            Status item = new Status();
            if (Convert.IsDBNull(reader["Result"]))
                item.Result = null;
            else
                item.Result = (string)reader["Result"];

            return item;
        }

    }
}
