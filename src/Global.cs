using System;
namespace GlobalPublic
{
    public static class Global
    {
        public static event EventHandler ProjectChanged;

        public static EProject Project
        {
            get;
            set;
        }

        /// <summary>
        /// The sender is Global.Project, which may be null if no project has been assigned yet.
        /// </summary>
        internal static void OnProjectChanged()
        {
            if (ProjectChanged != null)
            {
                ProjectChanged(Project, EventArgs.Empty);
            }
        }

        public static UserLoginInfo UserLoginInfo { get; set; }

        /// <summary>
        /// Ensures UserLoginInfo is never null before the first access.
        /// </summary>
        static Global()
        {
            UserLoginInfo = new  UserLoginInfo();

        }
    }
}
