// Stand-in for the maker's RSG.Editor command actions: an action resolves its parameter, says whether it can
// execute and executes; the window binds it to a routed command, and the binding goes through a plain entry.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace RSG.Editor
{
    /// <summary>
    /// Resolves the parameter of an action from the command's parameter.
    /// </summary>
    public delegate T ParameterResolverDelegate<T>(object commandParameter);

    /// <summary>
    /// An action that a button executes with a resolved parameter.
    /// </summary>
    public abstract class ButtonAction<T>
    {
        #region Fields
        private readonly ParameterResolverDelegate<T> _resolver;
        #endregion Fields

        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="ButtonAction{T}"/> class.
        /// </summary>
        /// <param name="resolver">
        /// The delegate responsible for resolving the parameter of this action.
        /// </param>
        protected ButtonAction(ParameterResolverDelegate<T> resolver)
        {
            this._resolver = resolver;
        }
        #endregion Constructor(s)

        #region Methods
        /// <summary>
        /// Determines whether this action can be executed with the specified parameter.
        /// </summary>
        public virtual bool CanExecute(T parameter)
        {
            return true;
        }

        /// <summary>
        /// Executes this action using the specified parameter.
        /// </summary>
        public abstract void Execute(T parameter);

        /// <summary>
        /// Resolves the parameter and determines whether this action can be executed with it.
        /// </summary>
        public bool CanExecuteCommand(object commandParameter)
        {
            return this.CanExecute(this._resolver(commandParameter));
        }

        /// <summary>
        /// Resolves the parameter and executes this action with it.
        /// </summary>
        public virtual void ExecuteCommand(object commandParameter)
        {
            this.Execute(this._resolver(commandParameter));
        }

        /// <summary>
        /// Gets the service of the specified type that the application registered, or null.
        /// </summary>
        protected TService GetService<TService>() where TService : class
        {
            return ApplicationServices.Get<TService>();
        }
        #endregion Methods
    } // RSG.Editor.ButtonAction{T} {Class}

    /// <summary>
    /// An action that a toggle button executes; each execution flips its toggled state first.
    /// </summary>
    public abstract class ToggleButtonAction<T> : ButtonAction<T>
    {
        #region Constructor(s)
        /// <summary>
        /// Initialises a new instance of the <see cref="ToggleButtonAction{T}"/> class.
        /// </summary>
        protected ToggleButtonAction(ParameterResolverDelegate<T> resolver)
            : base(resolver)
        {
        }
        #endregion Constructor(s)

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether the toggle button is checked.
        /// </summary>
        public bool IsToggled { get; set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Flips the toggled state, then executes this action with the resolved parameter.
        /// </summary>
        public override void ExecuteCommand(object commandParameter)
        {
            this.IsToggled = !this.IsToggled;
            base.ExecuteCommand(commandParameter);
        }
        #endregion Methods
    } // RSG.Editor.ToggleButtonAction{T} {Class}

    /// <summary>
    /// Binds actions to routed commands, for the window; kept apart from the actions, which load without WPF.
    /// </summary>
    public static class ActionBindings
    {
        #region Methods
        /// <summary>
        /// Binds the action to the command on the element.
        /// </summary>
        public static void AddBinding<T>(this ButtonAction<T> action, UIElement element, RoutedCommand command)
        {
            element.CommandBindings.Add(new CommandBinding(
                command,
                (sender, e) => action.ExecuteCommand(e.Parameter),
                (sender, e) => e.CanExecute = action.CanExecuteCommand(e.Parameter)));
        }
        #endregion Methods
    } // RSG.Editor.ActionBindings {Static Class}

    /// <summary>
    /// The services that the application registers at its start, for its actions to find.
    /// </summary>
    public static class ApplicationServices
    {
        #region Fields
        private static readonly IDictionary<Type, object> _services = new Dictionary<Type, object>();
        #endregion Fields

        #region Methods
        /// <summary>
        /// Registers the service under its type, replacing any earlier one.
        /// </summary>
        public static void Register<TService>(TService service) where TService : class
        {
            lock (_services)
            {
                _services[typeof(TService)] = service;
            }
        }

        /// <summary>
        /// Gets the service registered under the type, or null.
        /// </summary>
        public static TService Get<TService>() where TService : class
        {
            lock (_services)
            {
                object service;
                return _services.TryGetValue(typeof(TService), out service) ? (TService)service : null;
            }
        }
        #endregion Methods
    } // RSG.Editor.ApplicationServices {Static Class}
} // RSG.Editor {Namespace}
