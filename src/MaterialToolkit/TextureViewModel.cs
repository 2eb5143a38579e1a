using System.Collections.Generic;
using System.Linq;
using RSG.Editor;

namespace MaterialToolkit
{
    /// <summary>
    /// View model for a texture that is examined by the tool: the scenes that use it and the exports it needs.
    /// </summary>
    public class TextureViewModel : NotifyPropertyChangedBase
    {
        #region Fields
        private readonly string _filepath;
        private readonly IList<KeyValuePair<string, string>> _exportPaths = new List<KeyValuePair<string, string>>();
        private IEnumerable<string> _databaseScenes = Enumerable.Empty<string>();
        private IEnumerable<string> _localScenes = Enumerable.Empty<string>();
        private bool _databaseValueSet;
        #endregion Fields

        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="TextureViewModel"/> class.
        /// </summary>
        public TextureViewModel(string filepath)
        {
            this._filepath = filepath;
        }
        #endregion Constructor(s)

        #region Properties
        /// <summary>
        /// Gets the full path of the texture file.
        /// </summary>
        public string Filepath
        {
            get
            {
                return this._filepath;
            }
        }

        /// <summary>
        /// Gets the scenes that the statistics server says use the texture.
        /// </summary>
        public IEnumerable<string> DatabaseScenes
        {
            get
            {
                return this._databaseScenes;
            }
        }

        /// <summary>
        /// Gets the checked-out scenes that use the texture.
        /// </summary>
        public IEnumerable<string> LocalScenes
        {
            get
            {
                return this._localScenes;
            }
        }

        /// <summary>
        /// Gets the source to export path pairs that the texture needs, each once.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> ExportPaths
        {
            get
            {
                return this._exportPaths;
            }
        }

        /// <summary>
        /// Gets or sets whether the statistics server's answer has been set.
        /// </summary>
        public bool DatabaseValueSet
        {
            get
            {
                return this._databaseValueSet;
            }
            set
            {
                this.SetProperty(ref this._databaseValueSet, value, "DatabaseValueSet");
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Sets the scenes that the statistics server says use the texture.
        /// </summary>
        public void SetDatabaseScenes(IEnumerable<string> scenes)
        {
            this._databaseScenes = scenes.ToList();
            this.NotifyPropertyChanged("DatabaseScenes");
        }

        /// <summary>
        /// Sets the checked-out scenes that use the texture.
        /// </summary>
        public void SetLocalScenes(IEnumerable<string> scenes)
        {
            this._localScenes = scenes.ToList();
            this.NotifyPropertyChanged("LocalScenes");
        }

        /// <summary>
        /// Adds a source to export path pair, unless the texture has it already.
        /// </summary>
        public void AddExportPath(string source, string export)
        {
            KeyValuePair<string, string> paths = new KeyValuePair<string, string>(source, export);
            if (!this._exportPaths.Contains(paths))
            {
                this._exportPaths.Add(paths);
                this.NotifyPropertyChanged("ExportPaths");
            }
        }

        /// <summary>
        /// Clears the scenes and the export paths, and marks the statistics server's answer as not set.
        /// </summary>
        public void ResetScenes()
        {
            this._databaseScenes = Enumerable.Empty<string>();
            this._localScenes = Enumerable.Empty<string>();
            this._exportPaths.Clear();
            this.DatabaseValueSet = false;
            this.NotifyPropertyChanged("DatabaseScenes", "LocalScenes", "ExportPaths");
        }
        #endregion Methods
    } // MaterialToolkit.TextureViewModel {Class}
} // MaterialToolkit {Namespace}
