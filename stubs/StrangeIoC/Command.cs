// Stand-in for StrangeIoC (commands): signal-to-command bindings, Command with Retain/Release. Not the library.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.signal.api;

namespace strange.extensions.command.api
{
    public enum CommandExceptionType { }

    public interface ICommand
    {
        void Execute();
        bool retain { get; }
        object data { get; set; }
        ICommandBinder commandBinder { get; set; }
    }

    public interface ICommandBinding
    {
        /// <summary>Adds a command run on each dispatch (in the order added).</summary>
        ICommandBinding To<T>() where T : ICommand;
    }

    public interface ICommandBinder
    {
        /// <summary>Binds a signal type; the signal becomes an injectable singleton if it is not bound yet.</summary>
        ICommandBinding Bind<TSignal>();
        /// <summary>Drops a retained command (Command.Release calls it).</summary>
        void ReleaseCommand(ICommand command);
    }
}

namespace strange.extensions.command.impl
{
    public class Command : ICommand
    {
        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        public ICommandBinder commandBinder { get; set; }

        /// <summary>The dispatch arguments as object[] (empty for a signal without arguments).</summary>
        public object data { get; set; }

        public bool retain { get; set; }

        public virtual void Execute() { }

        /// <summary>Keeps the command alive after Execute returns, until Release.</summary>
        public void Retain() { retain = true; }

        public void Release()
        {
            retain = false;
            if (commandBinder != null) commandBinder.ReleaseCommand(this);
        }
    }

    /// <summary>
    /// Each dispatch of a bound signal builds new commands, injects them, sets data to the arguments
    /// and runs Execute. A command still retained when Execute returns is held until it releases.
    /// </summary>
    public class CommandBinder : ICommandBinder
    {
        readonly IInjectionBinder m_injectionBinder;
        readonly Dictionary<Type, Binding> m_bindings = new Dictionary<Type, Binding>();
        readonly HashSet<ICommand> m_retained = new HashSet<ICommand>();

        public CommandBinder(IInjectionBinder injectionBinder) { m_injectionBinder = injectionBinder; }

        public ICommandBinding Bind<TSignal>() { return Bind(typeof(TSignal)); }

        public ICommandBinding Bind(Type signalType)
        {
            Binding b;
            if (m_bindings.TryGetValue(signalType, out b)) return b;
            m_injectionBinder.Bind(signalType).ToSingleton();
            var signal = (IBaseSignal)m_injectionBinder.GetInstance(signalType);
            b = new Binding(this);
            signal.AddBaseListener(b.OnDispatch);
            m_bindings[signalType] = b;
            return b;
        }

        public void ReleaseCommand(ICommand command) { m_retained.Remove(command); }

        void run(Type commandType, object[] args)
        {
            var cmd = (ICommand)Activator.CreateInstance(commandType);
            cmd.commandBinder = this;
            cmd.data = args;
            m_injectionBinder.injectInto(cmd);
            cmd.Execute();
            if (cmd.retain) m_retained.Add(cmd);
        }

        class Binding : ICommandBinding
        {
            readonly CommandBinder m_binder;
            readonly List<Type> m_commands = new List<Type>();

            public Binding(CommandBinder binder)
            {
                m_binder = binder;
            }

            public ICommandBinding To<T>() where T : ICommand { return To(typeof(T)); }

            public ICommandBinding To(Type commandType)
            {
                m_commands.Add(commandType);
                return this;
            }

            public void OnDispatch(IBaseSignal s, object[] args)
            {
                foreach (var t in m_commands.ToArray()) m_binder.run(t, args);
            }
        }
    }
}
