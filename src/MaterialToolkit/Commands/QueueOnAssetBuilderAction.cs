using RSG.Editor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace MaterialToolkit.Commands
{
    /// <summary>
    /// Action that exports the textures and queues the selected containers for conversion on the asset builder.
    /// </summary>
    public class QueueOnAssetBuilderAction : ButtonAction<MainWindowDataContext>
    {
        #region Constants
        /// <summary>
        /// The environment variable is expanded only at execution time, so the resolved path
        /// depends on RS_TOOLSROOT in the user's environment.
        /// </summary>
        private const string _remoteConvertExe = "%RS_TOOLSROOT%\\ironlib\\lib\\RSG.Pipeline.Automation.RemoteConvert.exe";
        #endregion Constants

        #region Constructor(s) 
        /// <summary>
        /// Initialises a new instance of the <see cref="QueueOnAssetBuilderAction"/> class.
        /// </summary>
        /// <param name="resolver">
        /// The delegate responsible for resolving the view model for this action.
        /// </param>
        public QueueOnAssetBuilderAction(ParameterResolverDelegate<MainWindowDataContext> resolver)
            : base(resolver)
        {
        }
        #endregion Constructor(s)

        #region Overrides
        /// <summary>
        /// Determines whether this action can be executed with the specified datacontext.
        /// </summary>
        /// <param name="vm">
        /// The datacontext that is responsible for resolving the pivot to use.
        /// </param>
        /// <returns>
        /// True if the command can execute; otherwise, false.
        /// </returns>
        public override bool CanExecute(MainWindowDataContext vm)
        {
            // This uses the same rule as a local convert: no conversion may be running, and at
            // least one scene must be marked for conversion.
            return !vm.ConversionInProgress && vm.Scenes.Any(item => item.Convert);
        }

        /// <summary>
        /// Executes this action using the specified parameter.
        /// </summary>
        /// <param name="vm">
        /// The datacontext that is responsible for resolving the pivot to use.
        /// </param>
        public override void Execute(MainWindowDataContext vm)
        {
            // Both services are resolved before any Perforce or process work begins, so a missing
            // service fails before any file is touched.
            IMessageBoxService messageService = this.GetService<IMessageBoxService>();
            if (messageService == null)
            {
                throw new ArgumentException("messageService");
            }

            IPerforceService perforceService = this.GetService<IPerforceService>();
            if (perforceService == null)
            {
                throw new ArgumentNullException("perforceService");
            }

            IList<Process> exportProcesses = new List<Process>();
            // Distinct compares whole input/output pairs. An identical pair from several textures
            // is exported once, but the same output with different inputs is still exported twice.
            IList<KeyValuePair<string, string>> texturesToExport = 
                vm.Textures.SelectMany(texVm => texVm.ExportPaths).Distinct().ToList();
            // Only the export outputs (the pair values) go through Perforce. The inputs are never
            // synced or opened.
            IList<string> textureExportPaths = texturesToExport.Select(item => item.Value).ToList();

            // Checkout all of the textures that are queued for export
            perforceService.GetLatest(textureExportPaths);
            // The outputs are opened for edit before any export runs, so the exporter writes to
            // files that are already checked out.
            perforceService.EditFiles(textureExportPaths);

            // Export all of the textures that we are going to need using texture export
            foreach (KeyValuePair<string, string> textureToExport in texturesToExport)
            {
                // Processes are only created here, not started, so that all exports can be
                // launched together below.
                Process texExport = new Process();
                texExport.StartInfo.FileName = Environment.ExpandEnvironmentVariables(MainWindowDataContext.TextureExportExe);
                texExport.StartInfo.Arguments = String.Format("-input=\"{0}\" -output=\"{1}\"", textureToExport.Key, textureToExport.Value);
                texExport.StartInfo.CreateNoWindow = true;
                exportProcesses.Add(texExport);
            }

            // Start all of the texture exports then wait for them to finish
            foreach (Process exportProcess in exportProcesses)
            {
                // All exports run at the same time, and waiting starts only after every one has
                // been launched. With no textures there are no processes and both loops do
                // nothing.
                exportProcess.Start();
            }

            foreach (Process exportProcess in exportProcesses)
            {
                // ExitCode is read further down, and it is only valid once each process has
                // exited.
                exportProcess.WaitForExit();
            }

            // Once complete need to revert the not modified files
            perforceService.RevertUnchangedFiles(textureExportPaths);
            // Because unchanged files were reverted first, only outputs the export actually
            // changed are still checked out and counted here.
            IList<string> modifiedTextures = perforceService.GetCheckedOutFiles(textureExportPaths);

            // A texture that failed to export must not be submitted or converted, so stop and let the user know
            Process failedExport = exportProcesses.FirstOrDefault(item => item.ExitCode != 0);
            // This check runs after the revert, so unchanged files are reverted even when an
            // export fails, while changed outputs stay checked out. Only the first failing process
            // is reported.
            if (failedExport != null)
            {
                string exportError =
                    String.Format("A problem occurred while exporting the textures, so nothing was submitted or " +
                    "queued on the asset builder.\n\nThe {0} process returned a non-zero return code: {1}.\n\n{2}",
                    failedExport.StartInfo.FileName, failedExport.ExitCode, failedExport.StartInfo.Arguments);
                messageService.Show(exportError, "Texture Export Failed", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // If there are texture that are modified and need to be submitted as other programs may be relying on
            // the versions we export we need to let the user know
            if (modifiedTextures.Any())
            {
                string textureMessage;
                // At most ten paths are listed. For example, 14 textures shows the first 10 and
                // then "+4 more".
                if (modifiedTextures.Count > 10)
                {
                    textureMessage =
                        String.Format(
                            "{0}\n+{1} more",
                            String.Join("\n", modifiedTextures.Take(10)),
                            (modifiedTextures.Count - 10));
                }
                else
                {
                    textureMessage = String.Join("\n", modifiedTextures);
                }

                string message =
                    String.Format("The following textures have been updated and need to be submitted to perforce " +
                    "before queueing the convert on the asset builder:\n\n" +
                    "{0}\n\nDo you wish to check these files in and continue?", textureMessage);
                string caption = "Textures to Submit";

                MessageBoxResult result = messageService.Show(message, caption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                // Both No and Cancel abandon the whole operation before anything is submitted.
                if (result != MessageBoxResult.Yes)
                {
                    return;
                }

                // The submit happens before the container confirmation below. Declining that later
                // prompt does not undo the submit.
                int changelist = perforceService.CreateChangelist("Material toolkit texture auto submit");
                perforceService.MoveFilesIntoChangelist(modifiedTextures, changelist);
                perforceService.SubmitChangelist(changelist);
            }

            // Now ask the user if they are sure they want to queue containers to convert on the asset builders.
            IList<string> containerPaths =
                vm.Scenes.Where(item => item.Convert).Select(item => Path.ChangeExtension(item.Filepath, "zip")).ToList();

            // Each container path is the scene path with its extension replaced by .zip, so a
            // scene file named town.* is queued as town.zip. The list is truncated at ten, as
            // above.
            string displayString;
            if (containerPaths.Count > 10)
            {
                displayString =
                    String.Format(
                        "{0}\n+{1} more",
                        String.Join("\n", containerPaths.Take(10)),
                        (containerPaths.Count - 10));
            }
            else
            {
                displayString = String.Join("\n", containerPaths);
            }

            string confirmMessage =
                String.Format("The following containers will be queued for conversion on the asset builder:\n\n" +
                "{0}\n\nPlease confirm this operation by selecting 'Yes' below.", displayString);
            string confirmCaption = "Confirm Send to Asset Builder";

            MessageBoxResult confirmation =
                messageService.Show(confirmMessage, confirmCaption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

            // Declining here leaves any texture submit from above in place, and nothing is queued.
            if (confirmation != MessageBoxResult.Yes)
            {
                return;
            }

            // If everything is okay, we need to run the remoteconvert app queueing up the containers for material conversion
            Process remotingProcess = new Process();
            remotingProcess.StartInfo.FileName = Environment.ExpandEnvironmentVariables(_remoteConvertExe);
            // Each path is quoted so that spaces survive. For branch B and two containers, this
            // gives: --branch "B" "a.zip" "b.zip".
            remotingProcess.StartInfo.Arguments =
                String.Format(
                "--branch \"{0}\" {1}",
                vm.Branch.Name,
                String.Join(" ", containerPaths.Select(path => "\"" + path + "\"")));

            remotingProcess.Start();
            // This blocks the thread that called Execute until the remote convert tool exits.
            remotingProcess.WaitForExit();

            // Success is decided only by the exit code. The tool's output is never read.
            if (remotingProcess.ExitCode == 0)
            {
                messageService.Show("The containers were successfully queued up on the asset builder.");
            }
            else
            {
                string errorMessage =
                    String.Format("A problem occurred while attempting to queue the containers on the asset " +
                    "builder.\n\nThe {0} process returned a non-zero return code: {1}.",
                    remotingProcess.StartInfo.FileName, remotingProcess.ExitCode);
                messageService.Show(errorMessage, "Asset Builder Queue Failed", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion Overrides
    } // MaterialToolkit.Commands.QueueOnAssetBuilderAction {Class}
} // MaterialToolkit.Commands {Namespace}
