// STAND-IN (see Store.cs): the constants of the messaging server's COM library that the parts use.
namespace AXMMCFGLib
{
    public class XConstants
    {
        public int MESSAGEDIRECTION_IN { get { return 1; } }
        public int MESSAGEDIRECTION_OUT { get { return 2; } }

        public int MESSAGETYPE_SMS { get { return 1; } }
        public int MESSAGETYPE_EMAIL { get { return 2; } }

        public int MESSAGESTATUS_SUCCESS { get { return 1; } }
        public int MESSAGESTATUS_PENDING { get { return 2; } }
        public int MESSAGESTATUS_FAILED { get { return 3; } }

        public int MESSAGESTATUSDETAILS_NOTPROCESSEDYET { get { return 0; } }
        public int MESSAGESTATUSDETAILS_SCHEDULED { get { return 1; } }

        public int MESSAGEBODYFORMAT_SMS_TEXT { get { return 1; } }
        public int MESSAGEBODYFORMAT_SMS_DATA { get { return 2; } }
        public int MESSAGEBODYFORMAT_EMAIL_TEXT { get { return 3; } }
        public int MESSAGEBODYFORMAT_EMAIL_HTML { get { return 4; } }

        public int MESSAGECHARSET_CHANNEL_DEFAULT { get { return 0; } }
        public int MESSAGECHARSET_UNICODE { get { return 1; } }

        public int MESSAGEPRIORITY_LOWEST { get { return 1; } }
        public int MESSAGEPRIORITY_LOW { get { return 2; } }
        public int MESSAGEPRIORITY_MEDIUM { get { return 3; } }
        public int MESSAGEPRIORITY_HIGH { get { return 4; } }
        public int MESSAGEPRIORITY_HIGHEST { get { return 5; } }

        public int MESSAGEMODIFIER_SMS_FLASH { get { return 1; } }
        public int MESSAGEMODIFIER_SMS_UDH { get { return 2; } }

        public int CHANNELTYPE_SMTP { get { return 1; } }
        public int CHANNELTYPE_POP3 { get { return 2; } }
        public int CHANNELTYPE_SMPP { get { return 3; } }
        public int CHANNELTYPE_HTTP { get { return 4; } }
        public int CHANNELTYPE_GSMMODEM { get { return 5; } }

        public string FIELDNAME_MSG_DIRECTION { get { return "direction"; } }
        public string FIELDNAME_MSG_STATUS { get { return "status"; } }
        public string FIELDNAME_MSG_STATUSDETAILS { get { return "statusdetails"; } }
    }

    public class XConstantsClass : XConstants
    {
    }
}
