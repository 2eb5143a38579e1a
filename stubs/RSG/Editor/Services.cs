// Stand-in for the maker's RSG.Editor services: Perforce, message boxes and common dialogs, as this code calls them.
using System.Collections.Generic;
using System.Windows;

namespace RSG.Editor
{
    /// <summary>
    /// The Perforce operations that the tool uses.
    /// </summary>
    public interface IPerforceService
    {
        /// <summary>
        /// Syncs each file that is not opened to the depot's revision.
        /// </summary>
        void GetLatest(IEnumerable<string> files);

        /// <summary>
        /// Opens the files for edit.
        /// </summary>
        void EditFiles(IEnumerable<string> files);

        /// <summary>
        /// Reverts each of the opened files whose content equals the depot's.
        /// </summary>
        void RevertUnchangedFiles(IEnumerable<string> files);

        /// <summary>
        /// Gets the opened files that match any of the file specifications.
        /// </summary>
        IList<string> GetCheckedOutFiles(IEnumerable<string> fileSpecs);

        /// <summary>
        /// Creates a new changelist and returns its number.
        /// </summary>
        int CreateChangelist(string description);

        /// <summary>
        /// Moves the opened files into the changelist.
        /// </summary>
        void MoveFilesIntoChangelist(IEnumerable<string> files, int changelist);

        /// <summary>
        /// Submits the changelist.
        /// </summary>
        void SubmitChangelist(int changelist);
    }

    /// <summary>
    /// Shows messages to the user.
    /// </summary>
    public interface IMessageBoxService
    {
        /// <summary>
        /// Shows the message.
        /// </summary>
        void Show(string message);

        /// <summary>
        /// Shows the message with a caption, buttons and an image, and returns the user's answer.
        /// </summary>
        MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage icon);
    }

    /// <summary>
    /// Shows the common dialogs.
    /// </summary>
    public interface ICommonDialogService
    {
        /// <summary>
        /// Lets the user pick files to open.
        /// </summary>
        /// <returns>
        /// True if the user picked files; otherwise, false.
        /// </returns>
        bool ShowOpenFile(string directory, string filename, string filter, int filterIndex, out string[] filenames);
    }
} // RSG.Editor {Namespace}
