/*
 * Keeps the list of element images, treating two paths as the same image when EFileInfo reports
 * the same FileMD5 for them. Add copies a newly seen image into the project's
 * MaterialTempDirectory under a GUID file name that keeps the original extension. Load registers
 * an image in place without copying it, and Remove drops whichever entry has the matching FileMD5.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace GlobalPublic {
    public  class EMaterialManagement {
        EMaterialImageInfoCollection imageInfos;

        public EMaterialImageInfoCollection ImageInfos {
            get { return imageInfos; }
            set { imageInfos = value; }
        }

        public EMaterialManagement() {
            this.imageInfos = new EMaterialImageInfoCollection(this);
        }

        [Serializable]
        public class EMaterialImageInfoCollection : ItemCollection<EMaterialManagement, EFileInfo> {
            public EMaterialImageInfoCollection(EMaterialManagement owner)
                : base(owner) {

            }

            /// <summary>
            /// A path whose FileMD5 is already listed is ignored, so loading the same image twice
            /// adds one entry.
            /// </summary>
            public void Load(String imagePath) {
                var fileInfo = new EFileInfo() { FilePath = imagePath };

                var result = owner.ImageInfos.OfType<EFileInfo>().FirstOrDefault(s => s.FileMD5 == fileInfo.FileMD5);

                if (result == null) {
                    this.Add(fileInfo);
                }
            }

            /// <summary>
            /// For example, D:\img\logo.png becomes MaterialTempDirectory\&lt;guid&gt;.png when its
            /// FileMD5 is new. If the FileMD5 is already known, the earlier entry's path is
            /// returned and no copy is made.
            /// </summary>
            public String Add(String imagePath) {
                var fileInfo = new EFileInfo() { FilePath = imagePath };

                var result = owner.ImageInfos.OfType<EFileInfo>().FirstOrDefault(s => s.FileMD5 == fileInfo.FileMD5);

                if (result == null) {
                    String extension = Path.GetExtension(imagePath);

                    String imageName = Guid.NewGuid().ToString();

                    // The directory and file name are joined with a hard-coded backslash rather
                    // than Path.Combine.
                    var newPath = String.Concat(Global.Project.MaterialTempDirectory, @"\", imageName, extension);

                    File.Copy(imagePath, newPath, true);

                    fileInfo.FilePath = newPath;

                    this.Add(fileInfo);

                    return fileInfo.FilePath;
                }

                return result.FilePath;
            }

            /// <summary>
            /// Either the source image or its temp copy can be passed, as long as EFileInfo yields
            /// the same FileMD5 for it.
            /// </summary>
            public void Remove(String imagePath) {
                var fileInfo = new EFileInfo() { FilePath = imagePath };

                var result = owner.ImageInfos.OfType<EFileInfo>().FirstOrDefault(s => s.FileMD5 == fileInfo.FileMD5);

                if (result != null) {
                    this.Remove(result);
                }
            }
        }
    }
}
