/*
 * Declares AdminItemObjectFactory with no members, so it adds no behaviour.
 */
using System.Data.SqlClient;
using System.Web;
namespace QuadeLor
{
    class AdminItemObjectFactory
    {
    }
}
