/*
 * Keeps a list of audio files, treating two paths as the same file when EFileInfo reports the same
 * FileMD5 for them. Every method first builds a throwaway EFileInfo from the given path, only to
 * read its FileMD5, and then searches the owner's collection for an entry with that value. Load
 * registers a file where it is, Add registers a copy placed in the project's audio temp directory,
 * and Remove drops the matching entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace GlobalPublic
{
    public  class EAudioManagement
    {
        EAudioInfoCollection audioInfos;

        public EAudioInfoCollection AudioInfos
        {
            get { return audioInfos; }
            set { audioInfos = value; }
        }

        public EAudioManagement()
        {
            this.audioInfos = new EAudioInfoCollection(this);
        }

        [Serializable]
        public class EAudioInfoCollection : ItemCollection<EAudioManagement, EFileInfo>
        {
            public EAudioInfoCollection(EAudioManagement owner)
                : base(owner)
            {

            }

            /// <summary>
            /// Registers the file at its given path without copying it. If an entry with the same
            /// FileMD5 is already present, the call does nothing.
            /// </summary>
            public void Load(String audioPath)
            {
                var fileInfo = new EFileInfo() { FilePath = audioPath };

                // The search goes through owner.AudioInfos, which the EAudioManagement constructor
                // set to this collection. If that property is later reassigned, the search runs
                // against the new collection instead.
                var result = owner.AudioInfos.OfType<EFileInfo>().FirstOrDefault(s => s.FileMD5 == fileInfo.FileMD5);

                if (result == null)
                {
                    this.Add(fileInfo);
                }
            }

            /// <summary>
            /// Returns the path callers should use from now on. For an unseen FileMD5, C:\x\a.mp3
            /// is copied to AudioTempDirectory\&lt;guid&gt;.mp3 and that new path is returned. For
            /// a known FileMD5, nothing is copied and the existing entry's path is returned.
            /// </summary>
            public String Add(String audioPath)
            {
                var fileInfo = new EFileInfo() { FilePath = audioPath };

                var result = owner.AudioInfos.OfType<EFileInfo>().FirstOrDefault(s => s.FileMD5 == fileInfo.FileMD5);

                if (result == null)
                {
                    String extension = Path.GetExtension(audioPath);

                    String audioName = Guid.NewGuid().ToString();

                    var newPath = String.Concat(Global.Project.AudioTempDirectory, @"\", audioName, extension);

                    // If the source is missing or the temp directory does not exist, File.Copy
                    // throws before anything is added.
                    File.Copy(audioPath, newPath, true);
                    
                    fileInfo.FilePath = newPath;

                    this.Add(fileInfo);

                    return fileInfo.FilePath;
                }

                return result.FilePath;
            }

            /// <summary>
            /// Matches by FileMD5 rather than by path, so any file whose FileMD5 equals an entry's
            /// removes that entry.
            /// </summary>
            public void Remove(String audioPath)
            {
                var fileInfo = new EFileInfo() { FilePath = audioPath };

                var result = owner.AudioInfos.OfType<EFileInfo>().FirstOrDefault(s => s.FileMD5 == fileInfo.FileMD5);

                if (result != null)
                {
                    this.Remove(result);
                }
            }
        }
    }
}
