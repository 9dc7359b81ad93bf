/*
 * Holds a domicilio text and a CUIT as plain settable properties with no checks.
 */
using System;

namespace RemitoGenerico.Domicilio
{
    /// <summary>
    /// Descripción breve de DomicilioImportador.
    /// </summary>
    public class DomicilioImportador
    {
        /// <summary>
        /// Both fields start as empty strings, so reading a property before setting it yields ""
        /// rather than null.
        /// </summary>
        private String domicilio = "";
        private string _cuit = "";

        public String Domicilio
        {
            get
            {
                return this.domicilio;
            }
            set
            {
                this.domicilio = value;
            }
        }

        public string Cuit
        {
            get { return this._cuit; }
            set { this._cuit = value; }
        }

        public DomicilioImportador() { }
    }
}
