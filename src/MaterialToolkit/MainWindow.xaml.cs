using System.Linq;
using System.Windows;
using MaterialToolkit.Commands;
using RSG.Editor;

namespace MaterialToolkit
{
    /// <summary>
    /// The main window: binds each command to its action, and shows the textures and the scenes.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            this.InitializeComponent();

            ParameterResolverDelegate<MainWindowDataContext> resolver =
                (parameter) => this.DataContext as MainWindowDataContext;
            new AddTextureAction(resolver).AddBinding(this, MaterialToolkitCommands.AddTexture);
            new RemoveTextureAction(this.ResolveRemoveTextureArgs).AddBinding(this, MaterialToolkitCommands.RemoveTexture);
            new RefreshAction(resolver).AddBinding(this, MaterialToolkitCommands.Refresh);
            new LocalConvertAction(resolver).AddBinding(this, MaterialToolkitCommands.LocalConvert);
            new CancelConvertAction(resolver).AddBinding(this, MaterialToolkitCommands.CancelConvert);
            new QueueOnAssetBuilderAction(resolver).AddBinding(this, MaterialToolkitCommands.QueueOnAssetBuilder);
            new ForceTextureExportOptionAction(resolver).AddBinding(this, MaterialToolkitCommands.ForceTextureExportOption);
        }
        #endregion Constructor(s)

        #region Methods
        /// <summary>
        /// Resolves the arguments of the remove texture command from the selected textures.
        /// </summary>
        private RemoveTextureCommandArgs ResolveRemoveTextureArgs(object parameter)
        {
            return new RemoveTextureCommandArgs(
                this.DataContext as MainWindowDataContext, this.TexturesList.SelectedItems.Cast<TextureViewModel>());
        }
        #endregion Methods
    } // MaterialToolkit.MainWindow {Class}
} // MaterialToolkit {Namespace}
