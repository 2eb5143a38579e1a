/*
 * Lazily loads the command icons as frozen bitmaps from the assembly's Resources folder and caches
 * each in a static field. Every property getter uses double-checked locking on the one shared lock
 * object, then calls EnsureLoaded, which builds a pack URI from the assembly's short name and the
 * given file name.
 */
using System;
using System.Windows.Media.Imaging;

namespace MaterialToolkit.Commands
{
    /// <summary>
    /// Icons used by the application commands.
    /// </summary>
    public static class MaterialToolkitIcons
    {
        #region Fields
        /// <summary>
        /// Each icon field stays null until its property is first read, after which it holds the
        /// loaded, frozen bitmap.
        /// </summary>
        static private BitmapSource _addTexture;

        static private BitmapSource _removeTexture;

        static private BitmapSource _localConvert;

        static private BitmapSource _queueOnAssetBuilder;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets a bitmap source containing the AddTexture icon.
        /// </summary>
        public static BitmapSource AddTexture
        {
            get
            {
                // This check runs without the lock, so reads after the first load skip locking
                // altogether.
                if (_addTexture == null)
                {
                    lock (_syncRoot)
                    {
                        // This re-check is needed because another thread may have loaded the icon
                        // while this one waited for the lock; without it the image would be loaded
                        // twice.
                        if (_addTexture == null)
                        {
                            _addTexture = EnsureLoaded("addTexture16.png");
                        }
                    }
                }
                return _addTexture;
            }
        }

        /// <summary>
        /// Gets a bitmap source containing the RemoveTexture icon.
        /// </summary>
        public static BitmapSource RemoveTexture
        {
            get
            {
                if (_removeTexture == null)
                {
                    lock (_syncRoot)
                    {
                        if (_removeTexture == null)
                        {
                            _removeTexture = EnsureLoaded("removeSelected16.png");
                        }
                    }
                }
                return _removeTexture;
            }
        }

        /// <summary>
        /// Gets a bitmap source containing the LocalConvert icon.
        /// </summary>
        public static BitmapSource LocalConvert
        {
            get
            {
                if (_localConvert == null)
                {
                    lock (_syncRoot)
                    {
                        if (_localConvert == null)
                        {
                            _localConvert = EnsureLoaded("localConvert16.png");
                        }
                    }
                }
                return _localConvert;
            }
        }

        /// <summary>
        /// Gets a bitmap source containing the QueueOnAssetBuilder icon.
        /// </summary>
        public static BitmapSource QueueOnAssetBuilder
        {
            get
            {
                if (_queueOnAssetBuilder == null)
                {
                    lock (_syncRoot)
                    {
                        if (_queueOnAssetBuilder == null)
                        {
                            _queueOnAssetBuilder = EnsureLoaded("queueOnAssetBuilder16.png");
                        }
                    }
                }
                return _queueOnAssetBuilder;
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Builds the pack URI from the assembly name and resource name, then creates and freezes
        /// the bitmap.
        /// </summary>
        private static BitmapSource EnsureLoaded(string resourceName)
        {
            string assemblyName = typeof(MaterialToolkitIcons).Assembly.GetName().Name;
            string pack = "pack://application:,,,/{0};component/Resources/{1}";
            string uriString = String.Format(pack, assemblyName, resourceName);
            Uri uri = new Uri(uriString, UriKind.RelativeOrAbsolute);
            BitmapSource source = new BitmapImage(uri);
            // Freezing makes the bitmap read-only, so the cached instance can be used from threads
            // other than the one that created it.
            source.Freeze();
            return source;
        }
        #endregion Methods

        #region Fields
        /// <summary>
        /// All four getters lock on this one object, so loading any icon briefly blocks loading of
        /// the others.
        /// </summary>
        static private object _syncRoot = new object();
        #endregion Fields
    } // MaterialToolkit.Commands.MaterialToolkitIcons {Static Class}
} // MaterialToolkit.Commands {Namespace}
