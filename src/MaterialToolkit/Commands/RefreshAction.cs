using RSG.Editor;
using System;
using System.Linq;

namespace MaterialToolkit.Commands
{
    /// <summary>
    /// Action that refreshes the texture usage information.
    /// </summary>
    public class RefreshAction : ButtonAction<MainWindowDataContext>
    {
        #region Constructor(s) 
        /// <summary>
        /// Initialises a new instance of the <see cref="RefreshAction"/> class.
        /// </summary>
        /// <param name="resolver">
        /// The delegate responsible for resolving the view model for this action.
        /// </param>
        public RefreshAction(ParameterResolverDelegate<MainWindowDataContext> resolver)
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
            // Disabled during a conversion, and also when the list holds no textures whose usage
            // could be refreshed.
            return !vm.ConversionInProgress && vm.Textures.Any();
        }

        /// <summary>
        /// Executes this action using the specified parameter.
        /// </summary>
        /// <param name="vm">
        /// The datacontext that is responsible for resolving the pivot to use.
        /// </param>
        public override async void Execute(MainWindowDataContext vm)
        {
            // Perforce is required. A missing service throws before any refresh starts.
            IPerforceService perforceService = this.GetService<IPerforceService>();
            if (perforceService == null)
            {
                throw new ArgumentNullException("perforceService");
            }

            // Because Execute is async void, it returns to its caller at the first incomplete
            // await, and the refresh carries on after Execute has returned.
            await vm.RefreshTextureUsage(perforceService);
        }
        #endregion Overrides
    } // MaterialToolkit.Commands.RefreshAction {Class}
} // MaterialToolkit.Commands {Namespace}
