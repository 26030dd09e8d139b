/*
 * Stores string settings as values under a key in HKEY_CURRENT_USER, whose path is a fixed root
 * plus a folder chosen with SetKeyFolder. Write creates the key through CreateFolder when it is
 * missing. Write, Read, CreateFolder and DeleteKey catch exceptions and report failure as -1.
 * WriteProtected and ReadProtected wrap Write and Read with DPAPI encryption for the current user,
 * kept as Base64 text. The folder is shared static state, so SetKeyFolder sets the target for all
 * later reads and writes.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;

namespace WelmeTro.Core
{
    public static class RegistryEditer
    {
        #region fields

        static string m_strRootKey;
        /// <summary>
        /// Null until SetKeyFolder runs; string.Format renders null as empty, so until then the
        /// paths point at the root key itself.
        /// </summary>
        static string m_strKeyFolder;
        
        #endregion

        #region constructor

        static RegistryEditer()
        {
            Logger.WriteLine(">> RegistryEditer");

            // Ends with a backslash so that the folder name can be appended directly.
            m_strRootKey = @"Software\BradeNor\SMS Messaging Server\BulkWizard\";

            Logger.WriteLine("<< RegistryEditer, result:0");
        }

        #endregion

        #region static methods

        public static int Write(object eKeyObj, string strValue)
        {
            Logger.WriteLine(">> RegistryEditer::Write");
            int nResult = -1;

            string strKeyName = eKeyObj.ToString();

            try
            {
                // Opened for writing; null means the key does not exist yet.
                RegistryKey softwareBradeNor = Registry.CurrentUser.OpenSubKey(string.Format("{0}{1}", m_strRootKey, m_strKeyFolder), true);
               
                if (softwareBradeNor == null)
                {
                    if ((nResult = CreateFolder()) != 0)
                    {
                        Logger.WriteLine(string.Format("<< RegistryEditer::Write, result:{0}", nResult));
                        return nResult;
                    }

                    // Opened again after creation because CreateFolder closes the handle it gets.
                    softwareBradeNor = Registry.CurrentUser.OpenSubKey(string.Format("{0}{1}", m_strRootKey, m_strKeyFolder), true);
                }

                softwareBradeNor.SetValue(strKeyName, strValue);
                softwareBradeNor.Close();

                nResult = 0;
            }
            catch
            {
            }

            Logger.WriteLine(string.Format("<< RegistryEditer::Write, result:{0}", nResult));
            return nResult;
        }

        public static int Read(object eKeyObj, ref string strValue)
        {
            string strKeyName = eKeyObj.ToString();
            Logger.WriteLine(string.Format(">> RegistryEditer::Read, result:0"));

            int nResult = -1;
 
            strValue = string.Empty;

            try
            {
                RegistryKey softwareBradeNor = Registry.CurrentUser.OpenSubKey(string.Format("{0}{1}", m_strRootKey, m_strKeyFolder), true);
                if (softwareBradeNor != null)
                {
                    // A value that does not exist gives null here with a result of 0, so only a
                    // missing key gives -1. A value that is not a string makes the cast throw,
                    // which the catch turns into -1.
                    strValue = (string) softwareBradeNor.GetValue(strKeyName);
                    softwareBradeNor.Close();
                    nResult = 0;
                }
            }
            catch
            {
            }

            Logger.WriteLine(string.Format("<< RegistryEditer::Read, result:{0}", nResult));
            return nResult;
        }

        /// <summary>
        /// Writes a password encrypted for the current user (Base64 of the DPAPI blob), so the
        /// registry never holds it as plain text.
        /// </summary>
        public static int WriteProtected(object eKeyObj, string strValue)
        {
            return Write(eKeyObj, Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(strValue), null, DataProtectionScope.CurrentUser)));
        }

        /// <summary>
        /// Reads a value written by WriteProtected. A value that does not decrypt, such as a
        /// missing one, gives an empty string and -1.
        /// </summary>
        public static int ReadProtected(object eKeyObj, ref string strValue)
        {
            int nResult = Read(eKeyObj, ref strValue);
            try
            {
                strValue = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(strValue), null, DataProtectionScope.CurrentUser));
            }
            catch
            {
                strValue = string.Empty;
                nResult = -1;
            }
            return nResult;
        }

        public static int CreateFolder()
        {
            int nResult = -1;
            try
            {
                // CreateSubKey creates any missing keys along the path and opens an existing key
                // without error; its handle is closed at once.
                Registry.CurrentUser.CreateSubKey(string.Format("{0}{1}", m_strRootKey, m_strKeyFolder)).Close();
                nResult = 0;
            }
            catch
            {
            }

            return nResult;
        }

        /// <summary>
        /// The folder name is the argument's ToString, so an enum value yields its member name.
        /// </summary>
        public static void SetKeyFolder(object eKeyFolderObj)
        {
            m_strKeyFolder = eKeyFolderObj.ToString();
        }

        /// <summary>
        /// Deletes the folder named by its argument, not the one set by SetKeyFolder. DeleteSubKey
        /// throws when the key is missing or still has subkeys, and the method then returns -1.
        /// </summary>
        public static int DeleteKey(object eKeyFolderObj)
        {
            int nResult = -1;

            try
            {
                Registry.CurrentUser.DeleteSubKey(string.Format("{0}{1}", m_strRootKey, eKeyFolderObj.ToString()));
                nResult = 0;
            }
            catch
            {
            }

            return nResult;
        }

        #endregion
    }
}
