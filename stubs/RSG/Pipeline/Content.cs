// Stand-in for the maker's RSG.Pipeline.Content and RSG.Pipeline.Core: a content tree whose map scene XML nodes are
// the scene XML files under the branch's export folder.
using System.IO;
using System.Linq;
using RSG.Base.Configuration;

namespace RSG.Pipeline.Content
{
    /// <summary>
    /// A node of the content tree.
    /// </summary>
    public interface IContentNode
    {
    }

    /// <summary>
    /// A content node that is a file.
    /// </summary>
    public interface IFilesystemNode : IContentNode
    {
        /// <summary>
        /// Gets the absolute path of the file.
        /// </summary>
        string AbsolutePath { get; }
    }

    /// <summary>
    /// The content tree of a branch.
    /// </summary>
    public interface IContentTree
    {
        /// <summary>
        /// Gets the branch whose content this is.
        /// </summary>
        IBranch Branch { get; }
    }

    /// <summary>
    /// Creates content trees.
    /// </summary>
    public static class Factory
    {
        #region Methods
        /// <summary>
        /// Creates the content tree of the branch.
        /// </summary>
        public static IContentTree CreateTree(IBranch branch)
        {
            return new ContentTree(branch);
        }
        #endregion Methods

        #region Classes
        /// <summary>
        /// The content tree of a branch.
        /// </summary>
        private class ContentTree : IContentTree
        {
            public ContentTree(IBranch branch)
            {
                this.Branch = branch;
            }

            public IBranch Branch { get; private set; }
        }
        #endregion Classes
    } // RSG.Pipeline.Content.Factory {Static Class}

    /// <summary>
    /// Finds nodes in a content tree.
    /// </summary>
    public class ContentTreeHelper
    {
        #region Fields
        private readonly IContentTree _tree;
        #endregion Fields

        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="ContentTreeHelper"/> class.
        /// </summary>
        public ContentTreeHelper(IContentTree tree)
        {
            this._tree = tree;
        }
        #endregion Constructor(s)

        #region Methods
        /// <summary>
        /// Gets a node for each scene XML file under the branch's export folder.
        /// </summary>
        public IContentNode[] GetAllMapSceneXmlNodes()
        {
            return Directory.GetFiles(this._tree.Branch.Export, "*.xml", SearchOption.AllDirectories)
                .Select(file => new FileNode(Path.GetFullPath(file)))
                .ToArray();
        }
        #endregion Methods

        #region Classes
        /// <summary>
        /// A content node for a file.
        /// </summary>
        private class FileNode : IFilesystemNode
        {
            public FileNode(string absolutePath)
            {
                this.AbsolutePath = absolutePath;
            }

            public string AbsolutePath { get; private set; }
        }
        #endregion Classes
    } // RSG.Pipeline.Content.ContentTreeHelper {Class}
} // RSG.Pipeline.Content {Namespace}

namespace RSG.Pipeline.Core
{
    /// <summary>
    /// The pipeline's processors of a configuration; this code constructs it and uses nothing of it.
    /// </summary>
    public class ProcessorCollection
    {
        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="ProcessorCollection"/> class.
        /// </summary>
        public ProcessorCollection(IConfig config)
        {
        }
        #endregion Constructor(s)
    } // RSG.Pipeline.Core.ProcessorCollection {Class}
} // RSG.Pipeline.Core {Namespace}
