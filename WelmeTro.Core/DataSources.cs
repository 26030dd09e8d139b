/*
 * Names each kind of data source as a string, one public static field per kind, with None standing
 * for no source.
 */
namespace WelmeTro.Core
{
    static public class DataSources
    {
        public static string None = "None";
        public static string MySQL = "MySQL";
        public static string MSSQL = "MSSQL";
        public static string MSAccess = "MSAccess";
        public static string Excel = "Excel";
        public static string CSV = "CSV";
        public static string LDAP = "LDAP";
        public static string GENERIC = "GENERIC"; // ODBC and OleDB are represented by method Generic
    }
    }
