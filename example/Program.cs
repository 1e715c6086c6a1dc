/*
 * Builds a one-scene project from a picture and a sound given on the command line, then
 * round-trips it through the working copy and a saved project file. It then reopens that file and
 * writes the scene's thumbnail as a PNG beside it. Global.Project is pointed at each newly created
 * or loaded project before that project is worked on. The final prints report item counts, the
 * keyframe bounds, the tween time point and every file found in the project's Sence, Material and
 * Audio folders.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GlobalPublic;

namespace Example
{
    /// <summary>
    /// Drives GlobalPublic as the editor does: makes a one-scene project from a picture and a
    /// sound, saves the working copy and the project, reopens it and writes the scene's thumbnail.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Three arguments are required: picture, sound and project file. Only the first two
            // must already exist, because the third names the project to be written.
            if (args.Length < 3)
            {
                Console.WriteLine("usage: Example <picture> <sound> <project.mmtool>");
                return 1;
            }
            foreach (string input in new[] { args[0], args[1] })
            {
                if (!File.Exists(input))
                {
                    Console.WriteLine("file not found: " + input);
                    return 1;
                }
            }

            // The project path is made absolute from args[2]. The scene below copies its size from
            // this project's Resolution, so the project must be created first.
            EProject project = new EProject { ProjectFilePath = Path.GetFullPath(args[2]) };
            Global.Project = project;
            ESence sence = new ESence { Width = project.Resolution.Width, Height = project.Resolution.Height, ImagePath = args[0] };
            project.Sences.Add(sence);
            EMaterial material = new EMaterial { ImagePath = args[0] };
            sence.Materials.Add(material);
            EKeyFrame keyFrame = new EKeyFrame { X = 20, Y = 20, EndTime = 2000 };
            material.KeyFrames.Add(keyFrame);
            keyFrame.TweenAnimation = new ETweenAnimation();
            ETweenFrame tweenFrame = new ETweenFrame { X = 100, Y = 100 };
            keyFrame.TweenAnimation.TweenFrames.Add(tweenFrame);
            // The time point is set only after the frame has been added to the tween, the same
            // order the tests use. 1000 ms lies inside the keyframe's span, which ends at 2000 ms.
            tweenFrame.TimePoint = 1000;
            material.Audios.Add(new EAudio { AudioPath = args[1] });
            project.BackgroundMusic.AudioPath = args[1];

            // The loaded working copy replaces the in-memory project and becomes Global.Project
            // before it is moved into the project location and saved.
            project.SaveAsTemp();
            project = EProject.LoadFromTemp();
            Global.Project = project;
            project.TempMovetoProject();
            project.SaveAsProject();

            // The saved file is reopened and made global. ProjectMovetoTemp runs before the scene,
            // layer and keyframe are read back through it.
            EProject reopened = EProject.LoadFromBinary(project.ProjectFilePath);
            Global.Project = reopened;
            reopened.ProjectMovetoTemp();
            ESence reopenedSence = reopened.Sences[0];
            EMaterial reopenedMaterial = reopenedSence.Materials[0];
            EKeyFrame reopenedKeyFrame = reopenedMaterial.KeyFrames[0];
            // The thumbnail goes into the project's folder and takes the project's name, with a
            // .png extension.
            string thumbnailPath = Path.Combine(reopened.ProjectLocation, reopened.ProjectName + ".png");
            // The bitmap returned by Thumbnail is disposed once it has been written.
            using (Bitmap thumbnail = reopenedSence.Thumbnail)
            {
                thumbnail.Save(thumbnailPath, ImageFormat.Png);
            }

            Console.WriteLine("scenes: " + reopened.Sences.Count + ", layers: " + reopenedSence.Materials.Count
                + ", keyframes: " + reopenedMaterial.KeyFrames.Count + ", clips: " + reopenedMaterial.Audios.Count);
            Console.WriteLine("keyframe bounds: " + reopenedKeyFrame.Bounds);
            Console.WriteLine("tween frame time point: " + reopenedKeyFrame.TweenAnimation.TweenFrames[0].TimePoint + " ms");
            Console.WriteLine("project file: " + reopened.ProjectFilePath);
            // Directory.GetFiles throws if any of these three folders is missing under the project
            // location.
            foreach (string folder in new[] { "Sence", "Material", "Audio" })
            {
                foreach (string file in Directory.GetFiles(Path.Combine(reopened.ProjectLocation, folder)))
                {
                    Console.WriteLine(folder.ToLower() + " file: " + file);
                }
            }
            Console.WriteLine("thumbnail: " + thumbnailPath);
            // Zero signals success; both early exits above return 1.
            return 0;
        }
    }
}
