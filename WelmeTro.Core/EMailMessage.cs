/*
 * Holds one e-mail's recipient address, subject and body as settable properties. The fields start
 * empty, but the constructor assigns whatever it is passed, null included.
 */
namespace WelmeTro.Core
{
    public class EMailMessage
    {
        #region Var

        private string strEmail = string.Empty;
        private string strBody = string.Empty;
        private string strSubject = string.Empty;

        #endregion
        #region Constructors
        public EMailMessage(string strEmail, string strSubject, string strBody)
        {
            this.Body = strBody;
            this.Email = strEmail;
            this.Subject = strSubject;
        }
        #endregion
        #region Public functions
        public string Email
        {
            set { strEmail = value; }
            get { return strEmail; }
        }

        public string Body
        {
            set { strBody = value; }
            get { return strBody; }
        }

        public string Subject
        {
            set { strSubject = value; }
            get { return strSubject; }
        }
        #endregion
    }
}
