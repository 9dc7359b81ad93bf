/*
 * Reads the two connection strings from the application settings on first use and caches each one
 * in a static field for later calls.
 */
using System;
using System.Configuration;
using log4net;
using System.Data;

namespace RemitoGenerico
{
	/// <summary>
	/// Descripción breve de Config.
	/// </summary>
	public static class Config
	{
		
		/// <summary>
		/// Shared by both getters and created lazily by confReader before either of them reads a
		/// setting.
		/// </summary>
		private static AppSettingsReader _confReader = null;
		private static String _connectionStringSeguimiento = null;
        private static String _connectionStringContable = null;
        private static void confReader()
		{
			if (_confReader == null)
			{
				_confReader = new AppSettingsReader();
			}
		}

        public static String ConnectionStringContable
        {
            get
            {
                confReader();
                // Null means the value has not been read yet; once it is set, later changes to the
                // settings are not seen. A missing key makes GetValue throw, which leaves the
                // field null, so the next call tries again.
                if (_connectionStringContable == null)
                {
                    _connectionStringContable = (String)_confReader.GetValue("connectionStringContable", typeof(String));
                }
                return _connectionStringContable;
            }
        } 

        public static String ConnectionStringSeguimiento
        {
            get
            {
                confReader();
                if (_connectionStringSeguimiento == null)
                {
                    _connectionStringSeguimiento = (String)_confReader.GetValue("connectionStringSeguimiento", typeof(String));
                }
                return _connectionStringSeguimiento;
            }
        }

        
	}

}
