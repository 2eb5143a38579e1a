using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using RSG.Editor;
using RSG.Editor.Controls;
using RSG.Editor.SharedCommands;

namespace MaterialToolkit.Commands
{
    /// <summary>
    /// Routed commands used by the application.
    /// </summary>
    public static class MaterialToolkitCommands
    {
        #region Enums
        /// <summary>
        /// Identifiers of the application commands.
        /// </summary>
        private enum CommandId
        {
            /// <summary>
            /// Each member is both an index into _internalCommands and, through ToString, the key
            /// into the command string table. Renaming a member changes which strings it loads, and
            /// the array size is the member count.
            /// </summary>
            AddTexture,

            RemoveTexture,

            LocalConvert,

            CancelConvert,

            Refresh,

            QueueOnAssetBuilder,

            ForceTextureExportOption
        }
        #endregion Enums

        #region Properties
        /// <summary>
        /// Gets the command that adds textures.
        /// </summary>
        public static SolvitraRoutedCommand AddTexture
        {
            // The command is created on first access and cached after that. The icon only matters
            // on that first call.
            get { return EnsureCommandExists(CommandId.AddTexture, MaterialToolkitIcons.AddTexture); }
        }

        /// <summary>
        /// Gets the command that removes the selected textures.
        /// </summary>
        public static SolvitraRoutedCommand RemoveTexture
        {
            get { return EnsureCommandExists(CommandId.RemoveTexture, MaterialToolkitIcons.RemoveTexture); }
        }

        /// <summary>
        /// Gets the command that converts locally.
        /// </summary>
        public static SolvitraRoutedCommand LocalConvert
        {
            get { return EnsureCommandExists(CommandId.LocalConvert, MaterialToolkitIcons.LocalConvert); }
        }

        /// <summary>
        /// Gets the command that cancels the conversion in progress.
        /// </summary>
        public static SolvitraRoutedCommand CancelConvert
        {
            // No icon is passed, so this command is created with a null icon.
            get { return EnsureCommandExists(CommandId.CancelConvert); }
        }

        /// <summary>
        /// Gets the command that refreshes the texture usage.
        /// </summary>
        public static SolvitraRoutedCommand Refresh
        {
            get { return EnsureCommandExists(CommandId.Refresh); }
        }

        /// <summary>
        /// Gets the command that queues the conversion on the asset builder.
        /// </summary>
        public static SolvitraRoutedCommand QueueOnAssetBuilder
        {
            get { return EnsureCommandExists(CommandId.QueueOnAssetBuilder, MaterialToolkitIcons.QueueOnAssetBuilder); }
        }

        /// <summary>
        /// Gets the command that toggles the forced texture export.
        /// </summary>
        public static SolvitraRoutedCommand ForceTextureExportOption
        {
            get { return EnsureCommandExists(CommandId.ForceTextureExportOption); }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Creates the command with the specified id using the command string table.
        /// </summary>
        private static SolvitraRoutedCommand CreateCommand(string id, BitmapSource icon)
        {
            // All three strings and the gestures are looked up by the member name, for example
            // "AddTexture", each under its own category.
            string uiName = _commandResourceManager.GetString(id, CommandStringCategory.UIText);
            string description = _commandResourceManager.GetString(id, CommandStringCategory.Description);
            string category = _commandResourceManager.GetString(id, CommandStringCategory.Category);
            InputGestureCollection gestures = _commandResourceManager.GetGestures(id);
            return new SolvitraRoutedCommand(
                uiName, typeof(MaterialToolkitCommands), gestures, description, category, icon);
        }

        /// <summary>
        /// Makes sure that the command with the specified id exists, creating it if needed.  Prevents needing to create
        /// the command when the module loads.  So is able to be done the first time the user contexts over them.
        /// </summary>
        private static SolvitraRoutedCommand EnsureCommandExists(CommandId commandId, BitmapSource icon = null)
        {
            // Check to make sure the command is loaded
            int index = (int)commandId;
            if (index < -1 || index >= _internalCommands.Length)
            {
                return null;
            }

            // A null slot means the command has not been created yet. Once a slot is filled, the
            // stored command is returned whatever icon a later caller passes.
            SolvitraRoutedCommand command = _internalCommands[index];
            if (command == null)
            {
                lock (_internalCommands)
                {
                    if (command == null)
                    {
                        // The member name is the string table key, so it must have entries in the
                        // CommandStringTable resource.
                        command = CreateCommand(commandId.ToString(), icon);
                        _internalCommands[index] = command;
                    }
                }
            }
            return command;
        }
        #endregion Methods

        #region Fields
        /// <summary>
        /// String resource manager for extracting text strings for the application commands.
        /// </summary>
        private static readonly CommandResourceManager _commandResourceManager =
            new CommandResourceManager(
                "MaterialToolkit.Resources.CommandStringTable", typeof(MaterialToolkitCommands).Assembly);

        /// <summary>
        /// List of commands used in the application.
        /// </summary>
        private static readonly SolvitraRoutedCommand[] _internalCommands =
            new SolvitraRoutedCommand[Enum.GetValues(typeof(CommandId)).Length];
        #endregion Fields
    } // MaterialToolkit.Commands.MaterialToolkitCommands {Static Class}
} // MaterialToolkit.Commands {Namespace}
