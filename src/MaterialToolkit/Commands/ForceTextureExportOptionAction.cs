using RSG.Editor;

namespace MaterialToolkit.Commands
{
    /// <summary>
    /// Toggle action that sets whether textures are exported before a local conversion.
    /// </summary>
    public class ForceTextureExportOptionAction : ToggleButtonAction<MainWindowDataContext>
    {
        #region Constructor(s) 
        /// <summary>
        /// Initialises a new instance of the <see cref="ForceTextureExportOptionAction"/> class.
        /// </summary>
        /// <param name="resolver">
        /// The delegate responsible for resolving the view model for this action.
        /// </param>
        public ForceTextureExportOptionAction(ParameterResolverDelegate<MainWindowDataContext> resolver)
            : base(resolver)
        {
        }
        #endregion Constructor(s)

        #region Overrides
        /// <summary>
        /// Executes this action using the specified parameter.
        /// </summary>
        /// <param name="vm">
        /// The datacontext that is responsible for resolving the pivot to use.
        /// </param>
        public override void Execute(MainWindowDataContext vm)
        {
            // The option is copied from the button's toggle state on every execution. There is no
            // CanExecute override, so the toggle stays available during a conversion.
            vm.ForceTextureExport = this.IsToggled;
        }
        #endregion Overrides
    } // MaterialToolkit.Commands.ForceTextureExportOptionAction {Class}
} // MaterialToolkit.Commands {Namespace}
