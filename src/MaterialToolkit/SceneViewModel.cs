using System;
using System.IO;
using RSG.Editor;

namespace MaterialToolkit
{
    /// <summary>
    /// View model for a scene that can be selected for conversion.
    /// </summary>
    public class SceneViewModel : NotifyPropertyChangedBase
    {
        #region Fields
        private readonly string _filepath;
        private readonly string _sceneName;
        private bool _convert;
        #endregion Fields

        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="SceneViewModel"/> class.
        /// </summary>
        public SceneViewModel(string filepath)
        {
            this._filepath = filepath;
            // A path ending in \town.ext gives the name "town". A null path gives a null name.
            this._sceneName = Path.GetFileNameWithoutExtension(filepath);
            // New scenes start selected, so the convert actions become enabled as soon as any
            // scene exists and no conversion is running.
            this._convert = true;
        }
        #endregion Constructor(s)

        #region Properties
        /// <summary>
        /// Gets the path of the scene file.
        /// </summary>
        public string Filepath
        {
            get
            {
                return this._filepath;
            }
        }

        /// <summary>
        /// Gets the name of the scene.
        /// </summary>
        public string SceneName
        {
            get
            {
                return this._sceneName;
            }
        }

        /// <summary>
        /// Gets or sets whether the scene is to be converted.
        /// </summary>
        public bool Convert
        {
            get
            {
                return this._convert;
            }
            set
            {
                // The name passed to SetProperty must match the property name, so that anything
                // observing Convert, such as the convert actions' CanExecute, gets notified.
                this.SetProperty(ref this._convert, value, "Convert");
            }
        }
        #endregion Properties
    } // MaterialToolkit.SceneViewModel {Class}
} // MaterialToolkit {Namespace}
