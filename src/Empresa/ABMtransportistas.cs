/*
 * Each method opens its own connection to the tracking database, calls one stored procedure with
 * the given values and disposes the connection and command before returning, so the calls share no
 * state and can run in any order.
 */
using System;
using System.Data.SqlClient;
using Alpha.Util.Log;

namespace RemitoGenerico.Empresa
{
    /// <summary>
    /// Writes transport companies through stored procedures on the tracking database. Every method
    /// logs failures and returns false without rethrowing, and true once the procedure has run.
    /// </summary>
    class ABMtransportistas
    {
        /// <summary>
        /// Creates a company from nombre and cuit; nothing here checks them, so any validation or
        /// duplicate handling lies with the AltaDeEmpresas procedure.
        /// </summary>
        public bool altaTransportista(string nombre, string cuit)
        {
            try
            {
                using (SqlConnection c = new SqlConnection(Config.ConnectionStringSeguimiento))
                {
                    using (SqlCommand q = new SqlCommand())
                    {
                        c.Open();
                        q.CommandText = "AltaDeEmpresas";
                        q.Connection = c;
                        q.CommandType = System.Data.CommandType.StoredProcedure;
                        q.CommandTimeout = 90;
                        // A null nombre or cuit leaves the parameter Value null, which SqlClient
                        // sends as no value rather than as DBNull.
                        q.Parameters.Add(new SqlParameter("nombre", nombre));
                        q.Parameters.Add(new SqlParameter("cuit", cuit));
                        // The affected-row count is discarded, so true only means the call raised
                        // no exception.
                        q.ExecuteNonQuery();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("No se puede dar de alta la empresa." + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// ID selects the row to change; an ID that matches nothing still returns true unless the
        /// procedure itself raises an error.
        /// </summary>
        public bool modificarTransportista(int ID, string nombre, string cuit)
        {
            try
            {
                using (SqlConnection c = new SqlConnection(Config.ConnectionStringSeguimiento))
                {
                    using (SqlCommand q = new SqlCommand())
                    {
                        c.Open();
                        q.CommandText = "ModifEmpresaTransporte";
                        q.Connection = c;
                        q.CommandType = System.Data.CommandType.StoredProcedure;
                        q.CommandTimeout = 90;
                        q.Parameters.Add(new SqlParameter("ID", ID));
                        q.Parameters.Add(new SqlParameter("nombre", nombre));
                        q.Parameters.Add(new SqlParameter("cuit", cuit));
                        q.ExecuteNonQuery();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("No se puede modificar la empresa." + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Removal is passed entirely to BajaEmpresaDeTransporte; what happens to the row is
        /// decided there.
        /// </summary>
        public bool bajaTransportista(int ID)
        {
            try
            {
                using (SqlConnection c = new SqlConnection(Config.ConnectionStringSeguimiento))
                {
                    using (SqlCommand q = new SqlCommand())
                    {
                        c.Open();
                        q.CommandText = "BajaEmpresaDeTransporte";
                        q.Connection = c;
                        q.CommandType = System.Data.CommandType.StoredProcedure;
                        q.CommandTimeout = 90;
                        // The parameter is named IDempresa here but ID in modificarTransportista;
                        // each must match the name its procedure declares.
                        q.Parameters.Add(new SqlParameter("IDempresa", ID));
                        q.ExecuteNonQuery();
                        return true;

                    }
                }
            }
            catch (Exception ex)
            {
                // Failures to read the setting or to open the connection land here too and also
                // yield false.
                Logger.Error("No se puede dar de baja la empresa." + ex.ToString());
                return false;
            }
        }
    }
}
