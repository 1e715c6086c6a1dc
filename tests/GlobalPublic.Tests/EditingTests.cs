/*
 * xUnit tests of editing the project model, which all work through the shared Global.Project that
 * TestFiles.NewProject resets. They check that collections renumber ZIndex and link children to
 * their parent. They check that assigning media copies it into the working folders under new
 * names. They also check keyframe and tween timing and which layers the scene thumbnail draws.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using CustomEntity;
using Xunit;

namespace GlobalPublic.Tests
{
    public class EditingTests
    {
        [Fact]
        public void CollectionsRenumberLinkBackAndRaiseProjectChanged()
        {
            EProject project = TestFiles.NewProject();
            int changes = 0;
            EventHandler count = (sender, e) => changes++;
            // ProjectChanged is static, so the handler is removed in finally to keep it from
            // counting in later tests.
            Global.ProjectChanged += count;
            try
            {
                ESence first = new ESence();
                ESence second = new ESence();
                ESence inserted = new ESence();
                project.Sences.Add(first);
                project.Sences.Add(second);
                project.Sences.Insert(0, inserted);
                // Inserting at 0 renumbers everything: inserted 0, first 1, second 2. Removing
                // inserted shifts first and second back to 0 and 1.
                Assert.Equal(new[] { 0, 1, 2 }, new[] { inserted.ZIndex, first.ZIndex, second.ZIndex });
                project.Sences.Remove(inserted);
                Assert.Equal(new[] { 0, 1 }, new[] { first.ZIndex, second.ZIndex });

                EMaterial material = new EMaterial();
                first.Materials.Add(material);
                Assert.Same(first, material.Sence);

                EAudio audio = new EAudio();
                EAudio insertedAudio = new EAudio();
                material.Audios.Add(audio);
                material.Audios.Insert(0, insertedAudio);
                Assert.Same(material, insertedAudio.Material);
                Assert.Equal(1, audio.ZIndex);
                material.Audios.Remove(insertedAudio);
                Assert.Equal(0, audio.ZIndex);

                EKeyFrame keyFrame = new EKeyFrame();
                material.KeyFrames.Insert(0, keyFrame);
                Assert.Same(material, keyFrame.Material);

                // The counter is reset so that only the resolution assignment is counted. It must
                // raise exactly one event and resize every scene to 320×200.
                changes = 0;
                project.Resolution = new Resolution(320, 200);
                Assert.Equal(1, changes);
                Assert.Equal(new Size(320, 200), first.Size);
                Assert.Equal(new Size(320, 200), second.Size);
            }
            finally
            {
                Global.ProjectChanged -= count;
            }
        }

        [Fact]
        public void CollectionRefusesNullAndTakesAnItemOnce()
        {
            EMaterialManagement management = new EMaterialManagement();
            EFileInfo fileInfo = new EFileInfo();
            // Add rejects null. It returns index 0 for a new item and -1 when the same item is
            // added again. The non-generic IList setter rejects a value that is not an EFileInfo,
            // and the list still holds the single item.
            Assert.Throws<ArgumentNullException>(() => management.ImageInfos.Add((EFileInfo)null));
            Assert.Equal(0, management.ImageInfos.Add(fileInfo));
            Assert.Equal(-1, management.ImageInfos.Add(fileInfo));
            IList list = management.ImageInfos;
            Assert.Throws<ArgumentException>(() => list[0] = "not a file");
            Assert.Same(fileInfo, Assert.Single(list));
        }

        [Fact]
        public void ImportCopiesMediaIntoWorkingFoldersUnderNewNames()
        {
            EProject project = TestFiles.NewProject();
            string red = TestFiles.Png("red", Color.Red);
            string blue = TestFiles.Png("blue", Color.Blue, 20, 10);
            string sound = TestFiles.Wav("sound", 1);

            ESence sence = new ESence { ImagePath = red };
            // replaced is the working copy made from red. Assigning blue must delete it, and
            // reassigning the same path must not add a second copy.
            string replaced = sence.ImagePath;
            sence.ImagePath = blue;
            Assert.False(File.Exists(replaced));
            sence.ImagePath = sence.ImagePath;
            TestFiles.AssertOnlyWorkingFile("Sence", blue);

            EMaterial material = new EMaterial { ImagePath = red };
            material.ImagePath = material.ImagePath;
            TestFiles.AssertOnlyWorkingFile("Material", red);
            using (Image image = material.Image)
            {
                // 40×30 is TestFiles.Png's default size, so the layer image is read from the red
                // copy.
                Assert.Equal(new Size(40, 30), image.Size);
            }

            EAudio audio = new EAudio { AudioPath = sound };
            audio.AudioPath = audio.AudioPath;
            TestFiles.AssertOnlyWorkingFile("Audio", sound);
            project.BackgroundMusic.AudioPath = sound;
            project.BackgroundMusic.AudioPath = project.BackgroundMusic.AudioPath;
            // The clip and the background music get separate working copies even though both come
            // from the same sound.
            Assert.NotEqual(audio.AudioPath, project.BackgroundMusic.AudioPath);
            TestFiles.AssertSameBytes(sound, project.BackgroundMusic.AudioPath);
        }

        [Fact]
        public void KeyFrameTakesPictureSizeAndTweenStartsFromIt()
        {
            TestFiles.NewProject();
            ESence sence = new ESence { FPS = 10 };
            EMaterial material = new EMaterial { ImagePath = TestFiles.Png("blue", Color.Blue, 20, 10) };
            sence.Materials.Add(material);
            EKeyFrame keyFrame = new EKeyFrame { X = 5, Y = 6, StartTime = 200, EndTime = 1200 };
            material.KeyFrames.Add(keyFrame);
            // Bounds take the keyframe's X and Y and the picture's 20×10 size. Duration is 1200 −
            // 200 = 1000.
            Assert.Equal(new Rectangle(5, 6, 20, 10), keyFrame.Bounds);
            Assert.Equal(1000, keyFrame.Duration);

            ETweenAnimation tween = new ETweenAnimation();
            keyFrame.TweenAnimation = tween;
            Assert.Same(keyFrame, tween.KeyFrame);
            // The tween's start frame is expected to copy the keyframe's bounds and its start time
            // of 200.
            Assert.Equal(keyFrame.Bounds, tween.StartTweenFrame.Bounds);
            Assert.Equal(200, tween.StartTweenFrame.TimePoint);

            ETweenFrame frame = new ETweenFrame();
            tween.TweenFrames.Add(frame);
            frame.TimePoint = 700;
            // The expected 5 agrees with (700 − 200) ms at 10 fps, that is 100 ms per frame.
            Assert.Equal(5, frame.ZIndex);
            Assert.Equal(700, frame.TimePoint);
        }

        [Fact]
        public void InsertedLayerBelongsToSceneForTweenTime()
        {
            TestFiles.NewProject();
            ESence sence = new ESence();
            EMaterial added = new EMaterial();
            EMaterial inserted = new EMaterial();
            sence.Materials.Add(added);
            sence.Materials.Insert(0, inserted);
            Assert.Equal(new[] { 0, 1 }, new[] { inserted.ZIndex, added.ZIndex });

            EKeyFrame keyFrame = new EKeyFrame { StartTime = 1000 };
            // TimePoint must read back as 1400, which the test name ties to the inserted layer
            // being linked to its scene.
            inserted.KeyFrames.Insert(0, keyFrame);
            keyFrame.TweenAnimation = new ETweenAnimation();
            ETweenFrame frame = new ETweenFrame();
            keyFrame.TweenAnimation.TweenFrames.Add(frame);
            frame.TimePoint = 1400;
            Assert.Equal(1400, frame.TimePoint);
        }

        [Fact]
        public void ThumbnailDrawsBackgroundAndVisibleLayersStartingAtZero()
        {
            TestFiles.NewProject();
            ESence sence = new ESence { Width = 100, Height = 80, ImagePath = TestFiles.Png("red", Color.Red) };
            AddLayer(sence, Color.Blue, new EKeyFrame { X = 10, Y = 10 });
            // This layer starts at 500 ms, so at time zero (50,15) should still show the red
            // background.
            AddLayer(sence, Color.Lime, new EKeyFrame { X = 40, Y = 10, StartTime = 500 });
            // This layer is hidden, so (80,15) should stay red.
            AddLayer(sence, Color.Yellow, new EKeyFrame { X = 70, Y = 10 }).Visible = false;
            EKeyFrame tweened = new EKeyFrame { X = 10, Y = 50 };
            AddLayer(sence, Color.Black, tweened);
            tweened.TweenAnimation = new ETweenAnimation();
            // Only the tween's start frame moves to X=40, so black is expected at (50,55) while
            // (20,55), at the keyframe's own X, stays red.
            tweened.TweenAnimation.StartTweenFrame.X = 40;

            using (Bitmap thumbnail = sence.Thumbnail)
            {
                Assert.Equal(new Size(100, 80), thumbnail.Size);
                // The blue layer at (10,10) with its 20×10 picture covers (20,15).
                Assert.Equal(Color.Blue.ToArgb(), thumbnail.GetPixel(20, 15).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), thumbnail.GetPixel(50, 15).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), thumbnail.GetPixel(80, 15).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), thumbnail.GetPixel(50, 55).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), thumbnail.GetPixel(20, 55).ToArgb());
            }
        }

        private static EMaterial AddLayer(ESence sence, Color color, EKeyFrame keyFrame)
        {
            // Each layer's PNG is named after its color, so every layer gets its own 20×10 file.
            EMaterial material = new EMaterial { ImagePath = TestFiles.Png(color.Name, color, 20, 10) };
            sence.Materials.Add(material);
            material.KeyFrames.Add(keyFrame);
            return material;
        }
    }
}
