/*
 * Tracks a set of texture files, finds the map scenes that use them, and drives a two-stage export
 * and conversion of those textures and scenes. Adding or refreshing textures runs two lookups at
 * once: one asks the statistics server, the other scans locally checked-out scene files. Each
 * lookup attaches scene names and source-to-export path pairs to the texture view models and adds
 * any new scene view models. StartConversion syncs and opens the export targets for edit, then
 * runs one export process per distinct pair. When the last export exits, the exit handler either
 * aborts on any failure or starts one pipeline convert over the scenes flagged for conversion.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RSG.Base.Configuration;
using RSG.Base.Configuration.Services;
using RSG.Base.Extensions;
using RSG.Editor;
using RSG.Pipeline.Content;
using RSG.Pipeline.Core;
using RSG.SceneXml;
using RSG.SceneXml.Material;
using RSG.Statistics.Client2;
using RSG.Statistics.Common.Dto.SceneXml;

namespace MaterialToolkit
{
    /// <summary>
    /// View model behind the main window, holding the texture and scene lists, the status line and
    /// the running external processes.
    /// </summary>
    public class MainWindowDataContext : NotifyPropertyChangedBase
    {
        #region Fields
        /// <summary>
        /// Path to the scene convert tool, run once all texture exports have finished; environment
        /// variables are expanded at launch.
        /// </summary>
        private const string _pipelineConvertExe = @"%RS_TOOLSROOT%\ironlib\lib\RSG.Pipeline.Convert.exe";

        public const string TextureExportExe = @"%RS_TOOLSROOT%\ironlib\bin\TextureExport.exe";

        /// <summary>
        /// Reference to the statistics server.
        /// </summary>
        private readonly IServer _statisticsServer;
        private readonly IBranch _branch;

        /// <summary>
        /// Texture view models, each keyed by a lowercased full path; AddTextures keeps these paths
        /// unique.
        /// </summary>
        private readonly ObservableCollection<TextureViewModel> _textures = new ObservableCollection<TextureViewModel>();
        /// <summary>
        /// Scenes that use at least one listed texture, built from both the database lookup and the
        /// local lookup.
        /// </summary>
        private readonly ObservableCollection<SceneViewModel> _scenes = new ObservableCollection<SceneViewModel>();

        private string _statusText;

        /// <summary>
        /// Indicates whether all scenes is convert toggle button is currently
        /// checked. If true all scenes are flagged as convert.
        /// </summary>
        private Boolean _convertAllScenes = true;

        /// <summary>
        /// Non-null only while the scene convert process runs; it is set by the last texture
        /// export's exit handler and cleared by its own exit handler.
        /// </summary>
        private Process _convertProcess;

        /// <summary>
        /// List of all texture conversion processes that are running.
        /// </summary>
        private readonly IList<Process> _textureConversions = new List<Process>();

        /// <summary>
        /// The number of texture conversion processes that have exited.
        /// </summary>
        private int _textureConversionsCompleted;

        /// <summary>
        /// Guards building and clearing the cached list of locally modified scenes.
        /// </summary>
        private object _locallyModifiedScenesLock = new Object();
        /// <summary>
        /// Null means the local scenes have not been loaded yet or were discarded by a refresh;
        /// LoadLocallyModifiedFiles fills it once and later lookups reuse it.
        /// </summary>
        private IList<Scene> _locallyModifiedScenes;

        private bool _forceTextureExport;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the MainWindowDataContext class.
        /// </summary>
        /// <param name="statisticsServer">Required server object to query scene xml statistics from.</param>
        public MainWindowDataContext(IServer statisticsServer, IBranch branch)
        {
            _statisticsServer = statisticsServer;
            _branch = branch;
            _statusText = "Ready";
        }
        #endregion

        #region Properties
        public IBranch Branch
        {
            get { return _branch; }
        }

        /// <summary>
        /// Read only collection of models that represent the
        /// textures currently being examined by this tool.
        /// </summary>
        public IReadOnlyCollection<TextureViewModel> Textures
        {
            get { return _textures; }
        }

        public IReadOnlyCollection<SceneViewModel> Scenes
        {
            get { return _scenes; }
        }

        public String StatusText
        {
            get { return _statusText; }
            set { SetProperty(ref _statusText, value, "StatusText"); }
        }

        /// <summary>
        /// Derived from the process list and the convert process, so it raises no notification
        /// itself; the methods that change either value raise it for both properties.
        /// </summary>
        public bool ConversionInProgress
        {
            get { return _textureConversions.Any() || _convertProcess != null; }
        }

        public bool NoConversionInProgress
        {
            get { return !_textureConversions.Any() && _convertProcess == null; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the currently selected
        /// scenes should or should not be converted as part of the texture level asset conversion
        /// process.
        /// </summary>
        public Boolean ConvertAllScenes
        {
            get { return _convertAllScenes; }
            set
            {
                // The per-scene Convert flags are overwritten only when SetProperty reports a
                // change, so assigning the current value leaves each scene's own choice as it is.
                if (SetProperty(ref _convertAllScenes, value, "ConvertAllScenes"))
                {
                    foreach (SceneViewModel scene in this.Scenes)
                    {
                        scene.Convert = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not textures should be forced exported
        /// even if their Perforce attributes suggest they are already at the latest revision.
        /// </summary>
        public Boolean ForceTextureExport
        {
            get { return _forceTextureExport; }
            set { SetProperty(ref _forceTextureExport, value, "ForceTextureExport"); }
        }
        #endregion

        #region Public Functions
        public async Task AddTextures(IEnumerable<String> textures, IPerforceService perforceService)
        {
            IList<TextureViewModel> textureVms = new List<TextureViewModel>();
            foreach (String texture in textures)
            {
                // Full, lowercased paths make different spellings of one file match. For example,
                // "Tex\A.TIF" resolved under c:\x becomes "c:\x\tex\a.tif". The lookups also match
                // on this lowercase form.
                String texturePath = System.IO.Path.GetFullPath(texture).ToLower();
                if (!this.Textures.Any(item => (item.Filepath == texturePath)))
                {
                    TextureViewModel vm = new TextureViewModel(texturePath);
                    _textures.Add(vm);
                    textureVms.Add(vm);
                }
            }

            // Only the newly added view models are queried; the database and local lookups run
            // together and both must finish before this returns.
            Task databaseTask = this.QueryDatabase(textureVms);
            Task localTask = this.QueryLocal(textureVms, perforceService);
            await Task.WhenAll(databaseTask, localTask);
        }
        
        public void RemoveTextures(IEnumerable<TextureViewModel> vms)
        {
            foreach (TextureViewModel vm in vms)
            {
                _textures.Remove(vm);
            }

            // Remove any scenes that the textures are no longer a part of.
            ISet<String> requiredScenes = new HashSet<String>(_textures.SelectMany(item => item.DatabaseScenes), StringComparer.InvariantCultureIgnoreCase);
            requiredScenes.AddRange(_textures.SelectMany(item => item.LocalScenes));
            IList<SceneViewModel> scenesToRemove = new List<SceneViewModel>();
            foreach (SceneViewModel scene in _scenes)
            {
                if (!requiredScenes.Contains(scene.Filepath))
                {
                    scenesToRemove.Add(scene);
                }
            }
            foreach (SceneViewModel scene in scenesToRemove)
            {
                _scenes.Remove(scene);
            }

            // Asks WPF to re-evaluate CanExecute on commands, since removing textures can change
            // which commands apply.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Clears all existing texture usage information.
        /// </summary>
        /// <param name="perforceService">
        /// Perforce service object.
        /// </param>
        public async Task RefreshTextureUsage(IPerforceService perforceService)
        {
            SceneXmlQueryClient service = new SceneXmlQueryClient(_statisticsServer);

            // Unbind all current bindings.
            foreach (var item in _textures)
            {
                // Clears every texture's scene links before the scene list itself is cleared, so
                // no texture still points at a removed scene.
                item.ResetScenes();
            }
            _scenes.Clear();

            lock (_locallyModifiedScenesLock)
            {
                // Discarding the cache under the lock makes the next local lookup read the
                // checked-out scene files again.
                _locallyModifiedScenes = null;
            }

            IList<Task> tasks = new List<Task>();
            // Re-queries every texture, not just new ones; both lookups start here and are awaited
            // together.
            tasks.Add(this.QueryDatabase(_textures));
            tasks.Add(this.QueryLocal(_textures, perforceService));

            try
            {
                await Task.WhenAll(tasks);
            }
            finally
            {
                if (service.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    service.Abort();
                }
                else
                {
                    service.Close();
                }
            }
        }
        
        private void AddScenes(IEnumerable<String> scenes)
        {
            // Both sides are lowercased, so "X:\A.xml" and "x:\a.xml" give one view model, and the
            // spelling seen first is kept.
            ISet<String> existingScenes = _scenes.Select(item => item.Filepath.ToLower()).ToSet();
            foreach (String scene in scenes)
            {
                if (!existingScenes.Contains(scene.ToLower()))
                {
                    _scenes.Add(new SceneViewModel(scene));
                }
            }
        }
        
        public void StartConversion(IPerforceService perforceService)
        {
            // Resets the list and the exit counter that the exit handler compares, before any new
            // process is created.
            _textureConversions.Clear();
            _textureConversionsCompleted = 0;
            // Distinct compares both key and value of each pair. Both textures of a diffuse and
            // alpha pair carry the same pair, so that pair becomes one export process.
            IList<KeyValuePair<String, String>> exportPaths = this.Textures.SelectMany((vm) => vm.ExportPaths).Distinct().ToList();
            
            foreach (KeyValuePair<String, String> paths in exportPaths)
            {
                String arguments = String.Format("-input=\"{0}\" -output=\"{1}\"", paths.Key, paths.Value);
                if (_forceTextureExport)
                {
                    arguments += " -force";
                }
                // Processes are only configured here; they start after the export targets have
                // been synced and opened for edit.
                Process process = new Process();
                process.StartInfo.FileName = Environment.ExpandEnvironmentVariables(TextureExportExe);
                process.StartInfo.Arguments = arguments;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.UseShellExecute = false;
                process.EnableRaisingEvents = true;
                // EnableRaisingEvents is required for Exited to fire; the handler counts exits to
                // find the last one.
                process.Exited += this.TextureConvertProcess_Exited;
                _textureConversions.Add(process);
            }

            NotifyPropertyChanged("ConversionInProgress", "NoConversionInProgress");

            // Sync the textures we need (possibly throw up a dialog to notify the user).
            IList<String> texturesToSync = exportPaths.Select(item => item.Value).ToList();
            perforceService.GetLatest(texturesToSync);

            // Check them all out (again throwing up a dialog if there is a failure).
            perforceService.EditFiles(texturesToSync);

            // With no export pairs, no process starts and the exit handler never runs, so no scene
            // conversion follows.
            foreach (Process process in _textureConversions)
            {
                process.Start();
            }

            this.StatusText = "Conversion in progress.";
        }

        public void AbortConversion()
        {
            // Clearing the list before killing means that, as exits come in, the handler's counter
            // (at least 1) never equals the new count of 0, so killed exports cannot start the
            // scene conversion.
            IList<Process> textureConversionsCopy = new List<Process>(_textureConversions);
            _textureConversions.Clear();
            foreach (Process process in textureConversionsCopy)
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }
            }

            if (_convertProcess != null)
            {
                // Its own exit handler still runs afterwards, writes the status from the exit code
                // and clears the field.
                _convertProcess.Kill();
            }

            this.StatusText = "Conversion failed.";
            NotifyPropertyChanged("ConversionInProgress", "NoConversionInProgress");
        }

        private async Task QueryDatabase(IEnumerable<TextureViewModel> textureVms)
        {
            SceneXmlQueryClient service = new SceneXmlQueryClient(_statisticsServer);
            try
            {
                // Query for the texture usage.
                IDictionary<String, TextureViewModel> vms = textureVms.ToDictionary(item => item.Filepath);
                IList<TextureUsage> usages = await service.GetTextureUsageAsync(vms.Keys);

                // Generate the scenes table and link up any that share the same texture.
                foreach (var dependenciesForTexture in usages.GroupBy(item => item.TextureName))
                {
                    TextureViewModel vm;
                    // Server texture names are lowercased to match the dictionary keys, which are
                    // lowercase full paths.
                    if (vms.TryGetValue(dependenciesForTexture.Key.ToLower(), out vm))
                    {
                        vm.SetDatabaseScenes(dependenciesForTexture.Select(item => item.SceneName.ToLower()));
                    }
                }

                // Query for the texture pairs.
                IList<TexturePair> pairs = await service.GetTexturePairsAsync(vms.Keys);
                foreach (TexturePair pair in pairs)
                {
                    String sourcePath;
                    String exportPath;
                    // A pair with an alpha texture exports as one joined file. For example,
                    // rock.tif with rock_a.tif gives source "...\rock.tif+...\rock_a.tif" and
                    // export Assets\maps\textures\rockrock_a.tif.
                    if (!String.IsNullOrEmpty(pair.AlphaTexturePath))
                    {
                        sourcePath = String.Format("{0}+{1}", pair.TexturePath, pair.AlphaTexturePath);
                        exportPath = Path.Combine(_branch.Assets, "maps", "textures", string.Format("{0}{1}.tif", Path.GetFileNameWithoutExtension(pair.TexturePath), Path.GetFileNameWithoutExtension(pair.AlphaTexturePath)));
                    }
                    else
                    {
                        sourcePath = pair.TexturePath;
                        exportPath = Path.Combine(_branch.Assets, "maps", "textures", Path.GetFileNameWithoutExtension(pair.TexturePath) + ".tif");
                    }

                    TextureViewModel first;
                    // Both members of a pair get the same entry, so either texture brings the
                    // joined export into StartConversion.
                    if (vms.TryGetValue(pair.TexturePath.ToLower(), out first))
                    {
                        first.AddExportPath(sourcePath, exportPath);
                    }

                    TextureViewModel second;
                    if (!String.IsNullOrEmpty(pair.AlphaTexturePath) && vms.TryGetValue(pair.AlphaTexturePath.ToLower(), out second))
                    {
                        second.AddExportPath(sourcePath, exportPath);
                    }
                }

                // Reset the waiting on database load flag.
                foreach (TextureViewModel vm in textureVms)
                {
                    // Reached only when both server calls succeed; an exception skips this and
                    // leaves the flags unset.
                    vm.DatabaseValueSet = true;
                }

                // Add scenes.
                this.AddScenes(usages.Select(item => item.SceneName).Distinct());
            }
            finally
            {
                // A faulted WCF client has to be aborted, because Close on a faulted channel
                // throws.
                if (service.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    service.Abort();
                }
                else
                {
                    service.Close();
                }
            }
        }
        
        private async Task QueryLocal(IEnumerable<TextureViewModel> textureVms, IPerforceService perforceService)
        {
            // Loading the checked-out scenes runs on a worker thread; the cached result is then
            // shared by every view model below.
            await Task.Factory.StartNew(delegate { this.LoadLocallyModifiedFiles(perforceService); });

            // Next iterate over all texture vms and determine which scenes they are in (locally).
            foreach (TextureViewModel vm in textureVms)
            {
                IList<String> sceneNames = new List<String>();
                foreach (Scene scene in _locallyModifiedScenes)
                {
                    IEnumerable<MaterialDef> materials = this.GetMaterialsUsingTexture(scene, vm.Filepath);

                    if (materials.Any())
                    {
                        // A scene is listed once per texture, however many of its materials use
                        // that texture.
                        sceneNames.Add(scene.Filename);
                        foreach (MaterialDef material in materials)
                        {
                            foreach (var paths in this.DetermineExportPaths(material, vm.Filepath))
                            {
                                vm.AddExportPath(paths.Key, paths.Value);
                            }
                        }
                    }
                }

                // The local scene list replaces whatever the texture held before, and the same
                // names are added to the window's scene list.
                vm.SetLocalScenes(sceneNames);

                this.AddScenes(sceneNames);
            }
        }

        private void LoadLocallyModifiedFiles(IPerforceService perforceService)
        {
            // Double-checked locking: the outer test skips the lock once loaded, and the inner
            // test stops two concurrent lookups from both building the list.
            if (_locallyModifiedScenes == null)
            {
                lock (_locallyModifiedScenesLock)
                {
                    if (_locallyModifiedScenes == null)
                    {
                        ProcessorCollection processors = new ProcessorCollection(_branch.Project.Config);
                        IContentTree tree = Factory.CreateTree(_branch);
                        ContentTreeHelper treeHelper = new ContentTreeHelper(tree);
                        IContentNode[] mapSceneNodes = treeHelper.GetAllMapSceneXmlNodes();


                        IList<String> scenesInDatabase = mapSceneNodes.OfType<IFilesystemNode>().Select(item => item.AbsolutePath).ToList();

                        // "..." is the version control wildcard for any depth, so this spec covers
                        // every .xml file under the export root.
                        String fileSpec = String.Format("{0}....xml", _branch.Export);
                        IList<String> checkedoutFiles = perforceService.GetCheckedOutFiles(new[] { fileSpec });

                        IList<Scene> locallyModifiedScenes = new List<Scene>();
                        // Keeps only checked-out files that are also map scene xml nodes in the
                        // content tree; Intersect uses exact, case-sensitive string equality.
                        foreach (String scene in checkedoutFiles.Intersect(scenesInDatabase))
                        {
                            // Each matching scene is loaded in full, including its materials, so
                            // textures can be matched against it.
                            Scene locallyModifiedScene = new Scene(tree, treeHelper, scene, LoadOptions.All, true);
                            locallyModifiedScenes.Add(locallyModifiedScene);
                        }
                        _locallyModifiedScenes = locallyModifiedScenes;
                    }
                }
            }
        }

        /// <summary>
        /// Collects every material in the scene, including nested sub-materials, that references
        /// the texture directly.
        /// </summary>
        private IEnumerable<MaterialDef> GetMaterialsUsingTexture(Scene scene, String texture)
        {
            IList<MaterialDef> materials = new List<MaterialDef>();
            foreach (MaterialDef materialDef in scene.Materials)
            {
                this.GetMaterialsUsingTexture(materialDef, texture, materials);
            }
            return materials;
        }

        /// <summary>
        /// Sub-materials are searched first, then the material's own slots. A material is added
        /// once per matching slot, and StartConversion's Distinct removes the repeated export pairs
        /// this can cause.
        /// </summary>
        private void GetMaterialsUsingTexture(MaterialDef materialDef, String texture, IList<MaterialDef> materials)
        {
            if (materialDef.HasSubMaterials)
            {
                foreach (MaterialDef subMaterial in materialDef.SubMaterials)
                {
                    this.GetMaterialsUsingTexture(subMaterial, texture, materials);
                }
            }

            if (materialDef.HasTextures)
            {
                foreach (TextureDef texDef in materialDef.Textures)
                {
                    string absolutePath = Path.GetFullPath(texDef.FilePath);
                    if (string.Equals(absolutePath, texture, StringComparison.InvariantCultureIgnoreCase))
                    {
                        materials.Add(materialDef);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the texture slots in order and pairs a slot with the one after it when their types
        /// belong together; a paired texture exports as one joined file named after both.
        /// </summary>
        private IEnumerable<KeyValuePair<String, String>> DetermineExportPaths(MaterialDef material, String filename)
        {
            for (int i = 0; i < material.Textures.Length; i++)
            {
                TextureDef texDef = material.Textures[i];
                // The look-ahead slot is null for the last slot, so the last slot can only be
                // handled as a single texture.
                TextureDef texDef2 = (i + 1 < material.Textures.Length) ? material.Textures[i + 1] : null;

                TextureTypes type1 = texDef.Type;
                String absolutePath1 = Path.GetFullPath(texDef.FilePath);
                if (texDef2 != null)
                {
                    TextureTypes type2 = texDef2.Type;
                    String absolutePath2 = Path.GetFullPath(texDef2.FilePath);

                    // Forward order: the primary map comes first and its partner second.
                    if ((type1 == TextureTypes.Diffuse && type2 == TextureTypes.Alpha) ||
                        (type1 == TextureTypes.Specular && type2 == TextureTypes.SpecularColour) ||
                        (type1 == TextureTypes.Bump && type2 == TextureTypes.BumpSpecular))
                    {
                        if (String.Equals(absolutePath1, filename, StringComparison.InvariantCultureIgnoreCase) ||
                            String.Equals(absolutePath2, filename, StringComparison.InvariantCultureIgnoreCase))
                        {
                            String joinedSourcePath = String.Format("{0}+{1}", absolutePath1, absolutePath2);
                            String joinedExportPath = Path.Combine(_branch.Assets, "maps", "textures", string.Format("{0}{1}.tif", Path.GetFileNameWithoutExtension(absolutePath1), Path.GetFileNameWithoutExtension(absolutePath2)));
                            yield return new KeyValuePair<String, String>(joinedSourcePath, joinedExportPath);
                        }
                        // The partner slot is skipped even when neither path matched, so it is
                        // never also treated as a single texture.
                        i++;
                        continue;
                    }

                    // Reversed order: the partner comes first, so the paths are swapped to give
                    // the same source and export as forward order. For example, [Alpha a_a.tif,
                    // Diffuse a.tif] gives "a.tif+a_a.tif" and the export aa_a.tif.
                    if ((type1 == TextureTypes.Alpha && type2 == TextureTypes.Diffuse) ||
                        (type1 == TextureTypes.SpecularColour && type2 == TextureTypes.Specular) ||
                        (type1 == TextureTypes.BumpSpecular && type2 == TextureTypes.Bump))
                    {
                        if (String.Equals(absolutePath1, filename, StringComparison.InvariantCultureIgnoreCase) ||
                            String.Equals(absolutePath2, filename, StringComparison.InvariantCultureIgnoreCase))
                        {
                            String joinedSourcePath = String.Format("{0}+{1}", absolutePath2, absolutePath1);
                            String joinedExportPath = Path.Combine(_branch.Assets, "maps", "textures", string.Format("{0}{1}.tif", Path.GetFileNameWithoutExtension(absolutePath2), Path.GetFileNameWithoutExtension(absolutePath1)));
                            yield return new KeyValuePair<String, String>(joinedSourcePath, joinedExportPath);
                        }
                        i++;
                        continue;
                    }
                }

                // An unpaired slot matching the texture exports alone; the export name comes from
                // the texture path, which arrives lowercased.
                if (String.Equals(absolutePath1, filename, StringComparison.InvariantCultureIgnoreCase))
                {
                    String sourcePath = filename;
                    String exportPath = Path.Combine(_branch.Assets, "maps", "textures", Path.GetFileNameWithoutExtension(filename) + ".tif");
                    yield return new KeyValuePair<String, String>(sourcePath, exportPath);
                }
            }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Exited fires on worker threads, so Interlocked.Increment counts each exit exactly once,
        /// and only the handler whose count reaches the list size runs the next stage.
        /// </summary>
        private void TextureConvertProcess_Exited(Object sender, EventArgs e)
        {
            if (System.Threading.Interlocked.Increment(ref _textureConversionsCompleted) == _textureConversions.Count)
            {
                // One failed export stops the chain: no scenes are converted and the status
                // reports failure.
                if (_textureConversions.Any(item => item.ExitCode != 0))
                {
                    this.AbortConversion();
                    return;
                }

                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = Environment.ExpandEnvironmentVariables(_pipelineConvertExe);
                // Each scene flagged Convert is passed as its path with a .zip extension, quoted
                // and separated by spaces. For example, x:\maps\a.xml becomes "x:\maps\a.zip".
                info.Arguments = string.Join(" ", this.Scenes.Where(item => item.Convert).Select(item => "\"" + Path.ChangeExtension(item.Filepath, "zip") + "\""));
                _convertProcess = new Process();
                _convertProcess.StartInfo = info;
                _convertProcess.EnableRaisingEvents = true;
                _convertProcess.Exited += this.ConvertProcess_Exited;
                _convertProcess.Start();
                // After the list is cleared, ConversionInProgress depends only on the convert
                // process.
                _textureConversions.Clear();
            }
        }

        private void ConvertProcess_Exited(object sender, EventArgs e)
        {
            // The status comes from the convert tool's exit code: zero reports success, anything
            // else reports failure.
            this.StatusText = String.Format("Conversion {0}.", (_convertProcess.ExitCode == 0) ? "succeeded" : "failed");
            _convertProcess = null;

            NotifyPropertyChanged("ConversionInProgress", "NoConversionInProgress");
        }
        #endregion
    } // MainWindowDataContext
}
