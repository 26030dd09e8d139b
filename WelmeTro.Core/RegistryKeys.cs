/*
 * Names setting groups and their values as enums. Datasources lists the data source kinds, and
 * every other enum begins with a member ending in Tab, followed by the names of that group's
 * values. No member has an explicit value, so each takes its position.
 */
namespace WelmeTro.Core
{
    public static class RegistryKeys
    {
        /// <summary>
        /// Values follow declaration order, MSSQL 0 through LDAP 6, so inserting a member changes
        /// the number of every later member.
        /// </summary>
        public enum Datasources
        {
            MSSQL,
            MySQL,
            Access,
            GenericDatabase,
            Excel,
            Csv,
            LDAP,
        }

        public enum MainDatasource
        {
            MainDatasourceTab,
            MainDatasource
        }

        public enum DbEngineSelect
        {
            DbEngineSelectTab,
            DbEngineSelect,
        }

        /// <summary>
        /// The Tab member is 0, so Host is 1 and Table is 6.
        /// </summary>
        public enum MSSQL
        {
            MSSQLTab,
            Host,
            AuthMethod,
            Login,
            Password,
            Database,
            Table
        }

        public enum MySQL
        {
            MySQLTab,
            Server,
            Port,
            User,
            Password,
            Database,
            Table,
        }

        public enum Access
        {
            AccessTab,
            DatabaseFile,
            Password,
            Table
        }

        public enum GenericDatabase
        {
            GenericDatabaseTab,
            ConnectionString,
            Table
        }

        public enum Excel
        {
            ExcelTab,
            File,
            Sheet,
            FirstRowHeader,
            SkipDuplicates
        }

        /// <summary>
        /// Delimiter is 2 and SkipDuplicates is 5 by position.
        /// </summary>
        public enum Csv
        {
            CsvTab,
            File,
            Delimiter,
            TextQualifier,
            FirstRowHeader,
            SkipDuplicates
        }

        public enum LDAP
        {
            LDAPTab,
            Host,
            Login,
            Password
        }

        public enum Main
        {
            MainTab,
            ChannelType,
            ChannelID
        }

        /// <summary>
        /// Names such as Recipient, Format and Priority repeat in FormatEmail, and Password and
        /// Table repeat across the source enums, so they are distinct only when qualified by their
        /// enum.
        /// </summary>
        public enum FormatSMS
        {
            FormatSMSTab,
            Recipient,
            Format,
            Priority,
            CharacterSet,
            Flash,
            Udh,
            Message
        }

        public enum FormatEmail
        {
            FormatEmailTab,
            Recipient,
            Cc,
            Bcc,
            Format,
            Priority,
            CharacterSet,
            Subject,
            Message
        }
    }
}
