/*
 * Shared fixtures for the GlobalPublic tests. They write small PNG and audio-like input files,
 * give the working folder's path, and create a new global project with that folder emptied. They
 * also assert that a working folder holds one GUID-named copy of a source. Test parallelization is
 * turned off for the assembly because the tests share Global.Project and the working folder.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using GlobalPublic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GlobalPublic.Tests
{
    /// <summary>
    /// Small input files made by the tests, and a new project with an empty working folder.
    /// </summary>
    internal static class TestFiles
    {
        /// <summary>
        /// Inputs live under the test run's base directory, in an inputs folder.
        /// </summary>
        private static readonly string InputDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "inputs");

        /// <summary>
        /// A call with an existing name overwrites that file. Without size arguments the picture is
        /// 40×30.
        /// </summary>
        public static string Png(string name, Color color, int width = 40, int height = 30)
        {
            Directory.CreateDirectory(InputDirectory);
            string path = Path.Combine(InputDirectory, name + ".png");
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(color);
                }
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        public static string Wav(string name, byte seed)
        {
            Directory.CreateDirectory(InputDirectory);
            string path = Path.Combine(InputDirectory, name + ".wav");
            // Seven bytes are written: four fixed leading bytes, then seed three times. Different
            // seeds therefore give different content, so content-based de-duplication keeps the
            // files apart.
            File.WriteAllBytes(path, new byte[] { 82, 73, 70, 70, seed, seed, seed });
            return path;
        }

        public static string TempProjectPath
        {
            // The tests expect the library's working copies and working project file under
            // StartupPath\TempProject.
            get { return Path.Combine(Application.StartupPath, "TempProject"); }
        }

        public static EProject NewProject()
        {
            // Emptying the working folder means each test starts without working copies or a
            // working project file.
            if (Directory.Exists(TempProjectPath))
            {
                Directory.Delete(TempProjectPath, true);
            }
            // Each project gets a fresh GUID-named folder, so saved projects from different tests
            // never collide. The folder is not created here.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "projects", Guid.NewGuid().ToString());
            EProject project = new EProject { ProjectFilePath = Path.Combine(folder, "demo.mmtool") };
            Global.Project = project;
            return project;
        }

        public static void AssertSameBytes(string expected, string actual)
        {
            Assert.True(File.Exists(actual), actual + " is missing");
            Assert.Equal(File.ReadAllBytes(expected), File.ReadAllBytes(actual));
        }

        /// <summary>
        /// The working folder's only file is a copy of the source under a GUID name; returns its path.
        /// </summary>
        public static string AssertOnlyWorkingFile(string folder, string source)
        {
            // Directory.GetFiles throws if the folder is missing, and Assert.Single fails unless
            // it holds exactly one file.
            string file = Assert.Single(Directory.GetFiles(Path.Combine(TempProjectPath, folder)));
            Guid name;
            // The copy's name must be a GUID, while its extension must match the source's.
            Assert.True(Guid.TryParse(Path.GetFileNameWithoutExtension(file), out name));
            Assert.Equal(Path.GetExtension(source), Path.GetExtension(file));
            AssertSameBytes(source, file);
            return file;
        }
    }
}
