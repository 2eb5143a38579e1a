// Stand-in for the maker's RSG.Editor routed commands and their string tables.
using System;
using System.Reflection;
using System.Resources;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace RSG.Editor
{
    /// <summary>
    /// A routed command that keeps its description, category and icon for the view.
    /// </summary>
    public class SolvitraRoutedCommand : RoutedUICommand
    {
        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="SolvitraRoutedCommand"/> class.
        /// </summary>
        public SolvitraRoutedCommand(
            string uiName,
            Type ownerType,
            InputGestureCollection gestures,
            string description,
            string category,
            BitmapSource icon)
            : base(uiName, uiName, ownerType, gestures)
        {
            this.Description = description;
            this.Category = category;
            this.Icon = icon;
        }
        #endregion Constructor(s)

        #region Properties
        /// <summary>
        /// Gets the description of the command.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the category of the command.
        /// </summary>
        public string Category { get; private set; }

        /// <summary>
        /// Gets the icon of the command.
        /// </summary>
        public BitmapSource Icon { get; private set; }
        #endregion Properties
    } // RSG.Editor.SolvitraRoutedCommand {Class}
} // RSG.Editor {Namespace}

namespace RSG.Editor.SharedCommands
{
    /// <summary>
    /// The strings that a command reads from its string table.
    /// </summary>
    public enum CommandStringCategory
    {
        /// <summary>
        /// The text shown for the command, "{id}Name".
        /// </summary>
        UIText,

        /// <summary>
        /// The description of the command, "{id}Description".
        /// </summary>
        Description,

        /// <summary>
        /// The category of the command, "{id}Category".
        /// </summary>
        Category
    }

    /// <summary>
    /// Reads the strings and key gestures of commands from a string table.
    /// </summary>
    public class CommandResourceManager : ResourceManager
    {
        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="CommandResourceManager"/> class.
        /// </summary>
        public CommandResourceManager(string baseName, Assembly assembly)
            : base(baseName, assembly)
        {
        }
        #endregion Constructor(s)

        #region Methods
        /// <summary>
        /// Gets the string of the category for the command with the specified id.
        /// </summary>
        public string GetString(string id, CommandStringCategory category)
        {
            return this.GetString(id + (category == CommandStringCategory.UIText ? "Name" : category.ToString()));
        }

        /// <summary>
        /// Gets the key gestures of the command with the specified id, separated by semicolons in the table.
        /// </summary>
        public InputGestureCollection GetGestures(string id)
        {
            InputGestureCollection gestures = new InputGestureCollection();
            KeyGestureConverter converter = new KeyGestureConverter();
            string text = this.GetString(id + "KeyGestures") ?? String.Empty;
            foreach (string gesture in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                gestures.Add((KeyGesture)converter.ConvertFromInvariantString(gesture.Trim()));
            }
            return gestures;
        }
        #endregion Methods
    } // RSG.Editor.SharedCommands.CommandResourceManager {Class}
} // RSG.Editor.SharedCommands {Namespace}
