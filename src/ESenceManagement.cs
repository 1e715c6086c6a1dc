/*
 * Keeps the list of scene images, treating two paths as the same image when EFileInfo reports the
 * same FileMD5 for them. Add copies a newly seen image into the project's SenceTempDirectory under
 * a fresh GUID name and returns the new path. Load registers a path as it is, and Remove deletes
 * the entry with the matching FileMD5 from this collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace GlobalPublic {
    public class ESenceManagement {
       ESenceImageInfoCollection imageInfos;

        public ESenceImageInfoCollection ImageInfos {
            get { return imageInfos; }
            set { imageInfos = value; }
        }

        public ESenceManagement() {
            this.imageInfos = new ESenceImageInfoCollection(this);
        }

        [Serializable]
        public class ESenceImageInfoCollection : ItemCollection<ESenceManagement, EFileInfo> {
            public ESenceImageInfoCollection(ESenceManagement owner)
                : base(owner) {

            }

            /// <summary>
            /// Registers the image without copying it. A duplicate FileMD5 is silently skipped.
            /// </summary>
            public void Load(String imagePath) {
                var fileInfo = new EFileInfo() { FilePath = imagePath };

                var result = owner.ImageInfos.OfType<EFileInfo>().FirstOrDefault(s => s.FileMD5 == fileInfo.FileMD5);

                if (result == null) {
                    this.Add(fileInfo);
                }
            }

            /// <summary>
            /// Each call computes a FileMD5 from the given path before deciding anything, so the
            /// file must be readable even when it turns out to be a duplicate.
            /// </summary>
            public String Add(String imagePath) {
                var fileInfo = new EFileInfo() { FilePath = imagePath };

                var result = owner.ImageInfos.OfType<EFileInfo>().FirstOrDefault(s => s.FileMD5 == fileInfo.FileMD5);

                if (result == null) {
                    String extension = Path.GetExtension(imagePath);

                    String imageName = Guid.NewGuid().ToString();

                    // Global.Project must be set before this runs, because the temp directory is
                    // read from it.
                    var newPath = String.Concat(Global.Project.SenceTempDirectory, @"\", imageName, extension);

                    // Passing true overwrites any existing file, although a fresh GUID name is
                    // unlikely to collide.
                    File.Copy(imagePath, newPath, true);

                    fileInfo.FilePath = newPath;

                    this.Add(fileInfo);

                    return fileInfo.FilePath;
                }

                return result.FilePath;
            }

            /// <summary>
            /// Only the collection entry is removed here; nothing in this method touches files on
            /// disk.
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
