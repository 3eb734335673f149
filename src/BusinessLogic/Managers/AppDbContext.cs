/*
 * Builds an OLE DB connection to the Access file Schedule.accdb in the application's base
 * directory, using the ACE 12.0 provider. Creating the object does not open the connection:
 * callers call OpenConnection before running commands and CloseConnection afterwards.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Security.AccessControl;

namespace PhysicsIxbelia.BusinessLogic.Managers
{
    public class AppDbContext
    {
        private static string connect_string;
        public OleDbConnection Connection_to_DB;

        public AppDbContext()
        {
            string dbFileName = "Schedule.accdb";
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string path = Path.Combine(baseDirectory, dbFileName);

            connect_string = $"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=\"{path}\";Persist Security Info=True";
            Connection_to_DB = new OleDbConnection(connect_string);
        }

        public void OpenConnection()
        {
            // The state check makes repeated calls harmless, since Open on an already open
            // OleDbConnection throws.
            if (Connection_to_DB.State != ConnectionState.Open)
            {
                Connection_to_DB.Open();
            }
        }

        public void CloseConnection()
        {
            if (Connection_to_DB.State != ConnectionState.Closed)
            {
                Connection_to_DB.Close();
            }
        }
    }
}
