using System;
using System.Linq;

namespace Standalone_Processing
{
    class Program
    {
        // Options
        static AXMMCFGLib.XOptions   m_objOptions   = new AXMMCFGLib.XOptions();

        // Message Database, Messages and Constants
        static AXMMCFGLib.XMessageDB m_objMessageDB = new AXMMCFGLib.XMessageDB();
        static AXMMCFGLib.XConstants m_objConstants = new AXMMCFGLib.XConstants();

        static void Main(string[] args)
        {
            string strSelectionRule = "";
            int nNoRecords = 0;

            Console.WriteLine("BradeNor SMS Messaging Server Version: {0}\nBradeNor SMS Messaging Server Build: {1}\nBradeNor SMS Messaging Server API Module: {2}\n", m_objMessageDB.Version, m_objMessageDB.Build, m_objMessageDB.Module);

            /*
            The SMS Messaging Server stores all SMS and Email messages in a Message Database. Incoming messages are added to the Message Database with MessageDirectionID = MESSAGEDIRECTION_IN and MessageStatusID = MESSAGESTATUS_PENDING.

            When processing incoming messages, in most cases the ToAddress is used to find out what action has to be taken. When a message with ToAddress "Lotto" and MessageBody "YES" comes in, a lotto application could store the playing numbers in a table, for example. If ToAddress is "Alarm", you could trigger an event to send an alarm message to a number of recipients, etc.
            */

            // See whether or not SMS Processing is enabled
            m_objOptions.Load();
            Console.WriteLine("Load Options, result: {0} ({1})", m_objOptions.LastError, m_objOptions.GetErrorDescription(m_objOptions.LastError));
            // A nonzero LastError means loading the options failed, so the program stops before it
            // opens the database.
            if (m_objOptions.LastError != 0)
                return;

            if (!m_objOptions.StandaloneProcessing)
            {
                Console.WriteLine("Error: Standalone Processing is disabled. Enable it first in the Manager.");
                Console.WriteLine(@"Select 'Options' from the 'Configuration' menu and enable Standalone Processing.");
                return;
            }

            /*
            An API message database instance can be opened in ReadOnly or ReadWrite mode. In ReadWrite mode, other components than this application can access the message database from which it means this application has to take care of message locking itself. In case of 2 threads accessing and saving the same message, the last one would win and overrule changes done by the other thread. This is true for all BradeNor runtime components that run as Windows Services (SMS Messaging Server, SNMP Fail-over, SNMP Messenger, SNMP Notifier)
            
            Open the message database in ReadWrite mode.
            */

            m_objMessageDB.Open(true);
            Console.WriteLine("Open, result: {0} ({1})", m_objMessageDB.LastError, m_objMessageDB.GetErrorDescription(m_objMessageDB.LastError));
            // If the open fails, the program exits without calling Close.
            if (m_objMessageDB.LastError != 0)
                return;
            
            // Find out how many messages there are that are not processed yet
            strSelectionRule = m_objConstants.FIELDNAME_MSG_DIRECTION + "=" + m_objConstants.MESSAGEDIRECTION_IN;
            strSelectionRule += " AND ";
            strSelectionRule += m_objConstants.FIELDNAME_MSG_STATUS + "=" + m_objConstants.MESSAGESTATUS_PENDING;
            strSelectionRule += " AND ";
            strSelectionRule += m_objConstants.FIELDNAME_MSG_STATUSDETAILS + "=" + m_objConstants.MESSAGESTATUSDETAILS_NOTPROCESSEDYET;                                                                                            
            
            // Count uses the same rule as the find calls. A zero count skips the search entirely.
            nNoRecords = m_objMessageDB.Count(strSelectionRule);
            Console.WriteLine("Count [{0}]: {1}", strSelectionRule, nNoRecords.ToString());

            if (nNoRecords != 0)
            {
                AXMMCFGLib.XMessage objMessage; 
                object objMessageGeneric;
                /*
                Find all messages that are ready for processing.
                */

                objMessage = (AXMMCFGLib.XMessage) m_objMessageDB.FindFirstMessage(strSelectionRule, "", 0);
                
                // The loop ends once FindFirstMessage or FindNextMessage sets LastError to a
                // nonzero value. This works only because a find call is always the last call
                // before this check, so the Save and Create calls in between do not decide when
                // the loop stops.
                while (m_objMessageDB.LastError == 0)
                {
                    // Save takes its argument by ref as object, so the typed message is first held
                    // in an object variable.
                    objMessageGeneric = objMessage;
                    /* 
                    Set MessageStatus to MESSAGESTATUS_SUCCESS. By doing this, BradeNor SMS Messaging Server will not process this message again.
                    */
                    objMessage.StatusID = m_objConstants.MESSAGESTATUS_SUCCESS;
                    // The status is saved before the reply is created. Once saved, the message no
                    // longer matches the pending selection rule, so a later run will not reply to
                    // it twice.
                    m_objMessageDB.Save(ref objMessageGeneric);

                    // A message whose save failed stays pending and gets no reply now.
                    if (m_objMessageDB.LastError == 0)
                        CreateReplyMessage(objMessage);
                    // Keep this as the final statement in the loop body, because the loop
                    // condition reads the LastError it leaves behind.
                    objMessage = (AXMMCFGLib.XMessage) m_objMessageDB.FindNextMessage();
                }
            }

            /*
            Close the message database.
            */
            m_objMessageDB.Close();
            Console.WriteLine("Message Database Closed.");

            Console.WriteLine("Ready.");
        }

        /// <summary>
        /// Queues one outgoing reply to the sender of the given incoming message. It copies the
        /// type and body format, and prefixes the body with "Re: ".
        /// </summary>
        static private void CreateReplyMessage(AXMMCFGLib.XMessage objMessageIn)
        {
            /*
            Create a new messages and add it to the message database.
            */
            AXMMCFGLib.XMessage objMessageOut;     

            /* Create the message */
            objMessageOut = (AXMMCFGLib.XMessage) m_objMessageDB.Create();
            Console.WriteLine("Create, result: {0} ({1})", m_objMessageDB.LastError, m_objMessageDB.GetErrorDescription(m_objMessageDB.LastError));
            Console.WriteLine("RecordID: {0}", objMessageOut.ID);

            // The addresses are swapped, so the reply comes from the address the message was sent
            // to and goes back to its sender.
            objMessageOut.FromAddress = objMessageIn.ToAddress;
            objMessageOut.DirectionID = m_objConstants.MESSAGEDIRECTION_OUT;
            // An outgoing message left in the pending state is one the server will pick up and
            // send.
            objMessageOut.StatusID = m_objConstants.MESSAGESTATUS_PENDING;
            objMessageOut.TypeID = objMessageIn.TypeID;
            objMessageOut.ToAddress = objMessageIn.FromAddress;
            objMessageOut.BodyFormatID = objMessageIn.BodyFormatID;
            // For example, an incoming body "YES" becomes "Re: YES".
            objMessageOut.Body = "Re: " + objMessageIn.Body;
            objMessageOut.ChannelID = 0;

            /* 
            Save the message
            */
            object objMessageOutGeneric = objMessageOut;
            m_objMessageDB.Save(ref objMessageOutGeneric);
            Console.WriteLine("Save, result: {0} ({1})", m_objMessageDB.LastError, m_objMessageDB.GetErrorDescription(m_objMessageDB.LastError));
        }
    }
}
