using System;
using RSG.Editor;

namespace MaterialToolkit.Commands
{

    /// <summary>
    /// Action that aborts the conversion in progress.
    /// </summary>
    public class CancelConvertAction : ButtonAction<MainWindowDataContext>
    {
        #region Constructor(s) 
        /// <summary>
        /// Initialises a new instance of the <see cref="CancelConvertAction"/> class.
        /// </summary>
        /// <param name="resolver">
        /// The delegate responsible for resolving the view model for this action.
        /// </param>
        public CancelConvertAction(ParameterResolverDelegate<MainWindowDataContext> resolver)
            : base(resolver)
        {
        }
        #endregion Constructor(s)

        #region Action Overrides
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
            // This is the reverse of the other actions: it is enabled only while a conversion is
            // in progress, which is when they are disabled.
            return vm.ConversionInProgress;
        }

        /// <summary>
        /// Executes this action using the specified parameter.
        /// </summary>
        /// <param name="vm">
        /// The datacontext that is responsible for resolving the pivot to use.
        /// </param>
        public override void Execute(MainWindowDataContext vm)
        {
            // No services are needed, because stopping the conversion is left entirely to the data
            // context.
            vm.AbortConversion();
        }
        #endregion Action Overrides
    } // MaterialToolkit.Commands.CancelConvertAction {Class}
} // MaterialToolkit.Commands {Namespace}
