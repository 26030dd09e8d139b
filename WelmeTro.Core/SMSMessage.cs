/*
 * Holds one text message as a phone number and body pair, with plain get and set properties and no
 * checks.
 */
namespace WelmeTro.Core
{
    public class SMSMessage
    {
        #region members

        private string strPhoneNumber = string.Empty;
        private string strBody = string.Empty;

        #endregion

        #region constructor, destructor

        /// <summary>
        /// Takes the phone number first; both values are stored exactly as given, null included.
        /// </summary>
        public SMSMessage(string strPhoneNumber, string strBody)
        {
            this.Body = strBody;
            this.PhoneNumber = strPhoneNumber;
        }


        #endregion

        #region properties

        public string PhoneNumber
        {
            get { return strPhoneNumber; }
            set { strPhoneNumber = value; }
        }
        public string Body
        {
            get { return strBody; }
            set { strBody = value; }
        }

        #endregion
    }
}
