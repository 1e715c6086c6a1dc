/*
 * xUnit tests of saving, each starting from TestFiles.NewProject with an empty working folder. The
 * first test writes the working copy and loads it back. The second rebuilds the global media
 * libraries from a loaded copy, one entry per content. The third saves a full project, checks its
 * media folders, reopens it and compares every media file byte for byte with its source.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace GlobalPublic.Tests
{
    public class SavingTests
    {
        [Fact]
        public void WorkingCopyIsWrittenAndFoundAgain()
        {
            EProject project = TestFiles.NewProject();
            // NewProject has just deleted the working folder, so no working copy can be found.
            Assert.Null(EProject.LoadFromTemp());

            project.WorksName = "demo";
            project.Sences.Add(new ESence { ImagePath = TestFiles.Png("red", Color.Red) });
            project.SaveAsTemp();
            // The working copy is expected at TempProject\TempProject.mmtool.
            Assert.True(File.Exists(Path.Combine(TestFiles.TempProjectPath, "TempProject.mmtool")));

            EProject copy = EProject.LoadFromTemp();
            Assert.Equal("demo", copy.WorksName);
            Assert.Equal(project.Sences[0].ImagePath, Assert.Single(copy.Sences.Cast<ESence>()).ImagePath);
        }

        [Fact]
        public void ReloadManagementRegistersWorkingFilesOncePerContent()
        {
            EProject project = TestFiles.NewProject();
            string red = TestFiles.Png("red", Color.Red);
            // Two scenes share red's content, so ReloadManagement should register a single scene
            // entry, the one with the first scene's path.
            project.Sences.Add(new ESence { ImagePath = red });
            project.Sences.Add(new ESence { ImagePath = red });
            ESence sence = new ESence();
            project.Sences.Add(sence);
            EMaterial material = new EMaterial { ImagePath = TestFiles.Png("blue", Color.Blue, 20, 10) };
            sence.Materials.Add(material);
            material.Audios.Add(new EAudio { AudioPath = TestFiles.Wav("sound", 1) });
            project.SaveAsTemp();

            EProject copy = EProject.LoadFromTemp();
            // The copy is made global first, because the assertions read the libraries through
            // Global.
            Global.Project = copy;
            copy.ReloadManagement();
            EFileInfo senceInfo = Assert.Single(Global.SenceManagement.ImageInfos.Cast<EFileInfo>());
            Assert.Equal(copy.Sences[0].ImagePath, senceInfo.FilePath);
            // Index 2 is the third, image-less scene, which holds the material.
            EMaterial copyMaterial = copy.Sences[2].Materials[0];
            Assert.Equal(copyMaterial.ImagePath, Assert.Single(Global.MaterialManagement.ImageInfos.Cast<EFileInfo>()).FilePath);
            Assert.Equal(copyMaterial.Audios[0].AudioPath, Assert.Single(Global.AudioManagement.AudioInfos.Cast<EFileInfo>()).FilePath);
            Assert.True(File.Exists(senceInfo.FilePath));
        }

        [Fact]
        public void SavedProjectReopensWithEveryMediaFileAndSceneMusic()
        {
            EProject project = TestFiles.NewProject();
            string red = TestFiles.Png("red", Color.Red);
            string blue = TestFiles.Png("blue", Color.Blue, 20, 10);
            string sound = TestFiles.Wav("sound", 1);
            string music = TestFiles.Wav("music", 2);
            string senceMusic = TestFiles.Wav("sence-music", 3);
            // A scene-level music track separate from the project's, so three distinct sounds must
            // survive saving.
            ESence sence = new ESence { ImagePath = red, BackgroundMusic = new BackgroundMusic() };
            sence.BackgroundMusic.AudioPath = senceMusic;
            project.Sences.Add(sence);
            EMaterial material = new EMaterial { ImagePath = blue };
            sence.Materials.Add(material);
            material.Audios.Add(new EAudio { AudioPath = sound });
            project.BackgroundMusic.AudioPath = music;

            project.TempMovetoProject();
            project.SaveAsProject();
            // After the move and save the working folder is gone. The project folder holds one
            // scene image, one material image and three audio files: the clip, the project music
            // and the scene music.
            Assert.False(Directory.Exists(TestFiles.TempProjectPath));
            string folder = Path.GetDirectoryName(project.ProjectFilePath);
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "Sence")));
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "Material")));
            Assert.Equal(3, Directory.GetFiles(Path.Combine(folder, "Audio")).Length);

            EProject reopened = EProject.LoadFromBinary(project.ProjectFilePath);
            Global.Project = reopened;
            // After ProjectMovetoTemp every media path must resolve to a file with its source's
            // bytes. ProjectFileTempPath must match the saved project file byte for byte.
            reopened.ProjectMovetoTemp();
            ESence reopenedSence = reopened.Sences[0];
            TestFiles.AssertSameBytes(red, reopenedSence.ImagePath);
            TestFiles.AssertSameBytes(blue, reopenedSence.Materials[0].ImagePath);
            TestFiles.AssertSameBytes(sound, reopenedSence.Materials[0].Audios[0].AudioPath);
            TestFiles.AssertSameBytes(music, reopened.BackgroundMusic.AudioPath);
            TestFiles.AssertSameBytes(senceMusic, reopenedSence.BackgroundMusic.AudioPath);
            TestFiles.AssertSameBytes(project.ProjectFilePath, reopened.ProjectFileTempPath);
        }
    }
}
