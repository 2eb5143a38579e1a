using System;
using System.Linq;
using RSG.Editor;

namespace MaterialToolkit.Commands
{

    /// <summary>
    /// Action that starts a local material conversion of the selected scenes.
    /// </summary>
    public class LocalConvertAction : ButtonAction<MainWindowDataContext>
    {
        #region Constructor(s) 
        /// <summary>
        /// Initialises a new instance of the <see cref="LocalConvertAction"/> class.
        /// </summary>
        /// <param name="resolver">
        /// The delegate responsible for resolving the view model for this action.
        /// </param>
        public LocalConvertAction(ParameterResolverDelegate<MainWindowDataContext> resolver)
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
            // At least one scene must be marked for conversion. Any is false for an empty scene
            // list, so having no scenes disables the action.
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
            // The Perforce service is resolved only on execution. If it is missing, this throws
            // before any conversion starts.
            IPerforceService perforceService = this.GetService<IPerforceService>();
            if (perforceService == null)
            {
                throw new ArgumentNullException("perforceService");
            }

            // The result is not awaited here, so this action does not wait for the conversion to
            // finish.
            vm.StartConversion(perforceService);
        }
        #endregion Overrides
    } // MaterialToolkit.Commands.LocalConvertAction {Class}
} // MaterialToolkit.Commands {Namespace}
