/*
 * A trigger action that runs an ICommand when its trigger fires. It passes an ExCommandParameter
 * holding the associated element, the bound CommandParameter and the event's arguments. The
 * command comes from the Command dependency property when that is set. Otherwise ResolveCommand
 * looks up a public ICommand property named CommandName on the associated object itself. The
 * command runs only if CanExecute accepts that same parameter object.
 */
#region

using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

#endregion

namespace OralSystem.Helpers
{
    /// <summary>
    /// 自定义事件触发动作-调用事件命令
    /// </summary>
    public class ExInvokeCommandAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command",
                                                                                                typeof(ICommand),
                                                                                                typeof(
                                                                                                    ExInvokeCommandAction),
                                                                                                null);

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            "CommandParameter", typeof(object), typeof(ExInvokeCommandAction), null);

        /// <summary>
        /// Backing field for CommandName. That is a plain property, not a dependency property, so
        /// it cannot be a binding target.
        /// </summary>
        private string commandName;

        /// <summary>
        /// 获取或者设置要执行的命令
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand) GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// 获取或者设置要传递给命令的参数
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// 获取或者设置要执行的命令名称
        /// </summary>
        public string CommandName
        {
            get
            {
                // ReadPreamble performs the Freezable thread-access check that state held outside
                // dependency properties needs.
                ReadPreamble();
                return commandName;
            }
            set
            {
                if (CommandName != value)
                {
                    // WritePreamble checks access and that the object is not frozen, and
                    // WritePostscript raises the change notification after the write. Setting an
                    // equal value skips all three.
                    WritePreamble();
                    commandName = value;
                    WritePostscript();
                }
            }
        }

        /// <summary>
        /// 触发执行绑定命令
        /// </summary>
        /// <param name="parameter"></param>
        protected override void Invoke(object parameter)
        {
            // Without an associated object the action is not attached, and nothing runs.
            if (AssociatedObject != null)
            {
                var command = ResolveCommand();
                // EventArgs is null when the trigger's parameter is not an EventArgs. Parameter is
                // read from the dependency property at the moment the trigger fires.
                var param = new ExCommandParameter
                            {
                                Sender = AssociatedObject,
                                Parameter = GetValue(CommandParameterProperty),
                                EventArgs = parameter as EventArgs
                            };
                if (command != null && command.CanExecute(param))
                {
                    command.Execute(param);
                }
            }
        }

        private ICommand ResolveCommand()
        {
            ICommand command = null;
            if (Command != null)
            {
                command = Command;
            }
            else if (AssociatedObject != null)
            {
                var associatedObjectType = AssociatedObject.GetType();
                var commands = associatedObjectType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (var p in commands)
                {
                    // The name match is ordinal and case-sensitive, and only properties whose type
                    // can be assigned to ICommand count. With no match, command stays null and
                    // Invoke does nothing.
                    if (typeof(ICommand).IsAssignableFrom(p.PropertyType) && string.Equals(p.Name, CommandName, StringComparison.Ordinal))
                    {
                        command = (ICommand) p.GetValue(AssociatedObject, null);
                    }
                }
            }
            return command;
        }
    }

    /// <summary>
    /// 执行命令参数对象
    /// </summary>
    public class ExCommandParameter
    {
        /// <summary>
        /// 获取或者设置发送者
        /// </summary>
        public DependencyObject Sender { get; set; }

        /// <summary>
        /// 获取或者设置事件参数
        /// </summary>
        public EventArgs EventArgs { get; set; }

        /// <summary>
        /// 获取或者设置参数
        /// </summary>
        public object Parameter { get; set; }
    }
}
