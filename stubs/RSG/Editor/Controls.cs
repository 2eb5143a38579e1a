// Stand-in for the maker's RSG.Editor.Controls: the texture file filter and the program's message box and
// open-file dialog services, on WPF's MessageBox and OpenFileDialog.
using System.Windows;
using Microsoft.Win32;

namespace RSG.Editor.Controls
{
    /// <summary>
    /// Texture file helpers.
    /// </summary>
    public static class TextureUtil
    {
        #region Constants
        /// <summary>
        /// The open-file dialog filter for texture source images, then all files.
        /// </summary>
        public const string OpenFileDialogFilter =
            "Texture source images (*.tif;*.tga;*.dds;*.psd;*.bmp;*.png;*.jpg)|*.tif;*.tga;*.dds;*.psd;*.bmp;*.png;*.jpg" +
            "|All files (*.*)|*.*";
        #endregion Constants
    } // RSG.Editor.Controls.TextureUtil {Static Class}

    /// <summary>
    /// Shows messages in WPF message boxes.
    /// </summary>
    public class MessageBoxService : IMessageBoxService
    {
        #region Methods
        /// <inheritdoc />
        public void Show(string message)
        {
            MessageBox.Show(message);
        }

        /// <inheritdoc />
        public MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(message, caption, button, icon);
        }
        #endregion Methods
    } // RSG.Editor.Controls.MessageBoxService {Class}

    /// <summary>
    /// Shows the open-file dialog, with several files allowed.
    /// </summary>
    public class CommonDialogService : ICommonDialogService
    {
        #region Methods
        /// <inheritdoc />
        public bool ShowOpenFile(string directory, string filename, string filter, int filterIndex, out string[] filenames)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = directory;
            dialog.FileName = filename;
            dialog.Filter = filter;
            dialog.FilterIndex = filterIndex;
            dialog.Multiselect = true;
            bool picked = dialog.ShowDialog() == true;
            filenames = dialog.FileNames;
            return picked;
        }
        #endregion Methods
    } // RSG.Editor.Controls.CommonDialogService {Class}
} // RSG.Editor.Controls {Namespace}
