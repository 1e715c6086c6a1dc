/*
 * Static holder for the current project, the logged-in user's details, and the managers for scene
 * images, element images and audio. It also exposes a project-wide change event that the model
 * setters raise. The static constructor creates the managers and the user info once. Project is
 * not set here and stays null until something assigns it.
 */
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
        /// Passes the current Project as the sender, which is null if no project has been assigned.
        /// The null check means the event is only invoked when there are subscribers.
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
        /// 场景图片管理
        /// </summary>
        public static ESenceManagement SenceManagement { get; set; }

        /// <summary>
        /// 图元图片管理
        /// </summary>
        public static EMaterialManagement MaterialManagement { get; set; }

        /// <summary>
        /// 音频管理
        /// </summary>
        public static EAudioManagement AudioManagement { get; set; }

        static Global()
        {
            UserLoginInfo = new  UserLoginInfo();
            SenceManagement = new ESenceManagement();
            MaterialManagement = new EMaterialManagement();
            AudioManagement = new EAudioManagement();

        }
    }
}
