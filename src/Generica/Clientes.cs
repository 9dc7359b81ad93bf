/*
 * Loads one client record by ID from the Importadores table over the accounting connection string
 * and copies its columns into a Clientes object. Each call to selectByGeneradorid opens its own
 * connection and reads only the first matching row. Each non-null column is copied into its
 * property, and a null column leaves the empty-string default. Both a missing row and any
 * exception give null, and exceptions are logged first, so callers can't tell the two cases apart
 * from the result.
 */
using System;
using RemitoGenerico;
using System.Data.SqlClient;
using System.Data;

namespace RemitoGenerico.Generica
{
    public class Clientes
    {
        /// <summary>
        /// Every field starts as "" so a property returns "" rather than null when its column is
        /// DBNull or it was never set.
        /// </summary>
        private string _Cuit = "";
        private string _nombre = "";
        private string _domicilio = "";
        private string _iva = "";
        private string _ciudad = "";

        public string Cuit { get { return _Cuit; } set { _Cuit = value; } }
        public string Nombre { get { return _nombre; } set { _nombre = value; } }
        public string Domicilio { get { return _domicilio; } set { _domicilio = value; } }
        public string Iva { get { return _iva; } set { _iva = value; } }
        public string Ciudad { get { return _ciudad; } set { _ciudad = value; } }

    }

    public static class ClientesDA
    {
        public static Clientes selectByGeneradorid(string Generadorid)
        {
            SqlDataReader reader = null;

            try
            {
                using (SqlConnection connection = new SqlConnection(RemitoGenerico.Config.ConnectionStringContable))
                using (SqlCommand command = new SqlCommand())
                {
                    connection.Open();

                    command.Connection = connection;
                    command.CommandType = CommandType.Text;
                    // With Select *, the reader must still contain CUIT, Nombre, Direccion, Tipo
                    // and Ciudad columns; if one is missing, the lookup throws inside the try,
                    // which is logged and returns null.
                    command.CommandText = "Select * From Importadores WHERE ID = @ID";
                    command.CommandTimeout = 90;

                    // The ID goes in as a parameter value rather than being concatenated into the
                    // SQL text.
                    command.Parameters.AddWithValue("@ID", Generadorid);

                    reader = command.ExecuteReader();

                    // Only the first row is read; any further rows with the same ID are ignored.
                    if (reader.Read())
                    {
                        Clientes c = new Clientes();

                        if (!Convert.IsDBNull(reader["CUIT"]))
                        {
                            c.Cuit = reader["CUIT"].ToString();
                        }
                        if (!Convert.IsDBNull(reader["Nombre"]))
                        {
                            c.Nombre = reader["Nombre"].ToString();
                        }
                        if (!Convert.IsDBNull(reader["Direccion"]))
                        {
                            c.Domicilio = reader["Direccion"].ToString();
                        }
                        // The Tipo column is what ends up in the Iva property.
                        if (!Convert.IsDBNull(reader["Tipo"]))
                        {
                            c.Iva = reader["Tipo"].ToString();
                        }
                        if (!Convert.IsDBNull(reader["Ciudad"]))
                        {
                            c.Ciudad = reader["Ciudad"].ToString();
                        }

                        return c;
                    }

                    return null;
                }
            }
            catch (Exception ex)
            {
                Alpha.Util.Log.Logger.Error("No se pueden leer los datos del cliente seleccionado. " + ex.ToString());
                return null;
            }
            finally
            {
                // reader is declared outside the using blocks so finally can close it on every
                // path, including the returns inside them; it is still null if the failure came
                // before ExecuteReader.
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

    }
}
