using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using static MaterialToolkit.Tests.TestBranch;

namespace MaterialToolkit.Tests
{
    public class TextureUsageTests
    {
        [Fact]
        public async Task AddTexturesFindsStoredAndCheckedOutScenesAndTheirExports()
        {
            using (TestBranch branch = new TestBranch())
            {
                // Six sources: a Diffuse and Alpha pair in the stored scene, and a Specular pair,
                // a lone Bump and a sub-material's Diffuse in the local scenes.
                string diffuse = branch.WriteTexture("d.tif");
                string alpha = branch.WriteTexture("a.tif");
                string specular = branch.WriteTexture("s.tif");
                string colour = branch.WriteTexture("sc.tif");
                string lone = branch.WriteTexture("lone.tif");
                string sub = branch.WriteTexture("sub.tif");
                string stored = branch.WriteScene(
                    "store/stored.xml", Material(Texture("Diffuse", diffuse), Texture("Alpha", alpha)));
                // SpecularColour comes before its Specular primary, and the Diffuse sits in a
                // nested material.
                string localMaterials = Material(
                    Texture("SpecularColour", colour),
                    Texture("Specular", specular),
                    Texture("Bump", lone),
                    Material(Texture("Diffuse", sub)));
                string local = branch.WriteScene("workspace/export/local.xml", localMaterials);
                // other.xml has the same materials but is never opened, so no texture is expected
                // to list it among its local scenes.
                branch.WriteScene("workspace/export/other.xml", localMaterials);
                branch.Perforce.EditFiles(new[] { local });

                await branch.DataContext.AddTextures(new[] { diffuse, alpha, colour, lone, sub }, branch.Perforce);
                // Adding diffuse again is expected to add no second view model; the list keeps the
                // first call's order.
                await branch.DataContext.AddTextures(new[] { diffuse }, branch.Perforce);

                string textures = Path.Combine(branch.Branch.Assets, "maps", "textures");
                TextureViewModel[] vms = branch.DataContext.Textures.ToArray();
                Assert.Equal(new[] { diffuse, alpha, colour, lone, sub }, vms.Select(vm => vm.Filepath));
                Assert.All(vms, vm => Assert.True(vm.DatabaseValueSet));
                Assert.Equal(new[] { stored }, vms[0].DatabaseScenes);
                Assert.Equal(new[] { stored }, vms[1].DatabaseScenes);
                // The colour texture is used only in the local scenes, so the store names no scene
                // for it.
                Assert.Empty(vms[2].DatabaseScenes);
                // diffuse is not in local.xml; the sub-material's Diffuse there is sub.tif.
                Assert.Empty(vms[0].LocalScenes);
                Assert.All(vms.Skip(2), vm => Assert.Equal(new[] { local }, vm.LocalScenes));
                // A pair is keyed by primary and partner joined with a plus and exports to a file
                // named from both, d plus a: da.tif.
                Assert.Equal(
                    new[] { diffuse + "+" + alpha, Path.Combine(textures, "da.tif") },
                    vms[1].ExportPaths.SelectMany(item => new[] { item.Key, item.Value }));
                // alpha gets the same entry as diffuse, the pair being the same whichever member
                // was added.
                Assert.Equal(vms[1].ExportPaths, vms[0].ExportPaths);
                // colour comes first in the file, yet the key and file name lead with specular:
                // ssc.tif.
                Assert.Equal(
                    new[] { specular + "+" + colour, Path.Combine(textures, "ssc.tif") },
                    vms[2].ExportPaths.SelectMany(item => new[] { item.Key, item.Value }));
                // A Bump with no BumpSpecular after it is keyed by its own path and keeps its own
                // name.
                Assert.Equal(
                    new[] { lone, Path.Combine(textures, "lone.tif") },
                    vms[3].ExportPaths.SelectMany(item => new[] { item.Key, item.Value }));
                Assert.Equal(
                    new[] { sub, Path.Combine(textures, "sub.tif") },
                    vms[4].ExportPaths.SelectMany(item => new[] { item.Key, item.Value }));
                // The stored scene comes before the opened local one, each listed once though
                // several textures use it.
                Assert.Equal(new[] { stored, local }, branch.DataContext.Scenes.Select(item => item.Filepath));
            }
        }

        [Fact]
        public async Task AddTexturesWhileAnotherAdditionRunsFindsEverySceneAndListsItOnce()
        {
            using (TestBranch branch = new TestBranch())
            {
                string first = branch.WriteTexture("f.tif");
                string second = branch.WriteTexture("s.tif");
                string materials = Material(Texture("Diffuse", first), Texture("Bump", second));
                // The server names the stored scene in mixed case; both additions find it there.
                string stored = branch.WriteScene("store/Stored.xml", materials);
                string loaded = branch.WriteScene("workspace/export/a.xml", materials);
                // The second checked-out scene is a pipe: loading it waits until the writer writes it.
                string waiting = branch.GetPath("workspace/export/b.xml");
                Process.Start("mkfifo", waiting).WaitForExit();
                branch.Perforce.EditFiles(new[] { loaded, waiting });
                // The shell opens the pipe for writing, which blocks until a reader opens it, then
                // prints a line and copies its standard input into the pipe.
                ProcessStartInfo writerInfo = new ProcessStartInfo("sh", "-c \"exec 3>$0; echo; cat >&3\" " + waiting);
                writerInfo.UseShellExecute = false;
                writerInfo.RedirectStandardInput = true;
                writerInfo.RedirectStandardOutput = true;
                Process writer = Process.Start(writerInfo);

                // OneAtATime runs the addition's continuations one at a time on the thread pool,
                // as on the window's thread.
                Task firstAddition = OneAtATime(() => branch.DataContext.AddTextures(new[] { first }, branch.Perforce));
                // The writer has opened the pipe once the first addition is loading it.
                writer.StandardOutput.ReadLine();
                Task secondAddition = OneAtATime(() => branch.DataContext.AddTextures(new[] { second }, branch.Perforce));
                // The second addition waits for the first to load the checked-out scenes.
                await Task.WhenAny(secondAddition, Task.Delay(500));
                // Closing standard input lets cat finish, so the pipe reaches end of file and the
                // load of b.xml can complete.
                writer.StandardInput.Write("<scene>" + materials + "</scene>");
                writer.StandardInput.Close();
                await Task.WhenAll(firstAddition, secondAddition);

                // Every texture lists both opened scenes, a.xml before b.xml, neither doubled by
                // the overlapping additions.
                Assert.All(branch.DataContext.Textures, vm => Assert.Equal(new[] { loaded, waiting }, vm.LocalScenes));
                // The mixed-case stored scene is listed once, under its own spelling.
                Assert.Equal(new[] { stored, loaded, waiting }, branch.DataContext.Scenes.Select(item => item.Filepath));
            }
        }

        [Fact]
        public async Task RefreshTextureUsageQueriesTheStoreAndTheCheckedOutScenesAgain()
        {
            using (TestBranch branch = new TestBranch())
            {
                string diffuse = branch.WriteTexture("d.tif");
                string materials = Material(Texture("Diffuse", diffuse));
                // old.xml is in the store only for the first query.
                branch.WriteScene("store/old.xml", materials);
                string local = branch.WriteScene("workspace/export/local.xml", materials);
                string other = branch.WriteScene("workspace/export/other.xml", materials);
                branch.Perforce.EditFiles(new[] { local });
                await branch.DataContext.AddTextures(new[] { diffuse }, branch.Perforce);

                // Between the queries the store swaps old.xml for new.xml, local.xml leaves the
                // disk and other.xml is opened.
                File.Delete(branch.GetPath("store/old.xml"));
                string stored = branch.WriteScene("store/new.xml", materials);
                File.Delete(local);
                branch.Perforce.EditFiles(new[] { other });
                // The refresh is expected to replace both lists rather than merge them, so old.xml
                // and local.xml drop out.
                await branch.DataContext.RefreshTextureUsage(branch.Perforce);

                TextureViewModel vm = branch.DataContext.Textures.Single();
                Assert.True(vm.DatabaseValueSet);
                Assert.Equal(new[] { stored }, vm.DatabaseScenes);
                Assert.Equal(new[] { other }, vm.LocalScenes);
                // The scene list is rebuilt too and holds only what the refresh found.
                Assert.Equal(new[] { stored, other }, branch.DataContext.Scenes.Select(item => item.Filepath));
            }
        }
    }
}
