/*
 * Application settings, derived from ObjectPersistence<MMtoolsConfig>, that work out where the
 * tool's working folders are. Each folder property returns its stored path only while that
 * directory exists. When the path is empty or missing, it falls back to a fixed subfolder of the
 * startup directory, creates that folder if needed, and stores it so later reads return the
 * fallback. The image-path properties are built on ResourcesPath or TempPath, so reading them also
 * makes sure those folders exist.
 */
using System;
using ObjectPersistenceLib;
using System.Windows.Forms;
using System.IO;

namespace GlobalPublic
{
    [Serializable]
    public class MMtoolsConfig:ObjectPersistence<MMtoolsConfig>
    {
        /// <summary>
        /// Taken when the instance is built and has no public setter. Every fallback folder is
        /// rooted here.
        /// </summary>
        private String appPath = Application.StartupPath;

        /// <summary>
        /// An empty string means no folder has been chosen. The getters treat it the same way as a
        /// folder that no longer exists.
        /// </summary>
        private String resourcesPath = String.Empty;

        private String tempPath = String.Empty;

        private String tempProjectPath = String.Empty;

        private String channelPath=String.Empty;

        private String pluginPath = String.Empty;

        private String pluginChangeSenceEffectPath = String.Empty;

        private String pluginSpecialEffectPath = String.Empty;

        private String materialsPath = String.Empty;

        private bool isFirstLoad = true;

        public String AppPath
        {
            get
            {
                return appPath;
            }
        }

        public String ResourcesPath
        {
            get
            {
                // For example, if D:\res was assigned and later deleted, the next read returns
                // <startup>\Resources and creates it. The stored D:\res is overwritten, so it is
                // not tried again.
                if (resourcesPath == String.Empty||!Directory.Exists(resourcesPath))
                {
                    resourcesPath = appPath + @"\Resources";

                    if (!Directory.Exists(resourcesPath))
                    {
                        // If the startup directory cannot be written to, CreateDirectory throws
                        // and the exception comes out of this getter.
                        Directory.CreateDirectory(resourcesPath);
                    }

                    return resourcesPath;
                }

                return resourcesPath;
            }
            // No check is made here. A path that does not exist is accepted but replaced on the
            // next read.
            set
            {
                resourcesPath = value; 
            }
        }

        public String TempPath
        {
            get
            {
                // Follows the same fallback rule as ResourcesPath, using <startup>\Temp. The
                // transform-effect and palette image paths below depend on this folder.
                if (tempPath == String.Empty || !Directory.Exists(tempPath))
                {
                    tempPath = appPath + @"\Temp";

                    if (!Directory.Exists(tempPath))
                    {
                        Directory.CreateDirectory(tempPath);
                    }

                    return tempPath;
                }

                return tempPath;
            }
            set
            {
                tempPath = value; 
            }
        }

        public String TempProjectPath
        {
            get
            {
                // Follows the same fallback rule, using <startup>\TempProject.
                if (tempProjectPath == String.Empty || !Directory.Exists(tempProjectPath))
                {
                    tempProjectPath = appPath + @"\TempProject";

                    if (!Directory.Exists(tempProjectPath))
                    {
                        Directory.CreateDirectory(tempProjectPath);
                    }

                    return tempProjectPath;
                }

                return tempProjectPath;
            }
            set
            {
                tempProjectPath = value;
            }
        }

        public String ChannelPath
        {
            get
            {
                // Follows the same fallback rule, using <startup>\Channel.
                if (channelPath == String.Empty || !Directory.Exists(channelPath))
                {
                    channelPath = appPath + @"\Channel";

                    if (!Directory.Exists(channelPath))
                    {
                        Directory.CreateDirectory(channelPath);
                    }

                    return channelPath;
                }

                return channelPath;
            }
            set
            {
                channelPath = value;
            }
        }

        public String PluginPath
        {
            get
            {
                // Follows the same fallback rule, using <startup>\Plugin.
                if (pluginPath == String.Empty || !Directory.Exists(pluginPath))
                {
                    pluginPath = appPath + @"\Plugin";

                    if (!Directory.Exists(pluginPath))
                    {
                        Directory.CreateDirectory(pluginPath);
                    }

                    return pluginPath;
                }

                return pluginPath;
            }
            set
            {
                pluginPath = value;
            }
        }

        public String PluginChangeSenceEffectPath
        {
            get
            {
                if (pluginChangeSenceEffectPath == String.Empty || !Directory.Exists(pluginChangeSenceEffectPath))
                {
                    // Resolved separately from PluginPath, so a PluginPath set elsewhere does not
                    // move this folder. CreateDirectory also creates <startup>\Plugin if that
                    // folder is missing.
                    pluginChangeSenceEffectPath = appPath + @"\Plugin\ChangeSenceEffect";

                    if (!Directory.Exists(pluginChangeSenceEffectPath))
                    {
                        Directory.CreateDirectory(pluginChangeSenceEffectPath);
                    }

                    return pluginChangeSenceEffectPath;
                }

                return pluginChangeSenceEffectPath;
            }
            set
            {
                pluginChangeSenceEffectPath = value;
            }
        }

        public String PluginSpecialEffectPath
        {
            get
            {
                if (pluginSpecialEffectPath == String.Empty || !Directory.Exists(pluginSpecialEffectPath))
                {
                    // Like the change-effect folder, this falls back under <startup>\Plugin
                    // regardless of PluginPath.
                    pluginSpecialEffectPath = appPath + @"\Plugin\SpecialEffect";

                    if (!Directory.Exists(pluginSpecialEffectPath))
                    {
                        Directory.CreateDirectory(pluginSpecialEffectPath);
                    }

                    return pluginSpecialEffectPath;
                }

                return pluginSpecialEffectPath;
            }
            set
            {
                pluginSpecialEffectPath = value;
            }
        }



        public String MaterialsPath
        {
            get
            {
                if (materialsPath == String.Empty || !Directory.Exists(materialsPath))
                {
                    // Follows the same fallback rule, using <startup>\Materials.
                    materialsPath = appPath + @"\Materials";

                    if (!Directory.Exists(materialsPath))
                    {
                        Directory.CreateDirectory(materialsPath);
                    }

                    return materialsPath;
                }

                return materialsPath;
            }
            set
            {
                materialsPath = value;
            }
        }

        public String SenceBackgroundImagePath
        {
            get
            {
                // Only the Resources folder is made sure of here; whether the image file exists is
                // not checked.
                return ResourcesPath + @"\senceBackgroundImage.png";
            }
        }

        public String TransformEffectMaterialImagePath
        {
            get
            {
                // These temp image paths are rebuilt on each read, so changing TempPath moves all
                // of them. The unnumbered name and the suffixes 1 to 9 give ten separate files.
                return TempPath + @"\transformEffectMaterial.jpg";
            }
        }

        public String TransformEffectMaterialImagePath1
        {
            get
            {
                return TempPath + @"\transformEffectMaterial1.jpg";
            }
        }

        public String TransformEffectMaterialImagePath2
        {
            get
            {
                return TempPath + @"\transformEffectMaterial2.jpg";
            }
        }

        public String TransformEffectMaterialImagePath3
        {
            get
            {
                return TempPath + @"\transformEffectMaterial3.jpg";
            }
        }

        public String TransformEffectMaterialImagePath4
        {
            get
            {
                return TempPath + @"\transformEffectMaterial4.jpg";
            }
        }

        public String TransformEffectMaterialImagePath5
        {
            get
            {
                return TempPath + @"\transformEffectMaterial5.jpg";
            }
        }

        public String TransformEffectMaterialImagePath6
        {
            get
            {
                return TempPath + @"\transformEffectMaterial6.jpg";
            }
        }

        public String TransformEffectMaterialImagePath7
        {
            get
            {
                return TempPath + @"\transformEffectMaterial7.jpg";
            }
        }

        public String TransformEffectMaterialImagePath8
        {
            get
            {
                return TempPath + @"\transformEffectMaterial8.jpg";
            }
        }

        public String TransformEffectMaterialImagePath9
        {
            get
            {
                return TempPath + @"\transformEffectMaterial9.jpg";
            }
        }

        public String SencePaletteImagePath
        {
            get
            {
                // Also rooted in TempPath. Reading it creates the Temp folder if that folder is
                // missing.
                return TempPath + @"\sencePalette.bmp";
            }
        }

        /// <summary>
        /// Starts as true, and nothing in this class sets it to false.
        /// </summary>
        public bool IsFirstLoad
        {
            get { return isFirstLoad; }
            set { isFirstLoad = value; }
        }
    }
}
