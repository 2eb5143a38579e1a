// Stand-in for Perforce behind RSG.Editor's IPerforceService: a depot folder stands for the server beside a workspace
// root, files are opened by path, and the opened set is recorded in the workspace so that it lasts between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace RSG.Editor
{
    /// <summary>
    /// Perforce on a depot folder and a workspace folder.
    /// </summary>
    public class PerforceService : IPerforceService
    {
        #region Fields
        private readonly string _depotRoot;
        private readonly string _workspaceRoot;
        private readonly IDictionary<int, IList<string>> _changelists = new Dictionary<int, IList<string>>();
        #endregion Fields

        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="PerforceService"/> class.
        /// </summary>
        /// <param name="depotRoot">
        /// The folder that stands for the depot.
        /// </param>
        /// <param name="workspaceRoot">
        /// The root folder of the workspace, mapped onto the depot's root.
        /// </param>
        public PerforceService(string depotRoot, string workspaceRoot)
        {
            this._depotRoot = Path.GetFullPath(depotRoot);
            this._workspaceRoot = Path.GetFullPath(workspaceRoot);
        }
        #endregion Constructor(s)

        #region Methods
        /// <inheritdoc />
        public void GetLatest(IEnumerable<string> files)
        {
            ISet<string> opened = this.ReadOpened();
            foreach (string file in files.Select(Path.GetFullPath).Where(item => !opened.Contains(item)))
            {
                string depotFile = this.GetDepotPath(file);
                if (File.Exists(depotFile))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.Copy(depotFile, file, true);
                }
            }
        }

        /// <inheritdoc />
        public void EditFiles(IEnumerable<string> files)
        {
            ISet<string> opened = this.ReadOpened();
            opened.UnionWith(files.Select(Path.GetFullPath));
            this.WriteOpened(opened);
        }

        /// <inheritdoc />
        public void RevertUnchangedFiles(IEnumerable<string> files)
        {
            ISet<string> opened = this.ReadOpened();
            foreach (string file in files.Select(Path.GetFullPath).Where(opened.Contains).ToList())
            {
                string depotFile = this.GetDepotPath(file);
                bool inDepot = File.Exists(depotFile);
                bool inWorkspace = File.Exists(file);
                if (inDepot == inWorkspace &&
                    (!inDepot || File.ReadAllBytes(depotFile).SequenceEqual(File.ReadAllBytes(file))))
                {
                    opened.Remove(file);
                }
            }
            this.WriteOpened(opened);
        }

        /// <inheritdoc />
        public IList<string> GetCheckedOutFiles(IEnumerable<string> fileSpecs)
        {
            IList<Regex> patterns = fileSpecs
                .Select(spec => "^" + Regex.Escape(spec).Replace(@"\.\.\.", ".*") + "$")
                .Select(pattern => new Regex(pattern, RegexOptions.IgnoreCase))
                .ToList();
            return this.ReadOpened().Where(file => patterns.Any(pattern => pattern.IsMatch(file))).ToList();
        }

        /// <inheritdoc />
        public int CreateChangelist(string description)
        {
            int changelist = this._changelists.Count + 1;
            this._changelists.Add(changelist, new List<string>());
            return changelist;
        }

        /// <inheritdoc />
        public void MoveFilesIntoChangelist(IEnumerable<string> files, int changelist)
        {
            ISet<string> opened = this.ReadOpened();
            foreach (string file in files.Select(Path.GetFullPath).Where(opened.Contains))
            {
                this._changelists[changelist].Add(file);
            }
        }

        /// <inheritdoc />
        public void SubmitChangelist(int changelist)
        {
            ISet<string> opened = this.ReadOpened();
            foreach (string file in this._changelists[changelist])
            {
                string depotFile = this.GetDepotPath(file);
                Directory.CreateDirectory(Path.GetDirectoryName(depotFile));
                File.Copy(file, depotFile, true);
                opened.Remove(file);
            }
            this._changelists[changelist].Clear();
            this.WriteOpened(opened);
        }

        /// <summary>
        /// Gets the depot file that the workspace file maps to.
        /// </summary>
        private string GetDepotPath(string file)
        {
            string relativePath = file.Substring(this._workspaceRoot.Length).TrimStart(
                Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return Path.Combine(this._depotRoot, relativePath);
        }

        /// <summary>
        /// Reads the opened files that the workspace records.
        /// </summary>
        private ISet<string> ReadOpened()
        {
            string record = Path.Combine(this._workspaceRoot, OpenedFilesRecord);
            IEnumerable<string> files = File.Exists(record) ? File.ReadAllLines(record) : new string[0];
            return new HashSet<string>(files, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Records the opened files in the workspace.
        /// </summary>
        private void WriteOpened(IEnumerable<string> opened)
        {
            Directory.CreateDirectory(this._workspaceRoot);
            File.WriteAllLines(Path.Combine(this._workspaceRoot, OpenedFilesRecord), opened);
        }
        #endregion Methods

        #region Constants
        /// <summary>
        /// The name of the file in the workspace root that records the opened files, one path a line.
        /// </summary>
        private const string OpenedFilesRecord = ".opened";
        #endregion Constants
    } // RSG.Editor.PerforceService {Class}
} // RSG.Editor {Namespace}
