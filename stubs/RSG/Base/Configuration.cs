// Stand-in for the maker's RSG.Base.Configuration: the branch, its project and the project's configuration, as
// plain objects that the start and the tests construct from their settings.
namespace RSG.Base.Configuration
{
    /// <summary>
    /// A branch of the project: its name and the folders of its assets and exported data.
    /// </summary>
    public interface IBranch
    {
        /// <summary>
        /// Gets the name of the branch.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the branch's assets folder.
        /// </summary>
        string Assets { get; }

        /// <summary>
        /// Gets the branch's export folder, under which the scene XML files lie.
        /// </summary>
        string Export { get; }

        /// <summary>
        /// Gets the project the branch belongs to.
        /// </summary>
        IProject Project { get; }
    }

    /// <summary>
    /// A project and its configuration.
    /// </summary>
    public interface IProject
    {
        /// <summary>
        /// Gets the project's configuration.
        /// </summary>
        IConfig Config { get; }
    }

    /// <summary>
    /// The tools configuration of a project; this code only hands it on.
    /// </summary>
    public interface IConfig
    {
    }

    /// <summary>
    /// A branch built from settings.
    /// </summary>
    public class Branch : IBranch
    {
        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="Branch"/> class.
        /// </summary>
        public Branch(string name, string assets, string export, IProject project)
        {
            this.Name = name;
            this.Assets = assets;
            this.Export = export;
            this.Project = project;
        }
        #endregion Constructor(s)

        #region Properties
        /// <inheritdoc />
        public string Name { get; private set; }

        /// <inheritdoc />
        public string Assets { get; private set; }

        /// <inheritdoc />
        public string Export { get; private set; }

        /// <inheritdoc />
        public IProject Project { get; private set; }
        #endregion Properties
    } // RSG.Base.Configuration.Branch {Class}

    /// <summary>
    /// A project with a plain configuration.
    /// </summary>
    public class Project : IProject
    {
        #region Properties
        /// <inheritdoc />
        public IConfig Config { get; } = new Config();
        #endregion Properties
    } // RSG.Base.Configuration.Project {Class}

    /// <summary>
    /// A plain tools configuration.
    /// </summary>
    public class Config : IConfig
    {
    } // RSG.Base.Configuration.Config {Class}
} // RSG.Base.Configuration {Namespace}

namespace RSG.Base.Configuration.Services
{
    /// <summary>
    /// A statistics server.
    /// </summary>
    public interface IServer
    {
        /// <summary>
        /// Gets the address of the server; for this stand-in, the folder of scene XML files that stands for its store.
        /// </summary>
        string Address { get; }
    }

    /// <summary>
    /// A statistics server named by its settings.
    /// </summary>
    public class Server : IServer
    {
        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="Server"/> class.
        /// </summary>
        public Server(string address)
        {
            this.Address = address;
        }
        #endregion Constructor(s)

        #region Properties
        /// <inheritdoc />
        public string Address { get; private set; }
        #endregion Properties
    } // RSG.Base.Configuration.Services.Server {Class}
} // RSG.Base.Configuration.Services {Namespace}
