/*
 * An xUnit test checking that the material, scene and audio libraries each keep one entry per file
 * content and copy added files into their working folders under GUID names.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace GlobalPublic.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void LibrariesKeepOneEntryPerContent()
        {
            TestFiles.NewProject();
            string red = TestFiles.Png("red", Color.Red);
            string sameRed = Path.Combine(Path.GetDirectoryName(red), "red-again.png");
            File.Copy(red, sameRed, true);
            string blue = TestFiles.Png("blue", Color.Blue, 20, 10);

            EMaterialManagement materials = new EMaterialManagement();
            string stored = materials.ImageInfos.Add(red);
            // sameRed has red's bytes under another name, so Add returns the path already stored.
            // The library keeps one entry and the working folder holds one copy.
            Assert.Equal(stored, materials.ImageInfos.Add(sameRed));
            Assert.Single(materials.ImageInfos);
            string copy = TestFiles.AssertOnlyWorkingFile("Material", red);

            // Loading blue twice adds one entry, and that entry's FilePath is blue's source path,
            // not a working copy.
            materials.ImageInfos.Load(blue);
            materials.ImageInfos.Load(blue);
            Assert.Equal(2, materials.ImageInfos.Count);
            Assert.Equal(blue, materials.ImageInfos[1].FilePath);

            // Removing by a content-equal path drops the red entry. The working copy made by Add
            // stays on disk.
            materials.ImageInfos.Remove(sameRed);
            Assert.Equal(blue, Assert.Single(materials.ImageInfos.Cast<EFileInfo>()).FilePath);
            Assert.True(File.Exists(copy));

            new ESenceManagement().ImageInfos.Add(red);
            TestFiles.AssertOnlyWorkingFile("Sence", red);
            string sound = TestFiles.Wav("sound", 1);
            new EAudioManagement().AudioInfos.Add(sound);
            TestFiles.AssertOnlyWorkingFile("Audio", sound);
        }
    }
}
