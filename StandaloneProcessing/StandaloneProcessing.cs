/*
 * Answers incoming text messages in a batch: Main loads the options, stops unless standalone
 * processing is enabled, opens the message database and counts incoming messages that are pending
 * and not yet processed. It walks those matches with FindFirstMessage and FindNextMessage, marks
 * each one successful, saves it and, if that save worked, hands it to CreateReplyMessage to queue
 * a reply. Every decision reads LastError on the single database object, which each call
 * overwrites, so a check must come right after the call it belongs to. CreateReplyMessage uses
 * that same open connection, so it may run only between Open and Close.
 */
namespace StandaloneProcessing
{
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using AXMMCFGLib;

    internal static class StandaloneProcessing
    {
        [STAThread]
        public static void Main()
        {
            {
                int count;
                var objMessageDB = new XMessageDBClass();
                var objConstants = new XConstantsClass();
                XMessage objMessageIn;
                var objOptions = new XOptionsClass();
                string strFind = "";
                count = 0;

                // Messaging Runtime class + some info
                Console.WriteLine("ActiveXperts SMS Messaging Server Version: {0}\r\n" + "ActiveXperts SMS Messaging Server Build: {1}\r\n" + "ActiveXperts SMS Messaging Server API Module: {2}\r\n", objMessageDB.Version, objMessageDB.Build, objMessageDB.Module);

                // Load and verify Options
                objOptions.Load();
                // The result is printed whether or not loading worked; the check below decides
                // whether to go on.
                Console.WriteLine("Load Options, result: {0} ({1})", objOptions.LastError, objOptions.GetErrorDescription(objOptions.LastError));
                int status;
                int details;
                int dir;

                // A failed load ends the run before the database is opened, so there is no
                // connection to close.
                if ((objOptions.LastError != 0))
                {
                    return;
                }
                // With the option off, the run stops without touching any messages.
                if ((objOptions.StandaloneProcessing == false))
                {
                    Console.WriteLine("Error: Standalone Processing is disabled. Enable it first in the Manager.");
                    Console.WriteLine("Select 'Options' from the 'Configuration' menu and enable Standalone Processing.");
                    return;

                }


                // Open Connection
                objMessageDB.Open(true);
                Console.WriteLine("Open, result: {0} ({1})", objMessageDB.LastError, objMessageDB.GetErrorDescription(objMessageDB.LastError));

                // If Open fails, Main returns here and Close is never called.
                if ((objMessageDB.LastError != 0))
                {
                    return;
                }

                // Count messages for processing
                dir = objConstants.MESSAGEDIRECTION_IN;
                status = objConstants.MESSAGESTATUS_PENDING;
                details = objConstants.MESSAGESTATUSDETAILS_NOTPROCESSEDYET;
                // The filter has the form "<direction field>=<dir> AND <status field>=<status> AND
                // <details field>=<details>", built from the library's field-name and value
                // constants. The same string is used both for Count and for FindFirstMessage.
                strFind = objConstants.FIELDNAME_MSG_DIRECTION + "=" + dir + " AND " + objConstants.FIELDNAME_MSG_STATUS + "=" + status + " AND " + objConstants.FIELDNAME_MSG_STATUSDETAILS + "=" + details;
                // A count of zero skips the loop, so FindFirstMessage is never called.
                count = objMessageDB.Count(strFind);
                Console.WriteLine("Count [{0}]: {1}", strFind, count.ToString());

                // Process messages, if any
                if ((count != 0))
                {
                    // Find first message
                    objMessageIn = (XMessage)objMessageDB.FindFirstMessage(strFind, "", 0);
                    // The first pass depends on the LastError left by FindFirstMessage, so no call
                    // may be placed between the two.
                    while ((objMessageDB.LastError == 0))
                    {
                        // Once this status is saved, the record no longer has the pending status
                        // the filter asks for, so a later run will not pick it up again.
                        objMessageIn.StatusID = objConstants.MESSAGESTATUS_SUCCESS;
                        {
                            // Save takes its argument by reference as an object, so the message is
                            // passed through an object variable and cast back, which picks up any
                            // object Save puts there.
                            object objMessage = objMessageIn;
                            objMessageDB.Save(ref objMessage);
                            objMessageIn = (XMessage)objMessage;
                        }

                        // Each reply is queued only after the incoming message has been saved; a
                        // message whose save failed stays pending and gets no reply now. A failed
                        // reply save is only printed and does not stop the loop.
                        if (objMessageDB.LastError == 0)
                            CreateReplyMessage(objMessageDB, objConstants, objMessageIn);
                        // The loop ends on the first non-zero LastError of FindNextMessage, which
                        // covers both running out of matches and a real failure.
                        objMessageIn = (XMessage)objMessageDB.FindNextMessage();
                    }
                }

                // Close Connection
                objMessageDB.Close();
                Console.WriteLine("Closed.");

                Console.WriteLine("Ready.");
            }
        }



        /// <param name="objMessageDB">Messaging Object Instance</param>
        /// <param name="objConstants">Constants Object Instance</param>
        /// <param name="objMessageIn">Message Object Instance</param>			
        public static void CreateReplyMessage(object objMessageDB, object objConstants, object objMessageIn)
        {
            // The parameters are typed object, so every member is reached through late binding.
            // Create returns the new outgoing record, cast to the typed message class.
            var objMessageOut = (XMessage)NewLateBinding.LateGet(objMessageDB, null, "Create", new object[] { }, null, null, null);
            Console.WriteLine("Create, result: {0} ({1})", NewLateBinding.LateGet(objMessageDB, null, "LastError", new object[] { }, null, null, null), NewLateBinding.LateGet(objMessageDB, null, "GetErrorDescription", new object[] { NewLateBinding.LateGet(objMessageDB, null, "LastError", new object[] { }, null, null, null) }, null, null, null));
            Console.WriteLine("RecordID: {0}", objMessageOut.ID);

            // The sender and recipient are swapped, so the reply goes from the number that got the
            // message back to the one that sent it.
            objMessageOut.FromAddress = Conversions.ToString(NewLateBinding.LateGet(objMessageIn, null, "ToAddress", new object[] { }, null, null, null));
            objMessageOut.DirectionID = Conversions.ToInteger(NewLateBinding.LateGet(objConstants, null, "MESSAGEDIRECTION_OUT", new object[] { }, null, null, null));
            objMessageOut.StatusID = Conversions.ToInteger(NewLateBinding.LateGet(objConstants, null, "MESSAGESTATUS_PENDING", new object[] { }, null, null, null));
            objMessageOut.TypeID = Conversions.ToInteger(NewLateBinding.LateGet(objMessageIn, null, "TypeID", new object[] { }, null, null, null));
            objMessageOut.ToAddress = Conversions.ToString(NewLateBinding.LateGet(objMessageIn, null, "FromAddress", new object[] { }, null, null, null));
            objMessageOut.BodyFormatID = Conversions.ToInteger(NewLateBinding.LateGet(objMessageIn, null, "BodyFormatID", new object[] { }, null, null, null));
            // AddObject joins the prefix and the incoming body, so a body of "hello" becomes "Re:
            // hello".
            objMessageOut.Body = Conversions.ToString(Operators.AddObject("Re: ", NewLateBinding.LateGet(objMessageIn, null, "Body", new object[] { }, null, null, null)));
            objMessageOut.ChannelID = 0;

            {
                // The copy-back flag lets the late-bound Save write its by-reference argument back
                // into the array, and ChangeType then restores the typed reference.
                var arguments = new object[] { objMessageOut };
                var copyBack = new bool[] { true };
                NewLateBinding.LateCall(objMessageDB, null, "Save", arguments, null, null, copyBack, true);
                if (copyBack[0])
                {
                    objMessageOut = (XMessage)Conversions.ChangeType(arguments[0], typeof(XMessage));
                }
            }

            // This is only reported; Main calls FindNextMessage next, which sets LastError again
            // before the loop tests it.
            Console.WriteLine("Save, result: {0} ({1})", NewLateBinding.LateGet(objMessageDB, null, "LastError", new object[] { }, null, null, null), NewLateBinding.LateGet(objMessageDB, null, "GetErrorDescription", new object[] { NewLateBinding.LateGet(objMessageDB, null, "LastError", new object[] { }, null, null, null) }, null, null, null));
        }
    }
}
