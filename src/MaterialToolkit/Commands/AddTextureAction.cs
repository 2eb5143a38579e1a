using System;
using RSG.Editor;
using RSG.Editor.Controls;

namespace MaterialToolkit.Commands
{
    /// <summary>
    /// Action that lets the user pick texture files and adds them to the data context.
    /// </summary>
    public class AddTextureAction : ButtonAction<MainWindowDataContext>
    {
        #region Constructor(s) 
        /// <summary>
        /// Initialises a new instance of the <see cref="AddTextureAction"/> class.
        /// </summary>
        /// <param name="resolver">
        /// The delegate responsible for resolving the view model for this action.
        /// </param>
        public AddTextureAction(ParameterResolverDelegate<MainWindowDataContext> resolver)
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
            // Adding textures is disabled while a conversion is running. It is enabled at all
            // other times, with no other condition.
            return !vm.ConversionInProgress;
        }

        /// <summary>
        /// Executes this action using the specified parameter.
        /// </summary>
        /// <param name="vm">
        /// The datacontext that is responsible for resolving the pivot to use.
        /// </param>
        public override async void Execute(MainWindowDataContext vm)
        {
            // The dialog service is required before any dialog is shown. Without it the action
            // throws instead of doing nothing.
            ICommonDialogService dialogService = this.GetService<ICommonDialogService>();
            if (dialogService == null)
            {
                throw new ArgumentNullException("dialogService");
            }

            string[] selectedFiles = null;
            // Textures are added only when the dialog reports a selection. Otherwise the Perforce
            // service is never looked up and nothing changes.
            if (dialogService.ShowOpenFile(null, null, TextureUtil.OpenFileDialogFilter, 0, out selectedFiles))
            {
                IPerforceService perforceService = this.GetService<IPerforceService>();
                if (perforceService == null)
                {
                    throw new ArgumentNullException("perforceService");
                }

                // The selected paths are passed on exactly as the dialog returned them.
                await vm.AddTextures(selectedFiles, perforceService);
            }
        }
        #endregion Overrides
    } // MaterialToolkit.Commands.AddTextureAction {Class}
} // MaterialToolkit.Commands {Namespace}
