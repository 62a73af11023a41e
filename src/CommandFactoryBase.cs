using System.Data;
using System.Data.SqlClient;

namespace QuadeLor
{
    /// <summary>
    /// Base of the command factories: builds parameters and stored-procedure commands. It sets no
    /// connection; opening the connection, executing and disposing are up to the caller.
    /// </summary>
    class CommandFactoryBase
    {
        /// <summary>
        /// Makes a parameter with the given name, type and value.
        /// </summary>
        internal static SqlParameter CreateParameter(string name, SqlDbType type, object value)
        {
            SqlParameter parameter = new SqlParameter(name, type);
            parameter.Value = value;
            return parameter;
        }

        /// <summary>
        /// Makes a stored-procedure command that carries the parameters in their order.
        /// </summary>
        internal static SqlCommand CreateCommand(string procedureName, SqlParameter[] parameters)
        {
            SqlCommand command = new SqlCommand(procedureName);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.AddRange(parameters);
            return command;
        }
    }
}
