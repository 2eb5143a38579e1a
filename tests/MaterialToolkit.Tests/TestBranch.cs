using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using MaterialToolkit.Commands;
using RSG.Base.Configuration;
using RSG.Base.Configuration.Services;
using RSG.Editor;
using Xunit;

// The tests share the registered services and RS_TOOLSROOT.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MaterialToolkit.Tests
{
    /// <summary>
    /// A branch, the statistics server's store and a Perforce depot and workspace in a temporary folder, joined as
    /// the program joins them: the data context on the branch and the server, the Perforce stand-in registered.
    /// </summary>
    internal sealed class TestBranch : IDisposable
    {
        private readonly string _root;

        public TestBranch()
        {
            this._root = Path.Combine(Path.GetTempPath(), "materialtoolkit-" + Path.GetRandomFileName()).ToLower();
            string workspace = Path.Combine(this._root, "workspace");
            this.Branch = new Branch(
                "dev", Path.Combine(workspace, "assets"), Path.Combine(workspace, "export") + Path.DirectorySeparatorChar, new Project());
            Directory.CreateDirectory(this.Branch.Export);
            Directory.CreateDirectory(this.GetPath("store"));
            this.Perforce = new PerforceService(this.GetPath("depot"), workspace);
            // The registration is process-wide, and each new branch replaces the last one's
            // service.
            ApplicationServices.Register<IPerforceService>(this.Perforce);
            this.DataContext = new MainWindowDataContext(new Server(this.GetPath("store")), this.Branch);

            string tools = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder to the first ancestor holding stubs/tools. The
            // conversion finds its tools there through RS_TOOLSROOT.
            while (!Directory.Exists(Path.Combine(tools, "stubs", "tools")))
            {
                // BaseDirectory ends with a separator, and GetDirectoryName of "/a/b/" gives
                // "/a/b" again, so without the trim the loop would not climb.
                tools = Path.GetDirectoryName(tools.TrimEnd(Path.DirectorySeparatorChar));
            }
            Environment.SetEnvironmentVariable("RS_TOOLSROOT", Path.Combine(tools, "stubs", "tools"));
        }

        public IBranch Branch { get; private set; }

        public PerforceService Perforce { get; private set; }

        public MainWindowDataContext DataContext { get; private set; }

        public string GetPath(string relativePath)
        {
            return Path.Combine(this._root, relativePath);
        }

        /// <summary>
        /// Writes a texture source file under art/, holding its name.
        /// </summary>
        public string WriteTexture(string name)
        {
            string path = this.GetPath(Path.Combine("art", name));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, name);
            return path;
        }

        /// <summary>
        /// Writes a scene XML file with the materials, and its .zip container beside it when asked.
        /// </summary>
        public string WriteScene(string relativePath, string materials, bool container = false)
        {
            string path = this.GetPath(relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "<scene>" + materials + "</scene>");
            if (container)
            {
                // ChangeExtension puts the empty container beside the XML, so scene.xml gets
                // scene.zip.
                File.WriteAllText(Path.ChangeExtension(path, "zip"), String.Empty);
            }
            return path;
        }

        /// <summary>
        /// Runs the local conversion as the window does, waits for it to end, and gives the status.
        /// </summary>
        public string ConvertLocally()
        {
            new LocalConvertAction(parameter => this.DataContext).ExecuteCommand(null);
            Stopwatch watch = Stopwatch.StartNew();
            // Polls every 50 ms for at most a minute. A conversion still running after that fails
            // the assertion below.
            while (this.DataContext.ConversionInProgress && watch.Elapsed < TimeSpan.FromMinutes(1))
            {
                Thread.Sleep(50);
            }
            Assert.False(this.DataContext.ConversionInProgress);
            return this.DataContext.StatusText;
        }

        public void Dispose()
        {
            // The recursive delete removes the store, depot and workspace together.
            Directory.Delete(this._root, true);
        }

        /// <summary>
        /// Starts the work as the window does: its continuations run one at a time, as on the window's thread.
        /// </summary>
        public static Task OneAtATime(Func<Task> start)
        {
            // The context is restored as soon as start returns its task, even if start throws.
            // Only awaits reached before start returns capture OneAtATimeContext.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new OneAtATimeContext());
            try
            {
                return start();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// A material element with the elements inside it.
        /// </summary>
        public static string Material(params string[] elements)
        {
            return "<material>" + String.Concat(elements) + "</material>";
        }

        /// <summary>
        /// A texture element of the type and path.
        /// </summary>
        public static string Texture(string type, string path)
        {
            return String.Format("<texture type=\"{0}\" path=\"{1}\" />", type, path);
        }

        /// <summary>
        /// Runs each posted continuation on the thread pool, one at a time across every instance.
        /// </summary>
        private sealed class OneAtATimeContext : SynchronizationContext
        {
            /// <summary>
            /// Static, so continuations from every instance exclude one another, as on a single
            /// window thread.
            /// </summary>
            private static readonly object _lock = new object();

            public override void Post(SendOrPostCallback callback, object state)
            {
                ThreadPool.QueueUserWorkItem(item =>
                {
                    lock (_lock)
                    {
                        callback(state);
                    }
                });
            }
        }
    }
}
