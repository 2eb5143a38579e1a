using System;
using System.Linq;
using RSG.Editor;

namespace MaterialToolkit.Commands
{

    /// <summary>
    /// Action that removes the selected textures from the data context.
    /// </summary>
    public class RemoveTextureAction : ButtonAction<RemoveTextureCommandArgs>
    {
        #region Constructor(s) 
        /// <summary>
        /// Initialises a new instance of the <see cref="RemoveTextureAction"/> class.
        /// </summary>
        /// <param name="resolver">
        /// The delegate responsible for resolving the view model for this action.
        /// </param>
        public RemoveTextureAction(ParameterResolverDelegate<RemoveTextureCommandArgs> resolver)
            : base(resolver)
        {
        }
        #endregion Constructor(s)

        #region Overrides
        /// <summary>
        /// Determines whether this action can be executed with the specified arguments.
        /// </summary>
        /// <param name="args">
        /// The data context and the selected textures.
        /// </param>
        /// <returns>
        /// True if the command can execute; otherwise, false.
        /// </returns>
        public override bool CanExecute(RemoveTextureCommandArgs args)
        {
            // A non-empty selection is required. The selection is a list copied when the arguments
            // were built, so it cannot change between this check and Execute.
            return !args.MainWindowDataContext.ConversionInProgress && args.SelectedTextureViewModels.Any();
        }

        /// <summary>
        /// Executes this action using the specified parameter.
        /// </summary>
        /// <param name="args">
        /// The data context and the selected textures.
        /// </param>
        public override void Execute(RemoveTextureCommandArgs args)
        {
            // The copied list is passed, not the live selection, so removal works on the selection
            // as it was when the arguments were made.
            args.MainWindowDataContext.RemoveTextures(args.SelectedTextureViewModels);
        }
        #endregion Overrides
    } // MaterialToolkit.Commands.RemoveTextureAction {Class}
} // MaterialToolkit.Commands {Namespace}
