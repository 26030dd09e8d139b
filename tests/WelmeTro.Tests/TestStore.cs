/*
 * Creates a temporary data folder holding options.ini and channels.txt, and points the
 * process-wide AXMMCFG_DATA variable at it; Dispose clears the variable and deletes the folder.
 * Add and Messages each open the message database, write or read messages, and close it again. Run
 * finds a built executable under the repository and starts it under mono with the same variable,
 * returning its standard output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AXMMCFGLib;
using Xunit;

// The stand-in's data folder is named by a process-wide environment variable, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelmeTro.Tests
{
    /// <summary>A fresh data folder for the messaging server stand-in, and ways to start the programs on it.</summary>
    public sealed class TestStore : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each instance gets its own folder
        /// under the temp path.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "axmmcfg-test-" + Guid.NewGuid().ToString("N"));
        public readonly XConstants Constants = new XConstants();

        public TestStore(string strOptions = "StandaloneProcessing=1\n", string strChannels = "")
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "options.ini"), strOptions);
            File.WriteAllText(Path.Combine(Folder, "channels.txt"), strChannels);
            // The variable is set only once both files exist, so a database opened after
            // construction finds a complete folder.
            Environment.SetEnvironmentVariable("AXMMCFG_DATA", Folder);
        }

        public static string RepoRoot
        {
            get
            {
                string strDir = Path.GetDirectoryName(typeof(TestStore).Assembly.Location);
                // Walks up from the test assembly's folder until one holds WelmeTro.slnx. If no
                // such folder exists, GetDirectoryName returns null at the root and Path.Combine
                // throws.
                while (!File.Exists(Path.Combine(strDir, "WelmeTro.slnx")))
                    strDir = Path.GetDirectoryName(strDir);
                return strDir;
            }
        }

        /// <summary>Adds one message through the stand-in's own Create and Save.</summary>
        public XMessage Add(int nDirection, int nStatus, string strFrom, string strTo, string strBody, int nType = 1, int nBodyFormat = 1)
        {
            var objDB = new XMessageDBClass();
            objDB.Open(true);
            var objMessage = (XMessage)objDB.Create();
            objMessage.DirectionID = nDirection;
            objMessage.StatusID = nStatus;
            objMessage.FromAddress = strFrom;
            objMessage.ToAddress = strTo;
            objMessage.Body = strBody;
            objMessage.TypeID = nType;
            objMessage.BodyFormatID = nBodyFormat;
            // Save takes its argument by ref as object, so the message goes through an object
            // local.
            object o = objMessage;
            objDB.Save(ref o);
            // A nonzero LastError fails the test here, before Close runs.
            Assert.Equal(0, objDB.LastError);
            objDB.Close();
            return objMessage;
        }

        /// <summary>Every stored message, in ID order.</summary>
        public XMessage[] Messages(string strFilter = "")
        {
            var objDB = new XMessageDBClass();
            objDB.Open(true);
            var messages = Enumerable.Empty<XMessage>().ToList();
            // The loop stops as soon as LastError is nonzero. That covers an empty result from
            // FindFirstMessage as well as the step past the last message, and the object returned
            // by the failing call is never added.
            for (var objMessage = (XMessage)objDB.FindFirstMessage(strFilter, "", 0); objDB.LastError == 0; objMessage = (XMessage)objDB.FindNextMessage())
                messages.Add(objMessage);
            objDB.Close();
            return messages.ToArray();
        }

        /// <summary>Starts a program of the solution under Mono, on this data folder, and returns what it printed.</summary>
        public string Run(string strPartFolder, string strExe)
        {
            // Searches every subfolder of bin, such as a Debug or Release folder, and takes
            // whichever match GetFiles lists first. If nothing is built there, First throws.
            string strPath = Directory.GetFiles(Path.Combine(RepoRoot, strPartFolder, "bin"), strExe, SearchOption.AllDirectories).First();
            var info = new ProcessStartInfo("mono", "\"" + strPath + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["AXMMCFG_DATA"] = Folder;
            using (Process process = Process.Start(info))
            {
                // ReadToEnd returns only once the child closes its output, so the wait below
                // normally finds the process already ended.
                string strOutput = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                return strOutput;
            }
        }

        public void Dispose()
        {
            // Clears the variable before the recursive delete, which also removes any files the
            // database wrote.
            Environment.SetEnvironmentVariable("AXMMCFG_DATA", null);
            Directory.Delete(Folder, true);
        }
    }
}
