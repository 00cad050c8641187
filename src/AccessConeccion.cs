/*
 * Runs raw SQL strings against the database named MelsaZa in the configuration. Each call opens a
 * new connection through that entry's provider and disposes it before returning. ObtieneTabla
 * loads every row into a DataTable before the connection closes, and ExecutaEscalar returns only
 * the first column of the first row.
 */
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace MelsaZa
{
    class AccessConeccion
    {
        /// <summary>
        /// Read once per instance; if the MelsaZa entry is missing, this is null and Abre throws.
        /// </summary>
        ConnectionStringSettings cadena = ConfigurationManager.ConnectionStrings["MelsaZa"];

        DbConnection Abre()
        {
            DbConnection conexion = DbProviderFactories.GetFactory(cadena.ProviderName).CreateConnection();
            conexion.ConnectionString = cadena.ConnectionString;
            conexion.Open();
            return conexion;
        }

        public DataTable ObtieneTabla(string sql)
        {
            using (DbConnection conexion = Abre())
            using (DbCommand comando = conexion.CreateCommand())
            {
                comando.CommandText = sql;
                DataTable dt = new DataTable();
                dt.Load(comando.ExecuteReader());
                return dt;
            }
        }

        public object ExecutaEscalar(string sql)
        {
            using (DbConnection conexion = Abre())
            using (DbCommand comando = conexion.CreateCommand())
            {
                comando.CommandText = sql;
                return comando.ExecuteScalar();
            }
        }
    }
}
