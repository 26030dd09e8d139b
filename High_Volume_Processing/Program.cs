using System;
using System.Linq;
using AXMMCFGLib;

namespace High_Volume_Processing
{
    class Program
    {
        static XMessageDB m_objMessageDB = new XMessageDB();
        static XConstants m_objConstants = new XConstants();

        static void Main(string[] args)
        {
            string sFilter = "";
            int iCount = 0;

            // Get the API module and build version
            Console.WriteLine(string.Format("API Module: {0}\nAPI Build: {1}\n", m_objMessageDB.Module, m_objMessageDB.Build));

            // Open the database
            m_objMessageDB.Open(true);
            Console.WriteLine(string.Format("Open, result: {0} ({1})", m_objMessageDB.LastError, m_objMessageDB.GetErrorDescription(m_objMessageDB.LastError)));
            // Stops before counting or enumerating if the store could not be opened; the store is
            // then not closed.
            if (m_objMessageDB.LastError != 0) return;

            // Count messages pending process
            sFilter = m_objConstants.FIELDNAME_MSG_DIRECTION + "=" + m_objConstants.MESSAGEDIRECTION_IN +
                " AND " + m_objConstants.FIELDNAME_MSG_STATUS + "=" + m_objConstants.MESSAGESTATUS_PENDING +
                " AND " + m_objConstants.FIELDNAME_MSG_STATUSDETAILS + "=" + m_objConstants.MESSAGESTATUSDETAILS_NOTPROCESSEDYET;
            // The filter matches only incoming messages that are pending and not yet processed; a
            // count of zero skips enumeration entirely.
            iCount = m_objMessageDB.Count(sFilter);
            Console.WriteLine(string.Format("Count [{0}]: {1}", sFilter, iCount.ToString()));

            // If we have valid messages...
            if (iCount != 0)
            {
                // The count is valid, enumerate them all

                IXMessage objMessage = m_objMessageDB.FindFirstMessage(sFilter, "", 0) as IXMessage;
                // The loop ends on the first nonzero LastError, which the following
                // FindNextMessage sets when no further message matches; Save and Create calls
                // inside the loop are always followed by FindNextMessage before this check.
                while (m_objMessageDB.LastError == 0)
                {
                    // Process the message here...

                    object o = objMessage;
                    // Setting the status to success takes the message out of the pending filter,
                    // so a later run of this job will not pick it up again.
                    objMessage.StatusID = m_objConstants.MESSAGESTATUS_SUCCESS;
                    // Save takes the record by reference as an object, so the message is passed
                    // through a local object variable.
                    m_objMessageDB.Save(ref o);


                    // Create a new message to reply, unless the save failed and the message stays pending
                    if (m_objMessageDB.LastError == 0)
                        CreateReplyMessage(objMessage);


                    objMessage = m_objMessageDB.FindNextMessage() as IXMessage;

                }
            }

            // Close the database when not needed
            m_objMessageDB.Close();
            Console.WriteLine("Ready.");
        }

        /// <summary>
        /// Queues a pending outgoing reply that keeps the incoming message's type and body format.
        /// </summary>
        private static void CreateReplyMessage(IXMessage objMessageIn)
        {
            // Create a new message
            IXMessage objMessageOut = m_objMessageDB.Create() as IXMessage;
            Console.WriteLine(string.Format("Create, result: {0} ({1})", m_objMessageDB.LastError, m_objMessageDB.GetErrorDescription(m_objMessageDB.LastError)));
            // A failed Create gives no record to fill; the reply is skipped.
            if (objMessageOut == null)
                return;

            // Show the new record ID
            Console.WriteLine(string.Format("RecordID: {0}", objMessageOut.ID));
            // Fill in the new record contents

            objMessageOut.FromAddress = objMessageIn.ToAddress;
            objMessageOut.DirectionID = m_objConstants.MESSAGEDIRECTION_OUT;
            objMessageOut.StatusID = m_objConstants.MESSAGESTATUS_PENDING;
            objMessageOut.TypeID = objMessageIn.TypeID;
            objMessageOut.Subject = DateTime.Now.ToString("hh:mm");
            objMessageOut.ToAddress = objMessageIn.FromAddress;
            objMessageOut.BodyFormatID = objMessageIn.BodyFormatID;
            objMessageOut.Body = "Thanks for your reply";
            objMessageOut.ChannelID = 3001;

            // Save the new record
            object o = objMessageOut;
            m_objMessageDB.Save(ref o);
        }
    }
}
