using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MaterialToolkit.Commands;
using Xunit;
using static MaterialToolkit.Tests.TestBranch;

namespace MaterialToolkit.Tests
{
    public class ConversionTests
    {
        [Fact]
        public async Task LocalConvertExportsTheTexturesThenConvertsTheChosenScenes()
        {
            using (TestBranch branch = new TestBranch())
            {
                // Each source file holds its own name, so an export's contents show which sources
                // went into it and in what order.
                string specular = branch.WriteTexture("s.tif");
                string colour = branch.WriteTexture("sc.tif");
                string materials = Material(Texture("Specular", specular), Texture("SpecularColour", colour));
                // Only scene.xml gets a .zip container beside it; uncontained.xml has none.
                string scene = branch.WriteScene("workspace/export/scene.xml", materials, true);
                string uncontained = branch.WriteScene("workspace/export/uncontained.xml", materials);
                branch.Perforce.EditFiles(new[] { scene, uncontained });
                // Only the specular texture is added, yet its SpecularColour partner in the same
                // material is expected in the export too.
                await branch.DataContext.AddTextures(new[] { specular }, branch.Perforce);
                // The first run converts scene.xml alone.
                branch.DataContext.Scenes.Single(item => item.Filepath == uncontained).Convert = false;

                Assert.Equal("Conversion succeeded.", branch.ConvertLocally());
                string export = Path.Combine(branch.Branch.Assets, "maps", "textures", "ssc.tif");
                // The export is named from both sources, s plus sc, and holds their contents in
                // that order.
                Assert.Equal("s.tifsc.tif", File.ReadAllText(export));

                branch.DataContext.Scenes.Single(item => item.Filepath == uncontained).Convert = true;
                // Choosing the scene without a container makes the test expect the whole
                // conversion to fail.
                Assert.Equal("Conversion failed.", branch.ConvertLocally());

                branch.DataContext.Scenes.Single(item => item.Filepath == uncontained).Convert = false;
                File.Delete(colour);
                // With the container scene alone again, losing the partner source is also expected
                // to fail the conversion.
                Assert.Equal("Conversion failed.", branch.ConvertLocally());
            }
        }

        [Fact]
        public async Task ForceTextureExportOptionExportsTexturesThatAreUpToDate()
        {
            using (TestBranch branch = new TestBranch())
            {
                // The lambda ignores its parameter, so null is passed to the commands throughout.
                ForceTextureExportOptionAction option = new ForceTextureExportOptionAction(parameter => branch.DataContext);
                option.ExecuteCommand(null);
                Assert.True(branch.DataContext.ForceTextureExport);
                // Each execution flips ForceTextureExport, starting from false.
                option.ExecuteCommand(null);
                Assert.False(branch.DataContext.ForceTextureExport);

                string texture = branch.WriteTexture("t.tif");
                branch.Perforce.EditFiles(new[] { branch.WriteScene("workspace/export/scene.xml", Material(Texture("Diffuse", texture)), true) });
                await branch.DataContext.AddTextures(new[] { texture }, branch.Perforce);
                string export = Path.Combine(branch.Branch.Assets, "maps", "textures", "t.tif");
                Directory.CreateDirectory(Path.GetDirectoryName(export));
                File.WriteAllText(export, "up to date");
                // The export is stamped an hour ahead, newer than the source just written.
                File.SetLastWriteTimeUtc(export, DateTime.UtcNow.AddHours(1));

                Assert.Equal("Conversion succeeded.", branch.ConvertLocally());
                // Without forcing, the newer export is expected to be left as it is.
                Assert.Equal("up to date", File.ReadAllText(export));

                option.ExecuteCommand(null);
                Assert.Equal("Conversion succeeded.", branch.ConvertLocally());
                // Forced, the export is rewritten from the source, whose contents are its name.
                Assert.Equal("t.tif", File.ReadAllText(export));
            }
        }

        [Fact]
        public async Task CancelConvertEndsTheConversionInProgress()
        {
            using (TestBranch branch = new TestBranch())
            {
                // A texture export that reads from a pipe with no writer runs until it is ended.
                string texture = branch.WriteTexture("pipe.tif");
                File.Delete(texture);
                // WriteTexture made the art folder; the file is then replaced by a named pipe at
                // the same path, which needs mkfifo on the machine.
                Process.Start("mkfifo", texture).WaitForExit();
                branch.Perforce.EditFiles(new[] { branch.WriteScene("workspace/export/scene.xml", Material(Texture("Diffuse", texture)), true) });
                await branch.DataContext.AddTextures(new[] { texture }, branch.Perforce);
                // Unlike ConvertLocally, this starts the conversion without waiting, so it is
                // still running when the cancel command is checked.
                new LocalConvertAction(parameter => branch.DataContext).ExecuteCommand(null);

                CancelConvertAction cancel = new CancelConvertAction(parameter => branch.DataContext);
                Assert.True(cancel.CanExecuteCommand(null));
                cancel.ExecuteCommand(null);

                // No polling: the status and NoConversionInProgress are expected to be set by the
                // time ExecuteCommand returns.
                Assert.Equal("Conversion failed.", branch.DataContext.StatusText);
                Assert.True(branch.DataContext.NoConversionInProgress);
            }
        }

        [Fact]
        public async Task ConvertAllScenesOffLeavesNoSceneToConvert()
        {
            using (TestBranch branch = new TestBranch())
            {
                string texture = branch.WriteTexture("t.tif");
                string materials = Material(Texture("Diffuse", texture));
                // Neither scene has a container; this test only checks which scenes are chosen and
                // never converts.
                branch.Perforce.EditFiles(new[]
                {
                    branch.WriteScene("workspace/export/one.xml", materials),
                    branch.WriteScene("workspace/export/two.xml", materials)
                });
                await branch.DataContext.AddTextures(new[] { texture }, branch.Perforce);
                LocalConvertAction convert = new LocalConvertAction(parameter => branch.DataContext);
                Assert.True(convert.CanExecuteCommand(null));

                // Turning this off is expected to clear Convert on every scene without removing
                // any, and with nothing chosen the convert command can no longer run.
                branch.DataContext.ConvertAllScenes = false;

                Assert.Equal(2, branch.DataContext.Scenes.Count);
                Assert.All(branch.DataContext.Scenes, item => Assert.False(item.Convert));
                Assert.False(convert.CanExecuteCommand(null));
            }
        }
    }
}
