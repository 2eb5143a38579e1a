using System.Collections.Generic;
using System.Linq;

namespace MaterialToolkit.Commands
{
    /// <summary>
    /// Arguments for the remove texture command.
    /// </summary>
    public class RemoveTextureCommandArgs
    {
        #region Fields
        private readonly MainWindowDataContext _mainWindowDataContext;

        private readonly IEnumerable<TextureViewModel> _selectedTextureViewModels;
        #endregion Fields

        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="RemoveTextureCommandArgs"/> class.
        /// </summary>
        public RemoveTextureCommandArgs(MainWindowDataContext mainWindowDataContext, IEnumerable<TextureViewModel> textureViewModels)
        {
            this._mainWindowDataContext = mainWindowDataContext;
            // ToList copies the selection at construction, so later changes to the source do not
            // affect these arguments. A null selection throws here.
            this._selectedTextureViewModels = textureViewModels.ToList();
        }
        #endregion Constructor(s)

        #region Properties
        /// <summary>
        /// Gets the main window data context.
        /// </summary>
        public MainWindowDataContext MainWindowDataContext
        {
            get
            {
                return this._mainWindowDataContext;
            }
        }

        /// <summary>
        /// Gets the selected textures.
        /// </summary>
        public IEnumerable<TextureViewModel> SelectedTextureViewModels
        {
            get
            {
                return this._selectedTextureViewModels;
            }
        }
        #endregion Properties
    } // MaterialToolkit.Commands.RemoveTextureCommandArgs {Class}
} // MaterialToolkit.Commands {Namespace}
