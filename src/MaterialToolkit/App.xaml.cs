using System.Collections.Specialized;
using System.Configuration;
using System.Windows;
using RSG.Base.Configuration;
using RSG.Base.Configuration.Services;
using RSG.Editor;
using RSG.Editor.Controls;

namespace MaterialToolkit
{
    /// <summary>
    /// The application: reads its settings, registers the services its actions ask for and shows the main window.
    /// </summary>
    public partial class App : Application
    {
        #region Overrides
        /// <summary>
        /// Starts the application.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            NameValueCollection settings = ConfigurationManager.AppSettings;
            IBranch branch = new Branch(
                settings["BranchName"], settings["BranchAssets"], settings["BranchExport"], new Project());
            IServer server = new Server(settings["StatisticsServerStore"]);

            ApplicationServices.Register<IPerforceService>(
                new PerforceService(settings["PerforceDepot"], settings["PerforceWorkspace"]));
            ApplicationServices.Register<ICommonDialogService>(new CommonDialogService());
            ApplicationServices.Register<IMessageBoxService>(new MessageBoxService());

            MainWindow window = new MainWindow();
            window.DataContext = new MainWindowDataContext(server, branch);
            window.Show();
        }
        #endregion Overrides
    } // MaterialToolkit.App {Class}
} // MaterialToolkit {Namespace}
