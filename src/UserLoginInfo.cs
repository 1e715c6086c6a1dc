/*
 * Holds the user's name, mobile number and login state. Every assignment to any of these raises
 * the static LoginChanged event, even when the value is unchanged. Because the event is static and
 * sends a null sender, handlers cannot tell which instance changed and must read the values
 * themselves.
 */
using System;

namespace GlobalPublic
{
    public class UserLoginInfo
    {
        /// <summary>
        /// The strings start empty rather than null, but the setters accept null.
        /// </summary>
        private string userName = "";
        private string mobile = "";
        private bool isLogin;

        public static event EventHandler LoginChanged;

        private static void OnLoginChanged()
        {
            if (LoginChanged != null)
            {
                LoginChanged(null, EventArgs.Empty);
            }
        }

        public bool IsLogin
        {
            get { return isLogin; }
            set {
                isLogin = value;
                OnLoginChanged();
            }
        }


        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                OnLoginChanged();
            }
        }

        public string Mobile
        {
            get { return mobile; }
            set { 
                mobile = value;
                OnLoginChanged();
            }
        }

    }
}
